/*
 * Builds helper scripts and finds a helper interpreter. InitVbsFile writes a VBScript that starts
 * one program with one argument and then types the given lines into it as keystrokes. InitPyFile
 * copies Python lines into a new script that also echoes every print line into a separate output
 * file. getPythonExeFile locates an interpreter from path text files stored beside the
 * application, with a fixed fallback. Both writers swallow every exception, so a failure before
 * the write leaves no script and no error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using System.Windows.Forms;
using Models;
using Common;

namespace ValriNo
{
    /// <summary>
    /// 类AdditionalProg 的摘要说明。 版本：V2.0.0.0
    /// </summary>
    public class AdditionalProg
    {
        /// <summary>
        /// 初始化oofficeVbs文件
        /// </summary>
        /// <param name="exeFile">启动文件</param>
        /// <param name="progFile">启动文件参数</param>
        /// <param name="inputList">输入字符串</param>
        /// <param name="vbsFile">VB脚本文件</param>
        public void InitVbsFile(string exeFile, string progFile, List<string> inputList, string vbsFile)
        {
            try
            {
                StringBuilder vbsBuilder = new StringBuilder();
                vbsBuilder.Append("set wshell=createobject(\"wscript.shell\")");
                vbsBuilder.Append("\r\n");
                // Inside a VBScript string literal a doubled quote stands for one quote, so the
                // exe and its argument each end up quoted; for exe C:\a b\x.exe and argument d.txt
                // the script runs "C:\a b\x.exe" "d.txt" in a normal window (style 1).
                vbsBuilder.Append("wshell.run \"\"\"" + exeFile + "\"\" \"\"" + progFile + "\"\"\",1");
                vbsBuilder.Append("\r\n");
                // The 400 ms pause gives the started program time to open and take focus, because
                // SendKeys types into whichever window is active.
                vbsBuilder.Append("wscript.sleep 400");
                vbsBuilder.Append("\r\n");
                vbsBuilder.Append("wshell.sendkeys ");
                foreach (string sItem in inputList)
                {
                    // SendKeys treats + ^ % ~ ( ) { } [ ] as commands, so each is wrapped in
                    // braces to be typed literally (a+b becomes a{+}b). Quotes are then doubled
                    // for the VBScript literal, and every item is followed by a typed CR LF.
                    vbsBuilder.Append("\"" + Regex.Replace(sItem, @"[+^%~(){}\[\]]", "{$0}").Replace("\"", "\"\"") + "\"" + "&chr(13)&chr(10)&");
                }
                // The last item leaves a dangling '&' from its "&chr(13)&chr(10)&" suffix, which
                // is stripped so the sendkeys expression is valid.
                string vbsString = StringOper.DelRightChar(vbsBuilder.ToString(), '&');
                FileSystemOperation.WriteFile(vbsFile, vbsString, "GB2312");
            }
            catch
            { }
        }

      
        #region Python程序文件初始化====================================

        /// <summary>
        /// 初始化PythonPy文件
        /// </summary>
        /// <param name="ksProgList">原单片机程序列表</param>
        /// <param name="progFile">程序源文件 .py</param>
        /// <param name="pyOutFile">程序输出文件</param>
        public void InitPyFile(List<string> ksProgList, string progFile, string pyOutFile)
        {
            try
            {
                StringBuilder pyBuilder = new StringBuilder();
                // The output file is opened in mode "w", so each run replaces earlier output.
                // Backslashes become forward slashes so the path also reads correctly inside the
                // raw string literal.
                pyBuilder.Append("fzxrd=open(r\"" + pyOutFile.Replace("\\", "/") + "\",\"w\")");//覆盖ReadOutFile写入的onFindexeFileFree
                pyBuilder.Append("\r\n");
                // fzxrdprint accepts the same arguments as print but sends the text to fzxrd.
                pyBuilder.Append("fzxrdprint=lambda *args, **kwargs: print(*args, file=fzxrd, **kwargs)");//print的输出同样写入fzxrd
                pyBuilder.Append("\r\n");

                foreach (string sItem in ksProgList)
                {
                    pyBuilder.Append(sItem);
                    pyBuilder.Append("\r\n");
                    // Only the text left of '#' is checked, so a print inside a comment adds
                    // nothing. A matching line is kept and followed by a copy in which every
                    // "print" substring becomes fzxrdprint, so output still goes to the console
                    // and also to the file. Leading indentation is kept: "    print(x)  # show"
                    // adds "    fzxrdprint(x)  ".
                    if (StringOper.GetLeftStr(sItem, "#").IndexOf("print") >= 0)
                    {
                        string pyWrite = StringOper.GetLeftStr(sItem, "#");
                        pyBuilder.Append(pyWrite.Replace("print", "fzxrdprint"));
                        pyBuilder.Append("\r\n");
                    }
                }
                // Closing at the end flushes everything the echoed prints wrote.
                pyBuilder.Append("fzxrd.close()");
                pyBuilder.Append("\r\n");
                FileSystemOperation.WriteFile(progFile, pyBuilder.ToString(), "UTF-8");
            }
            catch
            { }
        }

       
        
        /// <summary>
        /// 将python的打印语句转为写语句
        /// </summary>
        /// <param name="printStr"></param>
        /// <returns></returns>
        private string  pyPrint2Write(string printStr )
        {
            // Returns only the part of the line left of the first '#'.
            string writeStr=StringOper.GetLeftStr(printStr, "#");
            if (writeStr.IndexOf("end") > 0)
            {
            }
            return writeStr;

        }
        #endregion
        /// <summary>
        /// 获得Python的运行路径
        /// </summary>
        /// <returns></returns>
        public string getPythonExeFile()
        {
            // The located path may point at the IDLE batch file. Lowercasing and replacing its
            // relative part turns C:\Python34\Lib\idlelib\idle.bat into c:\python34\python.exe;
            // lowercase does no harm on Windows' case-insensitive file system.
            string pythonExeFile = getExeFile("G");
            pythonExeFile = pythonExeFile.ToLower().Replace(@"lib\idlelib\idle.bat", "python.exe");
            if (!System.IO.File.Exists(pythonExeFile))
            { 
                // Used when no path file names an existing interpreter.
                pythonExeFile=@"C:\Python34\python.exe"; 
            }
            return pythonExeFile;
        }

        private string getExeFile(string preClass)
        {
            // Scans the application's startup folder, not the current directory, and returns the
            // first existing file named by a matching text file, in GetFiles order; it returns ""
            // when none matches.
            string path= System.Windows.Forms.Application.StartupPath;
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(@path);
            string sProgram = "";
            //获取启动目录下的所有文件
            foreach (System.IO.FileInfo fi in di.GetFiles())
            {
                // Each file's content is read as GB2312 text and treated as a file path. For
                // preClass "G", names like Gexepath.txt or exeG.txt qualify, and their content is
                // returned only if that path exists.
                string sFile = FileSystemOperation.ReadSingleFile(fi.FullName, "GB2312");
                if (fi.Name.IndexOf(preClass) == 0 && fi.Name.IndexOf("exepath.txt") > 0)
                {
                    if (System.IO.File.Exists(sFile)) return sFile;
                }
                if (fi.Name.IndexOf("exe" + preClass) == 0 && fi.Name.IndexOf(".txt") > 0)
                {
                    if (System.IO.File.Exists(sFile)) return sFile;
                }
            }
            return sProgram;
        }
    }
}
