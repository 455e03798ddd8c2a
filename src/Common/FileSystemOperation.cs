/*
 * Unzips packages, reads and writes text in a chosen encoding, finds relationship files and their
 * targets, converts web pages to XML, and reads an image's size, its centre colour or a file's
 * length. Every path first goes through GetLocalPath, so paths built with backslashes also work
 * where the separator is '/'. The text readers build on OpenShared, which opens read-only while
 * other processes may still write or delete the file. ReadMultiFileToStr and ReadMultiFileToList
 * use a strict UTF-8 test on the buffered bytes, while ReadSingleFile uses the given encoding
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using HtmlAgilityPack;

namespace Common
{
    /// <summary>
    /// 文件操作：解压、读写文本、关系文件、网页转XML、图片信息。
    /// 读取器不捕获这些调用的异常，所以这里的成员都不抛出异常。
    /// </summary>
    public class FileSystemOperation
    {
        /// <summary>
        /// 本机路径：系统分隔符为 / 时，把 \ 当作目录分隔符（产品按 Windows 路径拼接）
        /// </summary>
        internal static string GetLocalPath(string path)
        {
            if (path == null) return "";
            // On Windows the path is returned unchanged; elsewhere "word\document.xml" becomes
            // "word/document.xml".
            if (Path.DirectorySeparatorChar == '/') return path.Replace('\\', '/');
            return path;
        }

        //按名称取编码，空名为 GB2312
        private static Encoding GetEncoding(string encodingName)
        {
            // An unknown name, or a runtime without a GB2312 provider, ends in the catch and falls
            // back to Encoding.Default.
            try { return Encoding.GetEncoding(string.IsNullOrEmpty(encodingName) ? "GB2312" : encodingName); }
            catch (Exception) { return Encoding.Default; }
        }

        //共享方式只读打开文件（别的程序可同时写或删除）
        internal static FileStream OpenShared(string fileName)
        {
            return new FileStream(GetLocalPath(fileName), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        //按编码打开文本文件，有BOM时按BOM
        internal static StreamReader OpenText(string fileName, string encodingName)
        {
            // The final true lets a byte order mark override the given encoding.
            return new StreamReader(OpenShared(fileName), GetEncoding(encodingName), true);
        }

        //读入整个文件再打开：有BOM时按BOM，没有BOM而内容是合法的UTF-8时按UTF-8，否则按给定编码
        private static StreamReader OpenTextGuessUtf8(string fileName, string encodingName)
        {
            MemoryStream ms = new MemoryStream();
            // The file is buffered so its bytes can be decoded twice: once as a strict UTF-8 test
            // and once by the returned reader.
            using (FileStream fs = OpenShared(fileName)) fs.CopyTo(ms);
            byte[] bytes = ms.ToArray();
            Encoding encoding = GetEncoding(encodingName);
            // The strict decoder throws on any invalid sequence, so UTF-8 replaces the given
            // encoding only if every byte fits; pure ASCII passes and reads the same under either
            // encoding.
            try { new UTF8Encoding(false, true).GetString(bytes); encoding = Encoding.UTF8; }
            catch (Exception) { }
            // A BOM still overrides both choices, because detection is switched on.
            return new StreamReader(new MemoryStream(bytes), encoding, true);
        }

        /// <summary>
        /// 解压zip文件（docx/pptx/xlsx/fla）到目录，保留子目录；目录外的条目不解压
        /// </summary>
        public void UnZipFile(string zipFile, string destDir)
        {
            try
            {
                string destPath = Path.GetFullPath(GetLocalPath(destDir));
                // The trailing separator makes the later prefix test exact, so a sibling folder
                // "out2" does not pass as being inside "out".
                if (!destPath.EndsWith(Path.DirectorySeparatorChar.ToString())) destPath += Path.DirectorySeparatorChar;
                //未标UTF-8的条目名按中文Windows的默认编码读；打开了压缩文件才建目录
                using (ZipArchive zip = ZipFile.Open(GetLocalPath(zipFile), ZipArchiveMode.Read, GetEncoding("GB2312")))
                {
                    Directory.CreateDirectory(destPath);
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        // Leading slashes are trimmed so an entry name is combined under destPath
                        // rather than replacing it, and GetFullPath resolves any ".." segments
                        // before the check.
                        string entryFile = Path.GetFullPath(Path.Combine(destPath, GetLocalPath(entry.FullName).TrimStart('/', '\\')));
                        // An entry that resolves outside destPath, such as "../x.xml", is skipped.
                        if (!entryFile.StartsWith(destPath, StringComparison.OrdinalIgnoreCase)) continue;
                        Directory.CreateDirectory(Path.GetDirectoryName(entryFile));
                        // Folder entries have an empty Name, so only their folder is created;
                        // existing files are overwritten.
                        if (entry.Name != "") entry.ExtractToFile(entryFile, true);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 删除文件，或整个文件夹；不存在时不做什么
        /// </summary>
        public static void DeleteFile(string path)
        {
            try
            {
                string localPath = GetLocalPath(path);
                // A folder is removed together with everything inside it.
                if (Directory.Exists(localPath)) Directory.Delete(localPath, true);
                else if (File.Exists(localPath)) File.Delete(localPath);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 部件的关系文件：dir/name → dir/_rels/name.rels；空串返回空串
        /// </summary>
        public static string GetRelsFile(string partFile)
        {
            string localPath = GetLocalPath(partFile);
            if (localPath == "") return "";
            // The last separator of either kind splits folder from name: for "word/document.xml"
            // pos is 4, giving "word/_rels/document.xml.rels".
            int pos = Math.Max(localPath.LastIndexOf('/'), localPath.LastIndexOf('\\'));
            // With no separator pos is -1, so "a.xml" gives "_rels" plus the system separator plus
            // "a.xml.rels".
            string sep = pos >= 0 ? localPath.Substring(pos, 1) : Path.DirectorySeparatorChar.ToString();
            return localPath.Substring(0, pos + 1) + "_rels" + sep + localPath.Substring(pos + 1) + ".rels";
        }

        /// <summary>
        /// 关系目标的完整路径：相对于拥有 _rels 文件夹的部件所在目录；以 / 开头的相对于包根目录（含 [Content_Types].xml 的目录）。
        /// 目标为空或为外部地址时返回空串
        /// </summary>
        public static string GetTargetFile(string relsFile, string target)
        {
            try
            {
                // A colon marks a URI scheme or a drive-qualified path, and both are rejected with
                // "".
                if (string.IsNullOrEmpty(target) || target.IndexOf(':') >= 0) return "";
                string relsDir = Path.GetDirectoryName(Path.GetFullPath(GetLocalPath(relsFile)));
                // relsDir is the _rels folder, so its parent is the owning part's folder; if there
                // is no parent, relsDir itself is used.
                string baseDir = Path.GetDirectoryName(relsDir) ?? relsDir;
                string localTarget = GetLocalPath(target);
                if (localTarget.StartsWith("/") || localTarget.StartsWith("\\"))
                {
                    string rootDir = baseDir;
                    while (rootDir != null && !File.Exists(Path.Combine(rootDir, "[Content_Types].xml"))) rootDir = Path.GetDirectoryName(rootDir);
                    baseDir = rootDir ?? baseDir;
                    localTarget = localTarget.TrimStart('/', '\\');
                }
                // For word/_rels/document.xml.rels with target "media/image1.png" this gives
                // word/media/image1.png, and "../x" segments are resolved here.
                return Path.GetFullPath(Path.Combine(baseDir, localTarget));
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// 读取整个文件的文本（默认GB2312，有BOM时按BOM，没有BOM而内容是合法的UTF-8时按UTF-8）；文件不存在或读不了时返回空串。
        /// 第三个参数调用处都为空串，不使用
        /// </summary>
        public static string ReadMultiFileToStr(string fileName, string encodingName = "GB2312", string lineSplit = "")
        {
            try
            {
                using (StreamReader sr = OpenTextGuessUtf8(fileName, encodingName))
                {
                    // An empty file gives "".
                    return sr.ReadToEnd();
                }
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// 按行读取文件（不含行尾）；没有BOM而内容是合法的UTF-8时按UTF-8读（如Python 3的程序），
        /// 否则按给定编码；文件不存在时返回空列表
        /// </summary>
        public static List<string> ReadMultiFileToList(string fileName, string encodingName = "GB2312")
        {
            // The list is created before the try, so a missing file returns an empty list rather
            // than null.
            List<string> lines = new List<string>();
            try
            {
                using (StreamReader sr = OpenTextGuessUtf8(fileName, encodingName))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null) lines.Add(line);
                }
            }
            catch (Exception) { }
            return lines;
        }

        /// <summary>
        /// 读取文件的第一行；文件不存在或为空时返回空串
        /// </summary>
        public static string ReadSingleFile(string fileName, string encodingName = "GB2312")
        {
            try
            {
                // Unlike the two methods above, this applies no UTF-8 test, so a UTF-8 file
                // without a BOM is decoded with the given encoding.
                using (StreamReader sr = OpenText(fileName, encodingName))
                {
                    // ReadLine gives null for an empty file, which is returned as "".
                    return sr.ReadLine() ?? "";
                }
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// 写文件（覆盖，默认GB2312，不写BOM）；写不了时不做什么
        /// </summary>
        public static void WriteFile(string fileName, string text, string encodingName = "GB2312")
        {
            try
            {
                // GetBytes emits no preamble, which is why no BOM is written; null text writes an
                // empty file.
                File.WriteAllBytes(GetLocalPath(fileName), GetEncoding(encodingName).GetBytes(text ?? ""));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 复制文件（覆盖）；源文件不存在时不做什么
        /// </summary>
        public static void FileCopy(string sourceFile, string destFile)
        {
            try
            {
                // A missing destination folder also ends in the catch, and nothing is copied.
                File.Copy(GetLocalPath(sourceFile), GetLocalPath(destFile), true);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 目录不存在时创建
        /// </summary>
        public static void CreateFolderIfNotExist(string folder)
        {
            try
            {
                // Missing parent folders are created too; an existing folder is left as it is.
                Directory.CreateDirectory(GetLocalPath(folder));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 结束名为 appName 的进程（不含.exe，不分大小写）
        /// </summary>
        public static void CloseRunApp(string appName)
        {
            try
            {
                // Every running process with a matching name is ended, not just the first one
                // found.
                foreach (Process p in Process.GetProcesses())
                {
                    // A process that cannot be inspected or killed goes to the inner catch, so the
                    // loop carries on, and each Process object is disposed either way.
                    try
                    {
                        if (string.Equals(p.ProcessName, appName, StringComparison.OrdinalIgnoreCase))
                        {
                            p.Kill();
                            // Waits at most one second per process before moving on.
                            p.WaitForExit(1000);
                        }
                    }
                    catch (Exception) { }
                    p.Dispose();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 网页转为XML文件：根元素 zxrdxml 下为网页的 html 元素，无命名空间。
        /// 编码按网页声明（无声明时GB2312）；失败时不留文件
        /// </summary>
        public static void Htm2XmlFile(string htmlFile, string xmlFile)
        {
            // Resolved outside the try so that the catch can delete a half-written output file.
            string xmlPath = GetLocalPath(xmlFile);
            try
            {
                string htmlPath = GetLocalPath(htmlFile);
                Encoding gb2312 = GetEncoding("GB2312");
                HtmlDocument hDoc = new HtmlDocument();
                // The final true lets a BOM override GB2312.
                hDoc.Load(htmlPath, gb2312, true);
                //网页声明了别的编码时按声明的编码重读（有BOM时仍按BOM）
                Encoding declared = hDoc.DeclaredEncoding;
                // The page is reloaded only when the declared code page differs, for example when
                // a page declares UTF-8.
                if (declared != null && declared.CodePage != gb2312.CodePage)
                {
                    hDoc = new HtmlDocument();
                    hDoc.Load(htmlPath, declared, true);
                }

                XmlDocument xDoc = new XmlDocument();
                XmlElement root = xDoc.CreateElement("zxrdxml");
                xDoc.AppendChild(root);
                // "//html" takes the first html element anywhere in the page.
                HtmlNode htmlNode = hDoc.DocumentNode.SelectSingleNode("//html");
                //没有html元素时，把整页放进一个html元素
                AddHtmlNode(htmlNode ?? hDoc.DocumentNode, htmlNode != null ? root : root.AppendChild(xDoc.CreateElement("html")));
                // The output is UTF-8 without a BOM, whatever the page's own encoding was.
                using (XmlWriter writer = XmlWriter.Create(xmlPath, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    xDoc.Save(writer);
                }
            }
            catch (Exception) { DeleteFile(xmlPath); }
        }

        /// <summary>
        /// 把网页节点加到XML节点下：元素名和属性名小写，名称中的:换成_，去掉xmlns属性，
        /// 不合法的名称（含#document）不要而保留其内容，注释不要
        /// </summary>
        private static void AddHtmlNode(HtmlNode hNode, XmlNode parent)
        {
            XmlDocument xDoc = parent.OwnerDocument;
            if (hNode.NodeType == HtmlNodeType.Text)
            {
                string text = ((HtmlTextNode)hNode).Text;
                string parentName = hNode.ParentNode == null ? "" : hNode.ParentNode.Name;
                // Script and style text is kept raw, so entity-like sequences in code are not
                // changed.
                if (parentName != "script" && parentName != "style") text = HtmlEntity.DeEntitize(text);
                // XmlChars drops characters that XML 1.0 forbids, such as most control characters,
                // which would otherwise make Save throw.
                parent.AppendChild(xDoc.CreateTextNode(XmlChars(text)));
                return;
            }
            if (hNode.NodeType == HtmlNodeType.Comment) return;
            XmlNode container = parent;
            // An empty result means the node adds no element, and its children are attached
            // directly to parent.
            string name = XmlName(hNode.Name);
            if (name != "")
            {
                XmlElement element = xDoc.CreateElement(name);
                foreach (HtmlAttribute attr in hNode.Attributes)
                {
                    string attrName = XmlName(attr.Name);
                    // The first of duplicate attributes wins, including names that only match
                    // after lowercasing, such as ID and id; xmlns and xmlns_x (from "xmlns:x") are
                    // dropped so the tree stays namespace-free.
                    if (attrName == "" || attrName == "xmlns" || attrName.StartsWith("xmlns_") || element.HasAttribute(attrName)) continue;
                    element.SetAttribute(attrName, XmlChars(HtmlEntity.DeEntitize(attr.Value ?? "")));
                }
                parent.AppendChild(element);
                container = element;
            }
            // Children are added depth-first, which keeps document order.
            foreach (HtmlNode child in hNode.ChildNodes) AddHtmlNode(child, container);
        }

        //网页中的名称转为XML名称，不合法时返回空串
        private static string XmlName(string htmlName)
        {
            // VerifyNCName forbids colons, so "o:p" is lowercased and becomes "o_p" before the
            // check.
            try { return XmlConvert.VerifyNCName((htmlName ?? "").ToLowerInvariant().Replace(':', '_')); }
            catch (Exception) { return ""; }
        }

        //去掉XML中不允许的字符
        private static string XmlChars(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (XmlConvert.IsXmlChar(text[i])) sb.Append(text[i]);
                else if (i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], text[i])) sb.Append(text, i++, 2);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 图片的像素尺寸 宽*高；文件不存在或不是图片时返回空串
        /// </summary>
        public string GetPicSizeStr(string picFile)
        {
            try
            {
                // The stream is opened shared, so other programs can still write or delete the
                // picture while it is read.
                using (FileStream fs = OpenShared(picFile))
                using (Image img = Image.FromStream(fs))
                {
                    // A picture 800 wide and 600 high gives "800*600".
                    return img.Width + "*" + img.Height;
                }
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// 图片中心像素的颜色 RRGGBB；文件不存在或不是图片时返回空串
        /// </summary>
        public string GetPicColorStr(string picFile)
        {
            try
            {
                using (FileStream fs = OpenShared(picFile))
                using (Image img = Image.FromStream(fs))
                using (Bitmap bmp = new Bitmap(img))
                {
                    // The copy into a Bitmap gives pixel access, and integer division picks the
                    // centre, so a 5*4 picture is read at (2, 2).
                    Color c = bmp.GetPixel(bmp.Width / 2, bmp.Height / 2);
                    // Alpha is ignored: red 255, green 0, blue 128 gives "FF0080".
                    return c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
                }
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// 文件的字节数；文件不存在时返回 "0"
        /// </summary>
        public string GetFileSize(string fileName)
        {
            try
            {
                string localPath = GetLocalPath(fileName);
                // A missing file gives the same "0" as an empty file.
                if (!File.Exists(localPath)) return "0";
                return new FileInfo(localPath).Length.ToString();
            }
            catch (Exception) { return "0"; }
        }
    }
}
