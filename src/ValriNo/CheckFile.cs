/*
 * Supplies values used by the grading items. TestFile turns a range code and the base path in
 * CommonData.tmpString into a file path and asks PingFenItem for a property value.
 * getWinFileString and getfunString share CommonData.frmProductGallaroStr: the first checks the
 * registration string and, when it is missing or short, replaces it with its SHA1 hash; the second
 * returns a prefix of it. The remaining static methods pull text out of an XML node or a string
 * with a bracket syntax, [start-end] or [start~end], and getMyValue first normalizes the text by a
 * four-letter code.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using gallaroPsd;
using System.Xml;
using Models;
using Common;

namespace ValriNo
{
    /// <summary>
    /// 类CheckFile 的摘要说明。 版本：V2.0.0.0
    /// </summary>
    public class CheckFile
    {
        #region  测试函数及测试函数根据成绩内容函数=================
        /// <summary>
        /// 本函数用于测试
        /// </summary>
        /// <param name="parRange"></param>
        /// <param name="propertyname"></param>
        /// <returns></returns>
        public  string TestFile(string parRange, string propertyname)
        {
            // "0" is also the result whenever any step below throws, because the catch is empty.
            string retString = "0";
            try
            {
                // The range code carries a 3-character tag at index 4 to 6 and the answer file
                // name from index 7 on. A code shorter than 7 characters throws here and ends with
                // "0".
                string ksFileName = parRange.Substring(7);//获得答案文件名

                string ksFullName = CommonData.tmpString;
                // Trailing slashes are removed so that GetParent returns the real parent: C:\k\s\
                // becomes C:\k\s, whose parent is C:\k.
                ksFullName = StringOper.DelRightChar(ksFullName, '\\');
                ksFullName = StringOper.DelRightChar(ksFullName, '/');//删除最后一个\,以获得原文件名
                // For UPG the base is one folder above tmpString. An empty base or a root without
                // a parent ends the lookup with "0".
                if (parRange.Substring(4, 3) == "UPG")//如果前面是UPG,为升级,则获得源目录作为基础
                {
                    if (ksFullName == "") return "0";//如果为空,则不用查了
                    System.IO.DirectoryInfo parentDir = System.IO.Directory.GetParent(ksFullName);
                    if (parentDir == null) return "0";
                    ksFullName = parentDir.FullName;
                    if (ksFullName == null) return "0";
                }
                //跨目录处理
                if (ksFileName.IndexOf("|") > 0)
                {
                    // A name of the form file|folder points into a subfolder: a.txt|data gives
                    // base\data\a.txt. A '|' at index 0 is not treated this way, since the test
                    // needs IndexOf to be greater than 0.
                    ksFullName = ksFullName + "\\" + StringOper.GetRightStr(ksFileName, "|") + "\\" + StringOper.GetLeftStr(ksFileName, "|");
                }
                else
                {
                    ksFullName = ksFullName + "\\" + ksFileName;
                }
                retString = new Models.PingFenItem().GetFileInitValue(ksFullName, propertyname);
                // Records the resolved path and the raw base in 123.txt in the data folder, only
                // after the value lookup has succeeded.
                FileSystemOperation.WriteFile(Models.CommonData.ksdataPath + "\\123.txt", ksFullName + "," + CommonData.tmpString, "GB2312");
            }
            catch
            { }

            return retString;
        }

        
        #endregion --------------------------

        #region  api读取zxrd.dll的扩展是否里面有内容=============
        /// <summary>
        /// 校验产品注册码，注册串为空或不足32位时以其SHA1值替换
        /// </summary>
        /// <returns>返回校验结果</returns>
        public int getWinFileString()
        {
            
            // The check runs on the string as it is now, before any hashing below.
            int rValue = StringOper.IsRightGallaroCode(CommonData.frmProductExeCode, CommonData.frmProductGallaroStr, CommonData.isSerTeacher);
            // A missing or short string is replaced by its SHA1 hash so later calls have a usable
            // value.
            if (CommonData.frmProductGallaroStr == null || CommonData.frmProductGallaroStr.Length < 32)
            {
                CommonData.frmProductGallaroStr = StringOper.GetSHA1HashFromString(CommonData.frmProductGallaroStr);
            }
            return rValue;
        }

        /// <summary>
        /// 获得文件校验值
        /// </summary>
        /// <param name="i">指定 0-31</param>
        /// <param name="regState"></param>
        /// <returns>返回注册串的前i+1位</returns>
        public static string getfunString(int i,int regState)
        {
            // i is clamped: below 0 it becomes 3 and 31 or more becomes 31, so between 1 and 32
            // leading characters come back. i = 5 gives 6 characters and i = -2 gives 4. A
            // positive regState returns "" without reading the string at all.
            int len = i;
            if (i < 0) len = 3;
            if (i >= 31) len = 31;
            if (regState > 0) return "";
            else return CommonData.frmProductGallaroStr.Substring(0, len + 1);

        }
        #endregion --------------------------------
        #region  取得指定xmlnode下指定长度longpath的值== gallaro.取得XML元素的值
        /// <summary>
        /// 取得指定xmlnode下指定长度longpath的值
        /// </summary>
        /// <param name="parNode"></param>
        /// <param name="longPath"></param>
        /// <returns></returns>
        public static string GetXmlOuterValue(System.Xml.XmlNode parNode,
                                    string longPath,string nsName,string xmlNsDef)
        {
            string retValue = "";
            int startPos = longPath.IndexOf("[");
            int endPos = longPath.IndexOf("]");
            int xiPos = longPath.IndexOf("-");//位置符号是单破折号
            int tildeArrayPos = longPath.IndexOf("~");//通配符是~号
            if (longPath.Trim() == "")
            {
                // A blank path returns the whole node serialized as XML.
                retValue = Common.XMLHelper.GetXmlStringByNode(parNode);
            }
            else if (startPos >= 0 && xiPos > startPos && endPos > xiPos)
            {
                // [start-end] form: the node is serialized and the text between the start and end
                // strings is returned. For example, [abc-xyz] returns what lies between abc and
                // xyz. The dash form is tested first, so a path that fits both forms takes this
                // branch.
                retValue = Common.XMLHelper.GetXmlStringByNode(parNode);
                string startStr = StringOper.GetMidStr(longPath, "[", "-");
                string endStr = StringOper.GetMidStr(longPath, "-", "]");
                retValue = StringOper.GetMidStr(retValue, startStr, endStr);
            }
            else if (startPos >= 0 && tildeArrayPos > startPos && endPos > tildeArrayPos)
            {
                retValue = Common.XMLHelper.GetXmlStringByNode(parNode);
                string startStr = StringOper.GetMidStr(longPath, "[", "~");
                string endStr = StringOper.GetMidStr(longPath, "~", "]");
                // The ~ form works the same way but also removes all single and double quotes,
                // which suits attribute values.
                retValue = StringOper.GetMidStr(retValue, startStr, endStr).Replace("'", "").Replace("\"", "");
            }
            else
            {
                // Any other path is an XPath, optionally followed by ";for;node" parameters. These
                // are used only when at least three ';'-separated parts exist; otherwise the whole
                // string is the XPath and both parameters stay "0".
                List<string> tList = StringOper.StrToList(longPath, 0, ';');
                string forStr = "0";
                string nodeStr = "0";
                string path = longPath;
                if (tList.Count >= 3)
                {
                    path = tList[0];
                    forStr = tList[1];
                    nodeStr = tList[2];
                }
                System.Xml.XmlNode testNode =
                    Common.XMLHelper.GetSonNodeByXpath(parNode, path, nsName, xmlNsDef, forStr, nodeStr, "0", "0", "0", "0");

                retValue = Common.XMLHelper.GetXmlStringOutByNode(testNode);
            }
            return retValue;
        }
        #endregion --------------------------------
        #region  取得指定xmlnode下指定长度longpath的值== gallaro.取得指定[长度]的字串
        /// <summary>
        /// 取得字符串中longPath指定的起止串之间的值
        /// </summary>
        /// <param name="sourceValue"></param>
        /// <param name="longPath">格式为[起始串-结束串]或[起始串~结束串]</param>
        /// <returns></returns>
        public static string getMidValue(string sourceValue,string longPath)
        {
            // Unlike GetXmlOuterValue, a path without a bracket form returns the source text
            // unchanged.
            string retValue = sourceValue;
            int startPos = longPath.IndexOf("[");
            int endPos = longPath.IndexOf("]");
            int xiPos = longPath.IndexOf("-");//位置符号是单破折号
            int tildeArrayPos = longPath.IndexOf("~");//通配符是~号
            if (startPos >= 0 && xiPos > startPos && endPos > xiPos)
            {
                string startStr = StringOper.GetMidStr(longPath, "[", "-");
                string endStr = StringOper.GetMidStr(longPath, "-", "]");
                retValue = StringOper.GetMidStr(sourceValue, startStr, endStr);
            }
            else if (startPos >= 0 && tildeArrayPos > startPos && endPos > tildeArrayPos)
            {
                string startStr = StringOper.GetMidStr(longPath, "[", "~");
                string endStr = StringOper.GetMidStr(longPath, "~", "]");
                retValue = StringOper.GetMidStr(sourceValue, startStr, endStr).Replace("'", "").Replace("\"", "");
            }

            return retValue;
        }
        #endregion --------------------------------
        #region  根据属性取得指定xmlnode下指定长度longpath的值 gallaro.取得属性的值 主要使用
        /// <summary>
        /// 根据属性取得指定xmlnode下指定长度longpath的值
        /// </summary>
        /// <param name="sourceValue"></param>
        /// <param name="longPath"></param>
        /// <param name="propertyname"></param>
        /// <returns></returns>
        public static string getMyValue(string sourceValue, string longPath, string propertyname)
        {
            string tStr = "";
            // Normalizes the text by the four-letter code first, so the bracket extraction sees,
            // for example, a value without spaces (NSPA) or only numbers (NUMB). An unknown code
            // leaves the text as it is.
            switch(propertyname)
            {
                case "NSPA":
                    tStr = StringOper.DelSpace(sourceValue);
                    break;
                case "NCTR":
                    tStr = StringOper.DelCtrlChar(sourceValue);
                    break;
                case "NSPE":
                    tStr = StringOper.DelSpecialChar(sourceValue);
                    break;
                case "NENR":
                    tStr = StringOper.DelEnterLine(sourceValue);
                    break;
                case "SIMP":
                    tStr = StringOper.GetSimpleString(sourceValue);
                    break;
                case "NUMB":
                    tStr = StringOper.GetSimpleNum(sourceValue);
                    break;
                default :
                    tStr= sourceValue;
                    break;
            }
            

            // With a plain or empty longPath this returns the normalized text itself.
            string retValue = getMidValue(tStr,longPath);
            return retValue;          
        }
        #endregion --------------------------------
    }
}
