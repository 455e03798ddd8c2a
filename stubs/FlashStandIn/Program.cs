// Stand-in for Adobe Flash running the product's JSFL (ValriNo.ReadFlax with flashExe, files-models-formats.md D4).
// ReadFlax writes <FLAX folder>/fls2xml.jsfl: fl.openDocument('file:///<fla>'), the lines of zxrditdata\370089.rar
// (which trace the document's XML to the Output panel) and fl.outputPanel.save('file:///<FLAX folder>/DOMDocument.xml'),
// then starts Flash with the jsfl path as its argument. Flash is not here: this program takes the same argument,
// and as the document is an XFL .fla (a zip) it writes the document's own DOMDocument.xml to the output file.
// The other JSFL lines are not run. Usage (as ReadFlax starts it): FlashStandIn.exe <file.jsfl>
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace FlashStandIn
{
    /// <summary>
    /// Flash 的替身：按 JSFL 打开 fla，输出 DOMDocument.xml / Writes the .fla's DOMDocument.xml where the JSFL saves the Output panel
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: FlashStandIn <file.jsfl>");
                return 2;
            }
            // ReadFlax passes the path unquoted, so a path with spaces comes in several pieces
            string jsflFile = string.Join(" ", args);
            string jsfl = File.ReadAllText(jsflFile, Encoding.GetEncoding("GB2312"));
            string flaFile = JsflFile2FileName(jsfl, "fl.openDocument('");
            string xmlFile = JsflFile2FileName(jsfl, "fl.outputPanel.save('");
            if (flaFile == null || xmlFile == null)
            {
                Console.Error.WriteLine("no fl.openDocument / fl.outputPanel.save line in " + jsflFile);
                return 1;
            }
            using (ZipArchive zip = ZipFile.OpenRead(flaFile))
            {
                ZipArchiveEntry entry = zip.GetEntry("DOMDocument.xml");
                if (entry == null)
                {
                    Console.Error.WriteLine("no DOMDocument.xml in " + flaFile);
                    return 1;
                }
                entry.ExtractToFile(xmlFile, true);
            }
            return 0;
        }

        /// <summary>
        /// 取 call('file:///…') 中的文件名，还原 ReadFlax.WinFileName2JsflFile（":"→"|"，"\"→"/"，前缀 file:///）
        /// </summary>
        static string JsflFile2FileName(string jsfl, string call)
        {
            int start = jsfl.IndexOf(call);
            if (start < 0) return null;
            start += call.Length;
            int end = jsfl.IndexOf("')", start);
            if (end < 0) return null;
            string uri = jsfl.Substring(start, end - start);
            if (uri.StartsWith("file:///")) uri = uri.Substring("file:///".Length);
            return uri.Replace("|", ":");
        }
    }
}
