/*
 * Parses a delimited string into scoring-point records and reads an initial value from a file by a
 * four-letter property code. The list parser takes its field separator from the string's first
 * character, so one string carries both separators.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;

namespace Models
{
    /// <summary>
    /// 评分点
    /// </summary>
    public class PingFenItem
    {
        public string pNo = "";
        public string pDescribe = "";
        public string pRange = "";
        public string pProperty = "";
        public string pAnswer = "";
        public string pCompareType = "";
        public int pValue = 0;

        /// <summary>
        /// 从评分点字符串获得评分点列表：第一个字符为字段分隔符，评分点之间以split分隔，
        /// 每个评分点依次为 pNo,pDescribe,pRange,pProperty,pAnswer,pCompareType,pValue
        /// </summary>
        public static List<PingFenItem> GetPingItemListByStr(string pingItemString, char split)
        {
            List<PingFenItem> itemList = new List<PingFenItem>();
            // An empty string, or one that starts with the item separator, yields an empty list.
            // Example: ",1,a|2,b" with split '|' uses ',' for fields and gives two items, pNo "1"
            // with pDescribe "a" and pNo "2" with pDescribe "b".
            if (string.IsNullOrEmpty(pingItemString) || pingItemString[0] == split) return itemList;
            char fieldSplit = pingItemString[0];
            foreach (string itemStr in pingItemString.Substring(1).Split(split))
            {
                // Empty segments from doubled or trailing separators are skipped rather than
                // producing blank items.
                if (itemStr == "") continue;
                string[] fields = itemStr.Split(fieldSplit);
                PingFenItem ite = new PingFenItem();
                ite.pNo = fields[0];
                // Missing trailing fields keep their empty-string or zero defaults.
                if (fields.Length > 1) ite.pDescribe = fields[1];
                if (fields.Length > 2) ite.pRange = fields[2];
                if (fields.Length > 3) ite.pProperty = fields[3];
                if (fields.Length > 4) ite.pAnswer = fields[4];
                if (fields.Length > 5) ite.pCompareType = fields[5];
                if (fields.Length > 6) ite.pValue = StringOper.ObjectToInt(fields[6]);
                itemList.Add(ite);
            }
            return itemList;
        }

        /// <summary>
        /// 获得文件的初始值：EXIS 是否存在，SIZE 字节数，TEXT 文件内容
        /// </summary>
        public string GetFileInitValue(string fullFileName, string propertyname)
        {
            string fileName = FileSystemOperation.GetLocalPath(fullFileName);
            // A missing file returns the marker "NULLFILE" before the property is looked at.
            if (!File.Exists(fileName)) return "NULLFILE";
            // Padding with four spaces lets names shorter than four characters still be cut to
            // four, so only the first four letters count, in any case; "SizeBytes" becomes "SIZE".
            string property = (propertyname + "    ").Substring(0, 4).ToUpper();
            switch (property)
            {
                case "EXIS": return "EXIST";
                case "SIZE": return new FileInfo(fileName).Length.ToString();
                case "TEXT": return FileSystemOperation.ReadMultiFileToStr(fileName);
            }
            // Any other property code on an existing file yields "0".
            return "0";
        }
    }
}
