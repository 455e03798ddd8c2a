/*
 * Reads a plain-text file into a list of lines and, for each scoring item parsed from a delimited
 * string, turns the item's range and property into one result string taken from those lines. The
 * first four characters of the range pick the lookup: a line by number, a line near a search
 * phrase, a block between two lines, lines after a marker, the whole file, a `FILE` check through
 * `CheckFile`, or an external Python run (`POUT` and `GOUT`). `GetUserDataList` must fill
 * `proFileLineList` before any `GetUserValue` call, and every lookup reads that shared list. In
 * the Python path, `GetUserValue` sets the temp-file path fields and writes the property file
 * before starting `ReadOutFile` on a second thread. It then waits a fixed time, reads the output
 * file and deletes the temp files. Failures come back as marker strings, not exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace ValriNo
{
    /// <summary>
    /// 程式内容模型类
    /// 文件读取类
    /// </summary>
    public class ReadProgram
    {
        //文件类型（数据文件/Program的执行恒等式）
        //启动的IDLE的PY文件的文件名
        private string progFile;
        /// <summary>
        /// These temp-file paths are assigned in `GetUserValue` before the worker thread starts, so
        /// `ReadOutFile` builds and runs the files of the current call.
        /// </summary>
        private string vbsFile;
        private string propFile;
        private string pyOutFile;
        /// <summary>
        /// Holds the lines of the file last loaded by `GetUserDataList`. `LINE` numbers index into
        /// it starting from 1, while the search helpers use 0-based positions.
        /// </summary>
        private List<string> proFileLineList = new List<string>();//执行恒等式内容进LIST
        /// <summary>
        /// Replaced by a fresh six-character value from `InitRandNum(6)` on every `POUT` or `GOUT`
        /// call, and used to make that call's temp-file names.
        /// </summary>
        string rndID = "ZXRDNO";//一次使用的随机ID

        /// <summary>
        /// 取得执行值
        /// </summary>
        /// <param name="parRange0"></param>产品模型中pRange
        /// <param name="propertyname0"></param>产品模型中pProperty
        /// <returns></returns>
        private string GetUserValue(string parRange0, string propertyname0)
        {
            // This is the base of the failure markers. For example, the unknown type `ABCD` yields
            // `NONEMyValueNoRangeTypeABCD`.
            string rttValue = "NONEMyValue";
            string quString = Common.StringOper.GetLeftStr(parRange0.Trim(), "|");
            string otherString = Common.StringOper.GetRightStrDel(parRange0.Trim(), "|");

            // A range shorter than four characters cannot hold a type code, so a marker is
            // returned before `Substring(0, 4)` would throw.
            if (quString.Length < 4) return (rttValue + "rangeshort4");//右字符截取不足的场合

            // Only the first four characters are compared, and they are compared without case, so
            // `lineX` selects `LINE`.
            string rangeType = quString.Substring(0, 4).ToUpper();
            string propertyname = propertyname0.Trim();
            // The numeric form is used only by `LINE`, `FIND` and `FIN2`; the other cases use the
            // property text.
            int propertyNumInt = Common.StringOper.ObjectToInt(propertyname);

            switch (rangeType)//以行为单位
            {
                case "LINE"://pProperty是第几行号
                    // With 10 loaded lines, property `3` returns `proFileLineList[2]`, while `0`
                    // or `11` give `No find0 code` or `No find11 code`.
                    if ((propertyNumInt > this.proFileLineList.Count) || (propertyNumInt <= 0))
                    {
                        rttValue = "No find" + propertyNumInt + " code";
                    }
                    else
                    {
                        rttValue = this.proFileLineList[propertyNumInt - 1];
                    }
                    break;
                // The offset is added to the index of the first line that contains the phrase, so
                // 0 returns the matching line itself.
                case "CURL": rttValue = FindLineByWords(propertyname, 0); break;//pProperty是行里面的字符串
                case "AFTR": rttValue = FindLineByWords(propertyname, 1); break;//从字符串算起第一行
                case "AFT2": rttValue = FindLineByWords(propertyname, 2); break;//从字符串算起第二行
                // The two lines are joined with no separator between them.
                case "AF12": rttValue = FindLineByWords(propertyname, 1) + FindLineByWords(propertyname, 2); break;//从字符串算起第一、二行
                case "BEFR": rttValue = FindLineByWords(propertyname, -1); break;//从字符串算起前一行
                case "BEF2": rttValue = FindLineByWords(propertyname, -2); break;//从字符串算起前二行...
                // The lines come in file order: two before the match, then one before.
                case "BE12": rttValue = FindLineByWords(propertyname, -2) + FindLineByWords(propertyname, -1); break;
                // The property is split at `|` into a start line and an end line, and the lines
                // between them come back joined with `$$`.
                case "FRTO":
                    {
                        string wordFrom = Common.StringOper.GetLeftStr(propertyname, "|");
                        string wordTo = Common.StringOper.GetRightStr(propertyname, "|");
                        rttValue = FindLinesByFromTo(wordFrom, wordTo);
                    }
                    break;
                case "FIND"://查找关键字
                    // The number picks which occurrence of the marker line to use, counting from
                    // 1.
                    rttValue = FindLineByFound(propertyNumInt, 1);
                    break;
                case "FIN2"://查找关键字
                    rttValue = FindLineByFound(propertyNumInt, 2);
                    break;

                case "EXIT":
                    // Returns the whole file as one string with `$` between lines.
                    rttValue = Common.StringOper.ListToStr(this.proFileLineList, '$');
                    break;
                // Both codes run the file through Python; `GOUT` only lengthens the wait from 2000
                // to 8000 ms.
                case "POUT":
                case "GOUT":
                    {
                        // This marker stays the result if anything below throws, because the catch
                        // is empty.
                        rttValue = "onFindexeFileFree";//表示没有的场合
                    
                    try
                    {

                        //6位随机ID
                        rndID = Common.StringOper.InitRandNum(6);
                        //内容文件
                        propFile = Application.StartupPath + @"\zxrdpyprop" + rndID + @".txt";
                        //输出文件 
                        pyOutFile = Application.StartupPath + @"\zxrdpyout" + rndID + @".txt";
                        //执行文件 
                        progFile = Application.StartupPath + @"\zxrdpyprog" + rndID + @".py";
                        //执行文件
                        vbsFile = Application.StartupPath + @"\zxrdpyprog" + rndID + @".vbs";

                        // A range suffix longer than three characters names an extra file. It is
                        // copied from the `CommonData.tmpString` prefix into the startup folder
                        // beside the temp files, and it is removed again with them below.
                        if (otherString.Length > 3)
                        {
                            string opath = Models.CommonData.tmpString + otherString;
                            Common.FileSystemOperation.FileCopy(opath, Application.StartupPath + @"\" + otherString);

                        }
                        // `ReadOutFile` reads this file back and splits it at `↓` to get the list
                        // passed to `InitVbsFile`.
                        Common.FileSystemOperation.WriteFile(propFile, propertyname);//将几档的角标的Property写入

                        // The thread is never joined. The fixed sleep below is the only wait, so
                        // the output read afterwards is whatever the script has written by then.
                        Thread threadRead = new Thread(new ThreadStart(this.ReadOutFile));
                        threadRead.Start();
                        int waitTimeCount = 2000;//普通执行等待时间2000毫秒
                        if (rangeType == "GOUT") waitTimeCount = 8000;
                        Thread.Sleep(waitTimeCount);
                        // `ReadOutFile` first fills this file with `onFindexeFileFree`, so if
                        // Python is missing or never writes, that marker is what comes back.
                        rttValue = Common.FileSystemOperation.ReadMultiFileToStr(pyOutFile);//输出文件 PY执行的结果

                        // Empty or blank output is reported with the same marker as no output.
                        if (rttValue.Trim() == "") rttValue = "onFindexeFileFree";//表示没有

                        // The temp files survive only when this file's content equals
                        // `keepdebugfiles`; otherwise all four, plus any copied extra file, are
                        // deleted.
                        string debugFlag = Common.FileSystemOperation.ReadSingleFile("C:\\ksdata\\288886.rar");
                        if (debugFlag != "keepdebugfiles")
                        {
                            Common.FileSystemOperation.DeleteFile(propFile);
                            Common.FileSystemOperation.DeleteFile(pyOutFile);
                            Common.FileSystemOperation.DeleteFile(progFile);
                            Common.FileSystemOperation.DeleteFile(vbsFile);
                            if (otherString.Length > 3)
                                Common.FileSystemOperation.DeleteFile(Application.StartupPath + @"\" + otherString);

                        }
                    }
                    catch
                    {

                    }

                    }
                    break;
                case "FILE":
                    {
                        // `CheckFile` gets the untrimmed original range and the trimmed property.
                        CheckFile ck = new CheckFile();
                        rttValue = ck.TestFile(parRange0, propertyname);//pProperty是行里面的字符串
                    }

                    break;
                default: rttValue = rttValue + "NoRangeType" + rangeType; break;//Range前4字符类型不对

            }
            return rttValue;
        }


        /// <summary>
        /// 另存一个py文件，用VBS执行这个py文件。文件的输出为pyOutFile
        /// </summary>
        private void ReadOutFile()
        {

            // The whole body is wrapped because it runs on the worker thread; failures are
            // swallowed, and the caller just reads whatever the output file holds.
            try
            { 
            AdditionalProg ap = new AdditionalProg();
            string exepath= ap.getPythonExeFile();
            // The output file is seeded before the Python check, so the caller always finds at
            // least the marker text.
            Common.FileSystemOperation.WriteFile(pyOutFile, "onFindexeFileFree");
            if (!System.IO.File.Exists(exepath))
            {//python.exe文件不存在的场合
                return ;
            }

            // The script is generated from the loaded lines and given the output path, so its
            // results land where `GetUserValue` reads them.
            ap.InitPyFile(this.proFileLineList, progFile, pyOutFile);//初始化初始化PY执行文件并存盘
            string curPropertString = Common.FileSystemOperation.ReadSingleFile(propFile);//字段//pyproperty文件的内容
            // The property text written by `GetUserValue` is split at `↓` into the items handed to
            // the VBS builder.
            List<string> Mylist = Common.StringOper.StrToList(curPropertString, 0, '↓');
            ap.InitVbsFile(exepath , progFile, Mylist ,vbsFile);

            // `Process.Start` on a `.vbs` path goes through the shell file association. `?.`
            // covers a null return when no new process object is produced.
            System.Diagnostics.Process.Start(vbsFile)?.Dispose();//只释放句柄，不结束程序
            }
            catch 
            {
            }
        }

        /// <summary>
        /// 读一个文件里面的指定关键字位于哪行
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private string FindLineByFound(int p, int post = 1)
        {
            // Lines are lowercased before searching, so the marker matches regardless of letter
            // case.
            string foundMarker = "********found********";
            string curLineString = "";
            // Counts marker lines seen so far; `p` is 1-based, so `p = 2` acts on the second
            // marker.
            int index = 0;
            for (int i = 0; i < proFileLineList.Count; i++)//
            {
                curLineString = proFileLineList[i].ToLower();
                if (curLineString.IndexOf(foundMarker) >= 0)
                {
                    index = index + 1;
                    if (index == p)
                    {
                        if (i + 2 < proFileLineList.Count)
                        {
                            if (post == 2)
                            {
                                return proFileLineList[i + 1] + proFileLineList[i + 2];
                            }
                            else return proFileLineList[i + 1];
                        }
                        else if (i + 1 < proFileLineList.Count)
                        {
                            return proFileLineList[i + 1];
                        }
                        else
                        {
                            //超出界限
                            i = proFileLineList.Count + 2;
                        }
                    }
                }
            }

            // This is also the result when `p` is zero or negative, or when the file has fewer
            // than `p` markers.
            return ("No found Line Dada" );
        }

        /// <summary>
        /// 读一个文件里面的指定关键字位于哪行
        /// </summary>
        /// <param name="words"></param>
        /// <returns></returns>
        private string FindLineByWords(string words, int p = 0)
        {
            string curLineString = "";
            // Spaces are removed from both the phrase and each line, so spacing differences do not
            // affect the substring match. An empty phrase matches the first line, because
            // `IndexOf("")` is 0.
            string propertyname = Common.StringOper.DelSpace(words);
            int iN = -1;
            for (int i = 0; i < proFileLineList.Count; i++)//
            {
                curLineString = Common.StringOper.DelSpace(proFileLineList[i]);
                if (curLineString.IndexOf(propertyname) >= 0)
                {
                    iN = i;
                    // Pushing `i` past the end stops at the first match, so later occurrences are
                    // ignored.
                    i = proFileLineList.Count + 2;//已经找到退出 
                }
            }
            // The offset is checked against the list bounds. For example, a match at index 0 with
            // `p = -1` gives `No find Line Number`.
            if (iN == -1) return ("No find Line Dada");
            else if ((iN + p >= proFileLineList.Count) || (iN + p < 0)) return "No find Line Number";
            else return proFileLineList[iN + p];

        }

        /// <summary>
        /// 找两个关键字之间的内容
        /// </summary>
        /// <param name="wordFrom"></param>
        /// <param name="wordTo"></param>
        /// <returns></returns>
        private string FindLinesByFromTo(string wordFrom, string wordTo)
        {
            string curLineString = "";
            // Unlike `FindLineByWords`, lines here must equal the words exactly once spaces are
            // removed, not merely contain them.
            string wordFromK = Common.StringOper.DelSpace(wordFrom);
            string wordToK = Common.StringOper.DelSpace(wordTo);

            StringBuilder strReturn = new StringBuilder();

            for (int i = 0; i < proFileLineList.Count; i++)//
            {
                curLineString = Common.StringOper.DelSpace(proFileLineList[i]);
                if (curLineString == wordFromK)
                {
                    // The start line itself is excluded, but the end line is included. For
                    // example, for lines a, b, c, d with from `a` and to `c`, the result is
                    // `b$$c$$`. Without an end line, the collection runs to the end of the file.
                    for (int j = i + 1; j < proFileLineList.Count; j++)
                    {
                        strReturn.Append(proFileLineList[j]);
                        strReturn.Append("$$");
                        curLineString = Common.StringOper.DelSpace(proFileLineList[j]);
                        if (curLineString == wordToK) j = proFileLineList.Count + 1;
                    }
                    // Only the first start line is used.
                    i = proFileLineList.Count + 1;
                }
            }

            // The result is an empty string when no line equals the start words.
            return strReturn.ToString();

        }



        /// <summary>
        /// 取得评分产品的用户数据
        /// </summary>
        /// <param name="paraPingItemList">被评分项目清单</param>
        /// <param name="path">用户文件名</param>
        /// <returns>用户评分文件中的数据</returns>
        private List<string> GetUserDataList(List<Models.PingFenItem> paraPingItemList, string path)
        {
           
            //向配置文件写入文字转换10进制数据
            Common.FileSystemOperation.WriteFile(Models.CommonData.ksdataPath + @"\124.txt", path + "," +Models.CommonData.tmpString);

            // Each call replaces the shared line list, and this has to happen before the
            // `GetUserValue` calls below.
            proFileLineList = Common.FileSystemOperation.ReadMultiFileToList(path);
            List<string> replyList = new List<string>();


            // One result is added per item, in order, so result index `n` belongs to item `n`.
            foreach (Models.PingFenItem curPingItem in paraPingItemList)
            {
                string getUserStr = this.GetUserValue(curPingItem.pRange, curPingItem.pProperty);
             
                replyList.Add(getUserStr);
            }
            return replyList;
        }
        /// <summary>
        /// 从PINGFEN、分割符号分割的字符串里面获得评分内容
        /// </summary>
        /// <param name="path">评分文件</param>
        /// <param name="pingItemString">从产品模型来的爱PINGFEN字符串</param>
        /// <param name="split">分割字符</param>
        /// <returns>用户评分在PINGFEN里面的数据</returns>
        public List<string> GetUserDataListByItemString(string path, string pingItemString, char split = '◎')
        {

            // Items are parsed from the string using `split` as the separator, then evaluated
            // against the file at `path`.
            List<Models.PingFenItem> paraPingItemList = Models.PingFenItem.GetPingItemListByStr(pingItemString, split);
            return this.GetUserDataList(paraPingItemList, path);
        }



    }
}
