/*
 * Turns a page file into a temporary XML file and reads one string per rating item from it. The
 * public entry parses the item string into PingFenItem objects and passes them to GetUserDataList.
 * That method sets the xmlFile field, converts the page to XML, and asks GetUserValue for each
 * item's value. It deletes the temporary file once the loop ends. GetUserValue reads the xmlFile
 * field, so that field must be set before it runs.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Common;
using Models;

namespace ValriNo
{
    public class ReadFrontPage
    {
        /// <summary>
        /// Path of the temporary XML file, set in GetUserDataList and read by GetUserValue.
        /// </summary>
        string xmlFile;

        #region 抓取一个数据
        /// <summary>
        /// Picks a read mode from the first four letters of the range's leading segment and returns
        /// text, a count, or a marker string such as "NoRoot" or "NoNode".
        /// </summary>
        private String GetUserValue(String parRange0, String propertyname0)
        {
            // Returned as is when the mode is too short or is not recognised.
            string myValue = "NONEMyValue";
            // 判断是不是文件的形式
            string tFlag = StringOper.GetLeftStr(parRange0.Trim(), "|");
            if (tFlag.Length < 4) return myValue;
            // The mode is case-insensitive: for example a range of "attr|x" gives "ATTR".
            string tFlg = tFlag.Substring(0, 4).ToUpper();
            string tFileValue = StringOper.GetLeftStr(propertyname0.Trim(), "|");

            // FILE items are handled by CheckFile before any XML is read.
            if (tFlg == "FILE")
            {
                return (new CheckFile()).TestFile(parRange0, tFileValue);
            }

            XmlNode xn = Common.XMLHelper.GetXmlNodeByXpath(xmlFile, "zxrdxml", "0", "0", "0", "0", "0", "0", "0", "0");
            if (xn == null) return "NoRoot";

            String propertyname = tFileValue;
            // Full-width commas become ASCII commas before the lookup.
            propertyname = propertyname.Replace("，", ",");

            string rightPath = StringOper.GetRightStrDel(propertyname0.Trim(), "|");
            XmlNode tXmlNode = Common.XMLHelper.GetSonNodeByXpath(xn, propertyname, "0", "0", "0", "0", "0", "0", "0", "0");
            if (tXmlNode == null) return "NoNode";

            XmlNode txnSmall = tXmlNode;
            // An empty right part leaves the item's own node as the target.
            if (rightPath != "")
            {
                rightPath = rightPath.Replace("，", ",");
                txnSmall = Common.XMLHelper.GetSonNodeByXpath(tXmlNode, rightPath, "0", "0", "0", "0", "0", "0", "0", "0");
            }

            switch (tFlg)
            {
                case "INER":
                    myValue = Common.XMLHelper.GetXmlStringByNode(txnSmall);
                    break;
                case "OUTR":
                    myValue = Common.XMLHelper.GetXmlStringOutByNode(txnSmall);
                    break;
                case "ATTR":
                    myValue = Common.XMLHelper.GetXmlStringAttrByNode(txnSmall);
                    break;
                // Returns the number of matching nodes, searched under the root or under the item
                // node when a right part is given.
                case "LIST":
                    XmlNodeList tXmlNodeList = null;
                    if (rightPath == "")
                        tXmlNodeList = Common.XMLHelper.GetSonNodeListByXpath(xn, propertyname, "0", "0", "0", "0", "0", "0", "0", "0");
                    else
                        tXmlNodeList = Common.XMLHelper.GetSonNodeListByXpath(tXmlNode, rightPath, "0", "0", "0", "0", "0", "0", "0", "0");
                    myValue = tXmlNodeList.Count.ToString();
                    break;

                // An unknown four-letter mode still needs the root and node lookups to succeed.
                default:
                    break;
            }

            return myValue;
        }
        #endregion


        #region 获取所有的数据
        List<String> GetUserDataList(List<PingFenItem> paraPingItemList, string path)
        {
            // The XML file sits next to the source with ".xml" appended to its name.
            xmlFile = path + ".xml";
            FileSystemOperation.Htm2XmlFile(path, xmlFile);

            List<String> myList = new List<string>();
            String myValue;
            foreach (PingFenItem tPingItem in paraPingItemList)
            {
                myValue = GetUserValue(tPingItem.pRange, tPingItem.pProperty);
                myList.Add(myValue);
            }

            // The file is deleted only after every item has been read.
            Common.FileSystemOperation.DeleteFile(xmlFile);
            return myList;
        }
        #endregion

        #region 获取前台用户数据的对外接口
        // split 分割符
        public List<String> GetUserDataListByItemString(String path, String pingItemString, Char split = '◎')
        {
            // Each item is split out with the given separator, which defaults to '◎'.
            List<PingFenItem> myPingItemlist = PingFenItem.GetPingItemListByStr(pingItemString, split);

            return GetUserDataList(myPingItemlist,  path);
        }
        #endregion

    }
}
