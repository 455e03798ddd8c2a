/*
 * Answers grading queries about a database file. FileOpen closes running MSACCESS processes, has
 * the external ZxrdCtrlAcc.exe export the file to XML at path + ".xml", and waits for that file.
 * GetUserValue answers one range/property pair with XPath queries under the root element sydalin,
 * and FileClose deletes the XML. The public GetMemo answers one query, and
 * GetUserDataListByItemString answers a parsed list of items from a single export; both close in a
 * finally block so the XML is removed even when a query throws.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Threading;

using Models;
using Common;

namespace ValriNo
{
    /// <summary>
    /// 类Acc 的摘要说明。 版本：V2.0.0.0
    /// </summary>
    public class ReadAcc
    {
         /// <summary>
         /// Path of the current export, set by FileOpen and used by GetUserValue and FileClose.
         /// Because the field is shared, one instance works on one database file at a time.
         /// </summary>
         string accXmlFile = "";
        /// <summary>
        /// 与ZxrdCtrlAcc.exe 配合
        /// 打开文件并全息化为xml
        /// </summary>
        /// <param name="path"></param>
        /// <returns>成功返回true,失败返回false</returns>
        private bool FileOpen(string path)
        {
            // Running MSACCESS processes are closed before the file is exported.
            FileSystemOperation.CloseRunApp("MSACCESS");
            if (!File.Exists(path)) return false;

            accXmlFile = path + ".xml";
            // The old export is deleted so the existence check below can only succeed on output
            // written by this run.
            FileSystemOperation.DeleteFile(accXmlFile);//不读上次留下的xml
            try
            {
                using (Process p = new System.Diagnostics.Process())
                {
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                // The helper is resolved from the current directory, not the startup folder. Both
                // paths are quoted so spaces survive as single arguments.
                p.StartInfo.FileName = Path.Combine(System.Environment.CurrentDirectory, "ZxrdCtrlAcc.exe");
                p.StartInfo.Arguments = "\"" + path + "\" \"" + accXmlFile + "\"";
                p.Start();
                // WaitForExit gives up after 20 seconds without an error. Failure to start the
                // helper returns false.
                p.WaitForExit(20000);//等xml写完
                }
            }
            catch (Exception)
            {
                return false;
            }
            int times = 0;
            // Polls once a second for up to 20 more seconds, so with the wait above an open can
            // take about 40 seconds before failing.
            while (!File.Exists(accXmlFile) && times < 20)
            {
                Thread.Sleep(1000);
                times++;
            }

            if (!File.Exists(accXmlFile)) return false;
            return true;
        }

        /// <summary>
        /// 关闭Acc
        /// </summary>
        private void FileClose()
        {
            // Deletes the export before closing MSACCESS processes, so the next FileOpen always
            // starts fresh.
            FileSystemOperation.DeleteFile(accXmlFile);
            FileSystemOperation.CloseRunApp("MSACCESS");
        }

        /// <summary>
        /// 对应Base,Tabl,File得到值
        /// </summary>
        /// <param name="parRange"></param>
        /// <param name="propertyname0"></param>
        /// <returns></returns>
        private string GetUserValue(string parRange, string propertyname0)
        {
            // "NONE" is returned for an unknown section or property code and for the FILE section.
            string retString = "NONE";
            // The range has the form SECTtable|field: a four-letter section code, then a table or
            // query name, then a field after '|'. For TABLStudents|Name this gives section TABL,
            // table Students and field Name. The range must have at least 4 characters before any
            // '|', or Substring throws.
            string tString = StringOper.GetLeftStr(parRange.Trim(), "|");
            string withTabl = tString.Substring(4);
            string withField = StringOper.GetRightStr(parRange.Trim(), "|");
            string withIndex = tString.Substring(0, 4);
            // Only the first four characters of the property, uppercased, select the query, so
            // longer property strings can carry extra data (see DATA). A property shorter than 4
            // characters throws, and the caller's finally still deletes the export.
            string propertyname = propertyname0.Trim().Substring(0, 4).ToUpper();
            XmlNode tempNode = null;
            XmlNodeList nodelist = null;
            string xPathString = "";
            switch (withIndex)
            {
                case "BASE"://对应Base,Tabl,File得到值
                    switch (propertyname)
                    {
                        case "TCUT":
                            xPathString = "sydalin" + "/" + "table";
                            // TCUT counts every table element under the root.
                            nodelist = XMLHelper.GetXmlNodeListByXpath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            retString = nodelist.Count.ToString();
                            break;
                        case "PKEY":
                            // The PKEY, PCOL, PORD, PUPR and PDEL codes read attributes of a
                            // foreign_key whose pktbl is the table, that is, the relation where
                            // the table is the primary side.
                            xPathString = "sydalin" + "/" + "foreign_key[@pktbl='" + withTabl + "']/@pkeyname";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "PCOL":
                            xPathString = "sydalin" + "/" + "foreign_key[@pktbl='" + withTabl + "']/@pkcol";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FKEY":
                            // FKEY and FCOL here match on fktbl, the foreign side of the relation.
                            // FKEY inside the TABL section means something else.
                            xPathString = "sydalin" + "/" + "foreign_key[@fktbl='" + withTabl + "']/@fkeyname";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FCOL":
                            xPathString = "sydalin" + "/" + "foreign_key[@fktbl='" + withTabl + "']/@fkcol";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "PORD":
                            xPathString = "sydalin" + "/" + "foreign_key[@pktbl='" + withTabl + "']/@ordinal";
                            retString =XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "PUPR":
                            xPathString = "sydalin" + "/" + "foreign_key[@pktbl='" + withTabl + "']/@uprule";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "PDEL":
                            xPathString = "sydalin" + "/" + "foreign_key[@pktbl='" + withTabl + "']/@delrule";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "QTYP":
                            // Queries are found by name under the querys element. QTYP reads the
                            // type attribute and QDEF reads def.
                            xPathString = "sydalin" + "/" + "querys" + "/" + "query[@name='" + withTabl + "']/@type";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "QDEF":
                            xPathString = "sydalin" + "/" + "querys" + "/" + "query[@name='" + withTabl + "']/@def";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        default: ;
                            break;
                    }
                    break;
                case "TABL"://对应Base,Tabl,File得到值                    
                    //=====对应Tabl的处理===========
                    switch (propertyname)
                    {
                        // Existence checks return fixed words rather than values: EXIST or
                        // NULLTABLE here, and EXIST or NULLFIELD for FEXS.
                        case "EXIS":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']";
                            tempNode = XMLHelper.GetXmlNodeByXpath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            if (tempNode == null) retString = "NULLTABLE";
                            else retString = "EXIST";
                            break;
                        case "FEXS":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field" +"[@name='" + withField + "']";
                            tempNode = XMLHelper.GetXmlNodeByXpath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            if (tempNode == null) retString = "NULLFIELD";
                            else retString = "EXIST";
                            break;
                        case "FTY0":
                            // FTY0 and FTYP read two different type attributes, datatype0 and
                            // datatype, of the same field element.
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field" + "[@name='" + withField + "']" + "/@datatype0";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FTYP":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field" + "[@name='" + withField + "']" + "/@datatype";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FPSN":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field" + "[@name='" + withField + "']" + "/@position";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FISN":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field" + "[@name='" + withField + "']" + "/@isnull";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FLEN":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field" + "[@name='" + withField + "']" + "/@length";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FNUM":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field" + "[@name='" + withField + "']" + "/@numpre";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FDFT":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field" + "[@name='" + withField + "']" + "/@default";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FDES":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field" + "[@name='" + withField + "']" + "/@description";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FKEY":
                            // In this section FKEY returns the column of the key marked
                            // primary='True'. The value must match the text True exactly, with
                            // that case.
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "keys" + "/" + "key" + "[@primary='True']/@column";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "KNAM":
                            // The K-codes find a key by its column attribute, which is the field
                            // part of the range, and return one of its attributes.
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "keys" + "/" + "key" + "[@column='" + withField + "']/@name";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "KPRI":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "keys" + "/" + "key" + "[@column='" + withField + "']/@primary";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "KUNI":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "keys" + "/" + "key" + "[@column='" + withField + "']/@unique";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "KNUL":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "keys" + "/" + "key" + "[@column='" + withField + "']/@nulls";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "KCLU":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "keys" + "/" + "key" + "[@column='" + withField + "']/@clustered";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "KSRT":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "keys" + "/" + "key" + "[@column='" + withField + "']/@sort";
                            retString = XMLHelper.GetXmlNodeTextByXPath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            break;
                        case "FCNT":
                            // FCNT counts the table's field definitions and DCNT below counts its
                            // data rows.
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "fields" + "/" + "field";
                            nodelist = XMLHelper.GetXmlNodeListByXpath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            retString = nodelist.Count.ToString();
                            break;
                        case "DCNT":
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "datas" + "/" + "data";
                            nodelist = XMLHelper.GetXmlNodeListByXpath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            retString = nodelist.Count.ToString();
                            break;
                        case "DATA":
                        case "DROW":
                            // For DATA and DROW the property carries a search after its code, in
                            // the form field|value. A property shorter than 5 characters or
                            // without '|' gives NODATA.
                            string tStr = propertyname0.Trim();
                            if (tStr.Length < 5 || tStr.IndexOf("|") < 0) return "NODATA";
                            tStr = tStr.Substring(4);
                            string tWithField = StringOper.GetLeftStr(tStr, "|");
                            string tSearchStr = StringOper.GetRightStr(tStr, "|");
                            // Builds a row filter from the search. For property DATAClass|3 and
                            // range TABLStudents|Name it selects
                            // sydalin/table[@name='Students']/datas/data[@Class='3'].
                            xPathString = "sydalin" + "/" + "table" + "[@name='" + withTabl + "']" + "/" + "datas" + "/" + "data" + "[@" + tWithField + "='" + tSearchStr + "']";
                            nodelist = XMLHelper.GetXmlNodeListByXpath(accXmlFile, xPathString, "0", "0", "0", "0", "0", "0", "0", "0");
                            // A null list means the field name could not be used in XPath, and
                            // NODATA is returned.
                            if (nodelist == null) return "NODATA";//字段名不能用于XPath的场合
                            retString = "";
                            // DATA collects the range's field attribute from each matching row and
                            // DROW collects each row's XML, joined with '|'. Two matches for DATA
                            // give Ann|Bob, and no match gives an empty string.
                            foreach (XmlNode tRow in nodelist)
                            {
                                if (propertyname == "DATA")
                                {
                                    retString = retString + "|" + XMLHelper.GetTextAttrByNameAndNode(tRow, withField);
                                }
                                else
                                {
                                    retString = retString + "|" + XMLHelper.GetXmlStringOutByNode(tRow);
                                }
                            }
                            // Every value was added with a leading separator, so only the first
                            // '|' needs removing.
                            if (retString.IndexOf("|") == 0) //删除第一个|
                            {
                                retString = retString.Substring(1);
                            }
                            break;
                        default: break;
                    }//对应Tabl的处理结束===========
                    break;
                // FILE is accepted but has no queries, so it returns "NONE".
                case "FILE":
                    break;
                default:
                    break;
            }
            return retString;
        }

        /// <summary>
        /// 与ZxrdCtrlAcc.exe 配合
        /// 打开文件并获得内容
        /// </summary>
        /// <returns></returns>
        public string  GetMemo(string path, string pRange, string pProperty)
        {
            // NULLFILE is returned when the file is missing or no export appeared. No query runs
            // in that case.
            if (!FileOpen(path)) return "NULLFILE";
            try
            {
                return GetUserValue(pRange, pProperty);
            }
            finally
            {
                // Runs on return and on exceptions alike, so the export and any MSACCESS processes
                // never outlive the call.
                FileClose();
            }
        }


        /// <summary>
        /// 与ZxrdCtrlAcc.exe 配合
        /// 一次性打开next2010文件并获得列表内容
        /// </summary>
        /// <param name="paraPingItemList"></param>
        /// <returns></returns>
        private List<string> GetUserDataList(List<Models.PingFenItem> paraPingItemList, string path)
        {
            // A failed open returns NULLFILE for every item, so callers still get one result per
            // item.
            if (!FileOpen(path)) return StringOper.InitListByStr(paraPingItemList.Count, "NULLFILE");
            List<string> tList = new List<string>();
            string tStr="";
            try
            {
            foreach (Models.PingFenItem pItem in paraPingItemList)
            {
                // All items are answered from one export, and the results keep the items' order.
                tStr=GetUserValue(pItem.pRange, pItem.pProperty);
                tList.Add(tStr);
            }
            }
            finally
            {
            // Cleanup runs once after the whole list, even if one item throws. That exception
            // still reaches the caller.
            FileClose();
            }
            return tList;

        }

        
        /// <summary>
        /// 与ZxrdCtrlAcc.exe 配合
        /// 一次性打开next2010文件并获得列表内容
        /// </summary>
        /// <param name="path">文件名全名</param>
        /// <param name="pingItemString">2014版评分点，第一个为◎以外的分隔字符</param>
        /// <returns></returns>
        public List<string> GetUserDataListByItemString(string path, string pingItemString,char split = '◎')
        {
            // The item string is split with split, '◎' by default, into items with their own range
            // and property. Those are then answered against a single export of path.
            List<Models.PingFenItem> tList = Models.PingFenItem.GetPingItemListByStr(pingItemString, split);
            return GetUserDataList(tList, path);
        }
         
    }
}
