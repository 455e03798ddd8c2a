/*
 * Answers queries about an .xlsx workbook by unpacking it into a temporary folder and reading its
 * XML parts with XPath. Each query is a range string plus a four-letter property code. GetMemo and
 * GetUserDataListByItemString run FileOpen, which unzips the file and caches the kept sheets,
 * shared strings and cell formats in fields; they then call GetUserValue once per query, and
 * FileClose deletes the folder. GetUserValue reads the range's four-letter kind and sheet marker,
 * stores the sheet number in curSheetNo, finds the XML part and hands it to GetCellInfo,
 * GetChartInfo, GetSheetInfo or GetPivotInfo. Answers are strings, with marker strings such as
 * NoCell or NOSHEET* for lookups that find nothing, and every lookup depends on the fields set by
 * the most recent FileOpen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using Common;
using Models;

namespace ValriNo
{
    
    /// <summary>
    /// 读2007开格式文件类定义，先用另的压缩软件解压到目录中然后再进行读取操作
    /// </summary>
    public  class ReadXlsx
    {
        /// <summary>
        /// Main SpreadsheetML namespace, which each XPath here binds to a prefix (usually e,
        /// sometimes p or r). Unprefixed names in an XPath 1.0 query match only elements in no
        /// namespace, so without the binding nothing in these parts would be found.
        /// </summary>
        const string xmlNsDef ="http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        /// <summary>
        /// Used with TrimEnd to strip the row number from a cell name and keep the column letters,
        /// e.g. "AB12".TrimEnd(digits) is "AB".
        /// </summary>
        static readonly char[] digits = "0123456789".ToCharArray();
        /// <summary>
        /// Texts of xl/sharedStrings.xml in file order. A cell whose t attribute is s holds an
        /// index into this array in its v element, and DARO looks up that index from a text through
        /// GetIndexShareByString.
        /// </summary>
        private string[] sharedStrings;
        /// <summary>
        /// Worksheets left after GetSheets filters names. curSheetNo is a 1-based position in this
        /// array, not the workbook's sheetId.
        /// </summary>
        private Sheet[] sheets;
        /// <summary>
        /// One entry per xf under cellXfs, in document order, so a cell's s attribute is the index
        /// into this array.
        /// </summary>
        private CellXfs[] cellXfsArr;

        /// <summary>
        /// 附加工作表信息类型
        /// </summary>
        class Sheet
        {
            /// <summary>
            /// Per-sheet data from workbook.xml: display name, the sheet part's path relative to
            /// the unpack folder (e.g. xl/worksheets/sheet1.xml), sheetId, the optional state
            /// attribute, and the shared formula masters, stored at their si number.
            /// </summary>
            public string sheetName { get; set; }
            public string fileName { get; set; }
            public string sheetId { get; set; }
            public string  state  { get; set; }
            public shareFunc[] shetSFun { get; set; }
         }
        
        /// <summary>
        /// Master of a shared formula group. si is the group number, sref the range the group
        /// covers, sfun the formula text written on the master cell, and scell that master cell's
        /// address. GetSelfFunction rewrites sfun for the other cells in sref.
        /// </summary>
        class shareFunc
        {
 
            public int si { get; set; }
            public string sref { get; set; }
            public string sfun { get; set; }
            public string scell { get; set; }
        }
        /// <summary>
        /// xf结构类型
        /// </summary>
        class CellXfs
        {
            /// <summary>
            /// Attributes of one xf entry, copied as strings, with "-1" standing for an attribute
            /// absent from the XML. xfNode keeps the original element for CEXF, and horizontal
            /// comes from the alignment child.
            /// </summary>
            public string borderId { get; set; }
            public string fillId { get; set; }
            public string fontId   { get; set; }
            public string numFmtId { get; set; }
            public string xfId     { get; set; }
            public string applyAlignment { get; set; }
            public string applyFont { get; set; }
            public string applyBorder { get; set; }
            public string applyNumFmt { get; set; }
            public string horizontal  { get; set; }
            public XmlNode xfNode { get; set; }
        }
        /// <summary>
        /// 解压文件并读出工作表、共享字符串和样式信息
        /// </summary>
        /// <param name="xlsFileName">文件名保存要用户赋值的地方</param>
        private bool FileOpen(string xlsFileName)
        {
            
            // regState is taken once per file and later passed to CheckFile.getfunString, whose
            // result GetUserValue appends to most answers.
            regState = new CheckFile().getWinFileString();
            zipFilePath = Path.GetDirectoryName(xlsFileName);
            // Builds a new extraction folder beside the workbook, using forward slashes and a
            // trailing slash so part names such as xl/workbook.xml can be appended directly. The
            // folder name adds the current minutes and seconds and StringOper.InitRandNum(15),
            // e.g. C:\data\a.xlsx becomes C:/data/XLSX0712 followed by the random part and /.
            zipFilePath = zipFilePath.Replace("\\", "/")+"/XLSX"+ DateTime.Now.ToString("mmss") + StringOper.InitRandNum(15) + "/";
            // Unpacking has to finish before any getter runs, because every getter reads files
            // under zipFilePath.
            new FileSystemOperation().UnZipFile(xlsFileName, zipFilePath);
            sheets = null; cellXfsArr = null;   // 同一实例读下一个文件时不沿用上一个文件的工作表和样式
            // GetSheets also reads every worksheet part for its shared formulas and reads the
            // relationships file, so workbook.xml, xl/_rels/workbook.xml.rels and the sheet parts
            // must all be present at this point.
            sheets = GetSheets();
            if (sheets == null) return false;
            // Shared strings are rebuilt on every open and never make the open fail; a workbook
            // for which the helper returns no si list gets a one-entry placeholder array.
            sharedStrings = GetSharedStrings();
            // A styles.xml that cannot be loaded makes GetCellXfsArr return null, which fails the
            // open. GetMemo then returns its error text, and its finally block still removes the
            // folder.
            cellXfsArr = GetCellXfsArr();
            if (cellXfsArr == null) return false;
            
            return true;
        }


        /// <summary>
        /// 根据xml node 获取对应的color串
        /// </summary>
        /// <param name="colorNode"></param>
        /// <returns></returns>
        private string GetColorByNode(XmlNode colorNode)
        {
            // Joins the five attributes a color element can carry in a fixed order,
            // rgb-theme-tint-auto-indexed, so whichever attribute defines the color shows up in
            // its slot. A missing color element gives NOCOLOR instead.
            if(colorNode==null) return "NOCOLOR";
            StringBuilder sb=new StringBuilder();
            sb.Append(XMLHelper.GetTextAttrByNameAndNode(colorNode,"rgb"));
            sb.Append("-");
            sb.Append(XMLHelper.GetTextAttrByNameAndNode(colorNode,"theme"));
            sb.Append("-");
            sb.Append(XMLHelper.GetTextAttrByNameAndNode(colorNode, "tint"));
            sb.Append("-");
            sb.Append(XMLHelper.GetTextAttrByNameAndNode(colorNode, "auto"));
            sb.Append("-");
            sb.Append(XMLHelper.GetTextAttrByNameAndNode(colorNode, "indexed"));
            return sb.ToString();
        }

        /// <summary>
        /// 关闭的时候删除临时生成的文件
        /// </summary>
        private void FileClose()
        {
            // Passes the whole extraction folder to FileSystemOperation.DeleteFile. zipFilePath is
            // not reset, so it names the removed folder until the next FileOpen.
            FileSystemOperation.DeleteFile(zipFilePath);
        }
        /// <summary>
        /// 得到共享字符串XML表
        /// </summary>
        /// <returns></returns>
        private string[] GetSharedStrings()
        {
            // The leading // finds every si element wherever it sits in the shared string part.
            var sharedStringPath = zipFilePath + "xl/sharedStrings.xml";
            string sharedStringXpath = "//e:si";
            var node = XMLHelper.GetXmlNodeListByXpath(sharedStringPath, sharedStringXpath, "e",xmlNsDef, "0", "0", "0", "0", "0", "0");
            // When the helper returns no list, index 0 still holds a placeholder, so a lookup of
            // index 0 and GetIndexShareByString still have an entry to read.
            if (node == null)
            {
                sharedStrings=new string[1];
                sharedStrings[0]="****NoStr";
                return sharedStrings;
            }
            sharedStrings = new string[node.Count];
            XmlNode tnode=null;
            for (int i = 0; i < node.Count;i++ )
            {
                // A plain entry keeps its text in a direct t child. A rich text entry has no such
                // child and instead holds runs that each carry their own t; the else branch joins
                // those in document order.
                tnode = XMLHelper.GetChildNodeByName(node[i], "t");
                if (tnode != null)
                {
                    sharedStrings[i] = XMLHelper.GetXmlStringByNode(tnode);
                }
                else
                {
                    // Starts empty, so an entry with no t anywhere stays an empty string; a child
                    // that has no t child adds nothing.
                    sharedStrings[i] = "";
                    foreach (XmlNode child in node[i].ChildNodes)
                    {
                        tnode = XMLHelper.GetChildNodeByName(child, "t");
                        if (tnode != null) 
                        {
                            sharedStrings[i] = sharedStrings[i] + XMLHelper.GetXmlStringByNode(tnode);
                        }
                    }
                }
            }
            
            return sharedStrings;
        }
        /// <summary>
        /// 寻找指定的共享字符串
        /// </summary>
        /// <param name="shareStr"></param>
        /// <returns></returns>
        private int GetIndexShareByString(string shareStr)
        {
            // Linear search comparing trimmed texts. It returns the first match, so duplicate
            // strings resolve to the lowest index, and it returns -1 when nothing matches; DARO
            // then puts that -1 into its XPath as the v value to search for.
            for (int k = 0; k < sharedStrings.Length; k++)
            {
                if (shareStr.Trim() == sharedStrings[k].Trim()) return k;
            }
            return -1;
        }

        

        /// <summary>
        /// 查看单元格名是否在指定的区域内
        /// </summary>
        /// <param name="cellName0"></param>
        /// <param name="sref0"></param>
        /// <returns></returns>
        private bool IsCellNameInRef(string cellName0,string sRef0)
        {
            // A cell name shorter than two characters cannot hold both a column and a row, so it
            // counts as outside; so does any ref whose corners are shorter than two characters.
            string cellName = cellName0.Trim();
            if (cellName.Length < 2) return false;
            // Splits the ref at the colon into its start and end corners, e.g. A1:C10 gives A1 and
            // C10.
            string sRefBegin = StringOper.GetLeftStr(sRef0, ":");
            string sRefEnd = StringOper.GetRightStr(sRef0, ":");
            if(sRefBegin.Length<2) return false;
            if(sRefEnd.Length<2) return false;

            string Scol = cellName.TrimEnd(digits).PadLeft(3);     // 列名右对齐后按字符比较，Z在AA之前
            string Bcol = sRefBegin.TrimEnd(digits).PadLeft(3);
            string Ecol = sRefEnd.TrimEnd(digits).PadLeft(3);
            // The column check runs first. With the letters right-aligned to three places, ordinal
            // order matches column order for up to three letters: Z becomes "  Z" and AA becomes "
            // AA", and a space sorts before any letter.
            if (string.CompareOrdinal(Scol, Ecol) > 0 || string.CompareOrdinal(Scol, Bcol) < 0) return false;
            // The row is whatever follows the column letters. For B5 against A1:C10, "  B" lies
            // between "  A" and "  C" and row 5 between 1 and 10, so the result is true; D5 fails
            // the column test.
            int Srow = StringOper.ObjectToInt(cellName.Substring(Scol.Trim().Length));
            int Brow = StringOper.ObjectToInt(sRefBegin.Substring(Bcol.Trim().Length));
            int Erow = StringOper.ObjectToInt(sRefEnd.Substring(Ecol.Trim().Length));
            if (Srow > Erow || Srow < Brow) return false;
            return true;
        }

        /// <summary>
        /// 构造单元格的公式
        /// </summary>
        /// <param name="cellName0"></param>
        /// <param name="sRef0"></param>
        /// <param name="scourceCell0"></param>
        /// <param name="sFunc0"></param>
        /// <returns></returns>
        private string GetSelfFunction(string cellName0, string sRef0, string scourceCell0, string sFunc0)
        {
            // Both the target cell and the master cell must lie in the shared range. Nofunc1 or
            // Nofunc2 tells which check failed and is returned to the caller in place of the
            // formula text.
            if (!IsCellNameInRef(cellName0, sRef0)) return "Nofunc1";
            if (!IsCellNameInRef(scourceCell0, sRef0)) return "Nofunc2";

            string cellName = cellName0.Trim();
            string scourceCell = scourceCell0.Trim();
            // Splits each address into column letters and row digits. The target cell supplies the
            // replacement parts; the master cell supplies the parts to look for in the master's
            // formula.
            string sourceCol = cellName.TrimEnd(digits);
            string sourceRow = cellName.Substring(sourceCol.Length);
            string Col=scourceCell.TrimEnd(digits);
            string Row=scourceCell.Substring(Col.Length);
            // 只换相对引用的列名和行号，不动函数名、常数和绝对引用
            string tRetStr = Regex.Replace(sFunc0, "(?<![A-Z$])" + Col + "(?=\\$?[0-9])", sourceCol);
            // The column pass replaces the master's column letters only where no letter or $ comes
            // before them and a row number (optionally after $) comes after. The row pass replaces
            // the master's row digits only after a letter and not before another digit or an
            // opening parenthesis, so $-anchored rows stay. E.g. master C2 with A2+B2 and target
            // C5 give A5+B5, and master B1 with B1*2 and target D1 give D1*2.
            tRetStr = Regex.Replace(tRetStr, "(?<=[A-Z])" + Row + "(?![0-9(])", sourceRow);
            return tRetStr;
        }

        /// <summary>
        /// 读取单元格的公式，并且返回最后函数的结果
        /// </summary>
        /// <param name="nodeCell"></param>
        /// <param name="curSheet"></param>
        /// <param name="cellName"></param>
        /// <returns></returns>
        private string GetCellFunction(XmlNode nodeCell, Sheet curSheet,string cellName)
        {
            // Without an f child the cell has no formula. A non-empty f text is the cell's own
            // formula, or the master of a shared group, and is returned as written.
            XmlNode fNode = XMLHelper.GetChildNodeByName(nodeCell, "f");
            if (fNode == null) return "NoFunction";
            string retFunStr = XMLHelper.GetXmlStringByNode(fNode);
            if (retFunStr.Trim() != "") return retFunStr;
            // An empty f marks a follower in a shared formula group. Only t="shared" is handled,
            // and its si number selects the master that GetSheets stored.
            retFunStr = XMLHelper.GetTextAttrByNameAndNode(fNode, "t");
            if (retFunStr.Trim() != "shared") return "NoShared";
            int siNo = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(fNode, "si"));
            // Keeps the si lookup inside shetSFun, which GetSheets sized to the number of masters
            // plus 20.
            if (siNo < 0 || siNo >= curSheet.shetSFun.Length) return "NoShared2";
            string sRef = curSheet.shetSFun[siNo].sref;
            // The cell must lie inside the master's ref before GetSelfFunction shifts the master's
            // formula to this cell.
            if (!IsCellNameInRef(cellName, sRef)) return "NoInRef";
            string sFunStr = curSheet.shetSFun[siNo].sfun;
            string sSourceCell = curSheet.shetSFun[siNo].scell;
            retFunStr = GetSelfFunction(cellName, sRef, sSourceCell, sFunStr);
            return retFunStr;
        }

        /// <summary>
        /// 获取所有的Sheet信息
        /// </summary>
        /// <returns></returns>
        private ReadXlsx.Sheet[] GetSheets()
        {
            // Builds the sheet list only when the field is empty; FileOpen clears it first, so
            // each opened file is read anew.
            if (sheets == null)
            {
                string workbookPath = zipFilePath + "xl/workbook.xml";
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(workbookPath);
                // Walks the sheet elements of workbook.xml in document order. A sheet's position
                // in this list, after filtering, becomes the sheet number that queries use.
                XmlNodeList sheetNodes = xDoc.DocumentElement["sheets"].ChildNodes;
                if (sheetNodes == null) return null;
                List<Sheet> sheet = new List<Sheet>();
                for (int i = 0; i < sheetNodes.Count; i++ )
                {
                    sheet.Add(new Sheet());
                    var mysh = sheetNodes[i].Attributes;
                    sheet[i].sheetName = mysh["name"].Value;
                    sheet[i].sheetId = mysh["sheetId"].Value;
                    // Resolves the relationship id to the part path and prefixes xl/, so fileName
                    // is relative to the unpack folder.
                    sheet[i].fileName = "xl/" + GetXmlFileName(mysh["r:id"].Value);
                    sheet[i].state = XMLHelper.GetTextAttrByNameAndNode(sheetNodes[i],"state");

                    // 开始处理共用式计算处理
                    string sXPath = "e:worksheet/e:sheetData/e:row/e:c/e:f[@t='shared' and @ref]";
                    // Selects only the masters of shared groups (t=shared together with a ref
                    // attribute). Followers carry no ref; GetCellFunction later resolves them from
                    // these masters.
                    XmlNodeList sharedNodes = XMLHelper.GetXmlNodeListByXpath(zipFilePath + sheet[i].fileName, sXPath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // The table holds the number of masters plus 20 slots, or 20 when the query
                    // returns no list. Masters go to the slot of their si, and an si outside the
                    // table is skipped by the check below.
                    int sheetFunLength = 20;
                    if(sharedNodes!=null) sheetFunLength = sharedNodes.Count + 20;
                    sheet[i].shetSFun = new shareFunc[sheetFunLength];
                    if (sharedNodes != null)
                    {
                        foreach (XmlNode shNode in sharedNodes)
                        {
                            int siNo = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(shNode, "si"));
                            string sRef = XMLHelper.GetTextAttrByNameAndNode(shNode, "ref");
                            string sFun = XMLHelper.GetXmlStringByNode(shNode);
                            string scell = XMLHelper.GetTextAttrByNameAndNode(shNode.ParentNode, "r");
                            if (siNo >= 0 && siNo < sheet[i].shetSFun.Length)
                            {
                                sheet[i].shetSFun[siNo] = new shareFunc();
                                sheet[i].shetSFun[siNo].si = siNo;
                                sheet[i].shetSFun[siNo].sref = sRef;
                                sheet[i].shetSFun[siNo].sfun = sFun;
                                sheet[i].shetSFun[siNo].scell = scell;
                            }
                        }
                    }
                    // 结束处理共用式计算处理

                }
                List<Sheet> sheetR = new List<Sheet>();
                // Sheets whose names contain Evaluation or Warning are dropped with a
                // case-sensitive search. Dropping one shifts the number of every later sheet.
                foreach (Sheet shL in sheet)
                {
                    if (shL.sheetName.IndexOf("Evaluation") < 0 && shL.sheetName.IndexOf("Warning") < 0)
                    {
                        sheetR.Add(shL);
                    }
                }
                // The filtered array is cached in the field and used by every later lookup until
                // FileOpen clears it.
                sheets = sheetR.ToArray();
            }
            return sheets;
        }


        /// <summary>
        /// 并且从全局数组返回名字对应的工作表号
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        private int GetSheetNoByName(string sheetName)
        {
            // Matches trimmed names case-insensitively and returns a 1-based sheet number. An
            // unknown name returns sheets.Length + 5, which lies past the last sheet, so
            // GetUserValue answers NOSHEET*.
            for (int i = 0; i < sheets.Length; i++)
            {
                if (sheets[i].sheetName.Trim().ToUpper() == sheetName.Trim().ToUpper()) return i + 1;
            }
            return sheets.Length + 5;
        }
        /// <summary>
        /// 从全局数组返回ID对应的工作表号
        /// </summary>
        /// <param name="sheetId"></param>
        /// <returns></returns>
        private int GetSheetNoById(string sheetId)
        {
            // Same lookup by sheetId, comparing trimmed text exactly. The result is a position in
            // the filtered list, not the id itself: kept ids 1, 3 and 4 map id 3 to 2.
            for (int i = 0; i < sheets.Length; i++)
            {
                if (sheets[i].sheetId.Trim() == sheetId.Trim()) return i + 1;
            }
            return sheets.Length + 5;
       }


        /// <summary>
        /// 通过关系Id得到对应的表格文件名
        /// </summary>
        /// <param name="id">Relationship节点的@Id</param>
        /// <returns></returns>
        private string GetXmlFileName(string id)
        {
            string result;
            // Loads the workbook relationships file again on every call, so GetSheets parses it
            // once per sheet.
            string relationshipFilePath = zipFilePath + "xl/_rels/workbook.xml.rels";
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(relationshipFilePath);
            // XMLHelper.GetElementById finds the Relationship with the matching Id, and its Target
            // is read relative to xl, e.g. worksheets/sheet1.xml.
            result = XMLHelper.GetElementById(xDoc, id).Attributes["Target"].Value;
            result = result.Replace("xl/worksheets/", "worksheets/");   // ..\worksheets\sheet1.xml代表 xl/worksheets/sheet1.xml
            return result;
        }

        
        /// <summary>
        /// 获取单元格样式xf数组
        /// </summary>
        /// <returns></returns>
        private CellXfs[] GetCellXfsArr()
        {
            // Cached in the same way as the sheet list; FileOpen clears the field before calling
            // this.
            if (cellXfsArr == null)
            {
                string stylePath = zipFilePath + "xl/styles.xml";
                XmlDocument xDoc = new XmlDocument();
                // Only the load is guarded: a missing or unreadable styles.xml returns null and
                // fails FileOpen.
                try
                {
                    xDoc.Load(stylePath);
                }
                catch
                {
                    return null;
                }
                XmlNodeList cellXfsNodes = xDoc.DocumentElement["cellXfs"].ChildNodes;
                if (cellXfsNodes == null) return null;
                // Array position i equals the xf's zero-based index, which is what a cell's s
                // attribute holds. XPath lookups elsewhere add 1 because XPath positions start at
                // 1.
                cellXfsArr = new CellXfs[cellXfsNodes.Count];
                for (int i = 0; i < cellXfsNodes.Count; i++) 
                {
                    cellXfsArr[i] = new CellXfs();
                    cellXfsArr[i].xfNode = cellXfsNodes[i];
                    var exf = cellXfsNodes[i].Attributes;
                    // Each absent attribute becomes "-1" instead of null, so all nine copied
                    // attributes always hold a string.
                    if (exf["borderId"] != null) cellXfsArr[i].borderId = exf["borderId"].Value;
                    else cellXfsArr[i].borderId = "-1";

                    if (exf["fillId"] != null) cellXfsArr[i].fillId = exf["fillId"].Value;
                    else cellXfsArr[i].fillId = "-1";

                    if (exf["fontId"] != null) cellXfsArr[i].fontId = exf["fontId"].Value;
                    else cellXfsArr[i].fontId = "-1";

                    if (exf["numFmtId"] != null) cellXfsArr[i].numFmtId = exf["numFmtId"].Value;
                    else cellXfsArr[i].numFmtId = "-1";

                    if (exf["xfId"] != null) cellXfsArr[i].xfId = exf["xfId"].Value;
                    else cellXfsArr[i].xfId = "-1";

                    if (exf["applyAlignment"] != null) cellXfsArr[i].applyAlignment = exf["applyAlignment"].Value;
                    else cellXfsArr[i].applyAlignment = "-1";

                    if (exf["applyFont"] != null) cellXfsArr[i].applyFont = exf["applyFont"].Value;
                    else cellXfsArr[i].applyFont = "-1";

                    if (exf["applyBorder"] != null) cellXfsArr[i].applyBorder = exf["applyBorder"].Value;
                    else cellXfsArr[i].applyBorder = "-1";

                    // The XML attribute applyNumberFormat is stored in the shorter property
                    // applyNumFmt.
                    if (exf["applyNumberFormat"] != null) cellXfsArr[i].applyNumFmt = exf["applyNumberFormat"].Value;
                    else cellXfsArr[i].applyNumFmt = "-1";
                    // horizontal goes through the helper, which gets a null node when the xf has
                    // no alignment child.
                    XmlNode node = XMLHelper.GetChildNodeByName(cellXfsNodes[i], "alignment");
                    cellXfsArr[i].horizontal = XMLHelper.GetTextAttrByNameAndNode(node, "horizontal");
                }
            }
            return cellXfsArr;
        }

 


        /// <summary>
        /// 得到指定文件指定位置要用户赋值的变量，如果失败返回NO         
        /// </summary>
        /// <param name="parYuanRange">数据所在的物理范围</param>
        /// <param name="propertyname0">数据对应的类别</param>
        /// <returns></returns>
        private string GetUserValue(string parYuanRange, string propertyname0)
        {
            // Default answer when the address is too short or its kind is none of the handled
            // ones.
            string returnval = "NONE";
            string propertyname = propertyname0.Trim().ToUpper();

            // The range splits at | into the address and an extra part that goes to the property
            // readers, e.g. SHET1|A1:A10 gives SHET1 and A1:A10.
            string parRange = parYuanRange.Trim();
            string realParRange = StringOper.GetLeftStr(parRange, "|");
            string parRange2 = StringOper.GetRightStrDel(parRange, "|");
            // The address needs four letters of kind plus at least one more character, the sheet
            // marker at index 4.
            if (realParRange.Length < 5) return returnval;
            string parRangeType = realParRange.Substring(0, 4);
            // FILE queries skip the workbook and pass the untouched input to CheckFile.TestFile.
            if (parRangeType == "FILE")    //以文件开头
            {
                CheckFile regFile = new CheckFile();
                return regFile.TestFile(parYuanRange, propertyname);
            }
            // By default the character at index 4 is the sheet number, converted by
            // StringOper.OneString2Num. A [ or < there instead starts a sheet name or a sheetId.
            curSheetNo = StringOper.OneString2Num(realParRange.Substring(4, 1));
            // 根据名字确定默认的表号
            if (realParRange.Substring(4, 1) == "[")
            {
                // E.g. CELL[Data]B3 looks up the sheet named Data and replaces [Data] in the
                // address with the found number as written by StringOper.Num2OneString. The cell
                // name is later cut from index 5 of this rewritten address.
                string sheetNameString = StringOper.GetMidStr(realParRange, "[", "]");
                curSheetNo = GetSheetNoByName(sheetNameString);
                realParRange = realParRange.Replace("[" + sheetNameString + "]", StringOper.Num2OneString(curSheetNo));
            }
            // 根据ID确定默认的表号
            if (realParRange.Substring(4, 1) == "<")
            {
                // The same for <id>: CELL<3>B3 selects the kept sheet whose sheetId is 3.
                string sheetNameString = StringOper.GetMidStr(realParRange, "<", ">");
                curSheetNo = GetSheetNoById(sheetNameString);
                realParRange = realParRange.Replace("<" + sheetNameString + ">", StringOper.Num2OneString(curSheetNo));
            }
            // Numbers past the filtered list, including the not-found value from the name and id
            // lookups, give NOSHEET*; numbers below 1 fall back to the first sheet. curSheetNo
            // stays in the field, where GetSheetInfo reads it for STNA, STID and STAT.
            if (curSheetNo > sheets.Length) return "NOSHEET*";
            if (curSheetNo < 1) curSheetNo = 1;
            Sheet curSheet = sheets[curSheetNo - 1];
            parRange = realParRange;
            // Rejoins the rewritten address with the extra part, so GetSheetInfo, which splits
            // again, sees both halves.
            if (parRange2.Length > 0) parRange = realParRange + "|" + parRange2;
            switch (parRangeType)
            {
                case "CELL":
                    // CELL needs at least two characters after the sheet marker, e.g. CELL1B3; the
                    // cell name is everything from index 5 of the address.
                    if (realParRange.Length < 7) return "NoCellName";
                    string cellName = StringOper.GetLeftStr(parRange,"|").Substring(5);
                    string xmlFile = zipFilePath + curSheet.fileName;
                    // Finds the c element by its r attribute anywhere in the sheet. A cell with no
                    // c element in sheetData yields NoCell.
                    XmlNode nodeCell = XMLHelper.GetXmlNodeByXpath(xmlFile, "//e:c[@r='" + cellName + "']", "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (nodeCell == null) return "NoCell";
                    // 如果节点的公式不止一种，就要求出公式
                    if (propertyname == "FUNC") 
                    {
                        // FUNC answers with the formula text or one of GetCellFunction's marker
                        // strings, without the suffix that the other branches add.
                        return GetCellFunction(nodeCell, curSheet, cellName);
                    }
                    // 开始处理单元格存在的批注信息
                    if (propertyname == "COMM")
                    {
                        // Comments are read from xl/comments followed by the sheet's position in
                        // the kept list, e.g. xl/comments2.xml for the second kept sheet, matching
                        // the comment whose ref equals the cell name.
                        xmlFile = zipFilePath + "xl/comments" + curSheetNo + ".xml";
                        string xPath = "c:comments/c:commentList/c:comment[@ref='" + cellName + "']";
                        nodeCell = XMLHelper.GetXmlNodeByXpath(xmlFile, xPath, "c", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.ReadNodeText(nodeCell, "") + CheckFile.getfunString(curSheetNo + 5, regState);
                    }
                    else
                    {
                        // Every other cell property goes to GetCellInfo with the extra part as its
                        // path, and CheckFile.getfunString(curSheetNo + 7, regState) is appended
                        // to the answer.
                        returnval = GetCellInfo(nodeCell, propertyname, parRange2) + CheckFile.getfunString(curSheetNo + 7, regState);
                    }
                    break;
                case "CHAR":
                    // A chart is reached through four lookups: the sheet's drawing r:id, the
                    // sheet's rels file giving the drawing part, the drawing's chart r:id, and the
                    // drawing's rels file giving the chart part. An empty drawing id or an empty
                    // Target returns NOCHART.
                    xmlFile = zipFilePath + curSheet.fileName;
                    string relsp = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                    string xpath = "//e:drawing/@r:id";
                    string drawRid = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xpath, "e", xmlNsDef, "r", relsp, "0", "0", "0", "0");
                    if (XMLHelper.ResultIsNULL(drawRid)) return "NOCHART";

                    xmlFile = FileSystemOperation.GetRelsFile(xmlFile);
                    string targtrelationSpace = "http://schemas.openxmlformats.org/package/2006/relationships";
                    xpath = "r:Relationships/r:Relationship[@Id='" + drawRid + "']/@Target";
                    string targetFile = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xpath, "r", targtrelationSpace, "0", "0", "0", "0", "0", "0");
                    if(XMLHelper.ResultIsNULL(targetFile)) return "NOCHART";
                    xmlFile = FileSystemOperation.GetTargetFile(xmlFile, targetFile);   //得到图表的绘图文件名

                    string cnmspace = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
                    string amspace = "http://schemas.openxmlformats.org/drawingml/2006/main";
                    string chartmspace = "http://schemas.openxmlformats.org/drawingml/2006/chart";
                    relsp = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                    xpath = "xdr:wsDr/xdr:twoCellAnchor/xdr:graphicFrame/a:graphic/a:graphicData/c:chart/@r:id";
                    drawRid = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xpath, "xdr", cnmspace, "a", amspace, "c", chartmspace, "r", relsp);
                    // If no chart id is found under a twoCellAnchor, any c:chart element in the
                    // drawing is tried; the result is not checked before the rels lookup below.
                    if (XMLHelper.ResultIsNULL(drawRid))
                    {
                         xpath = "//c:chart/@r:id";
                         drawRid = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xpath, "xdr", cnmspace, "a", amspace, "c", chartmspace, "r", relsp);
                    }

                    xmlFile = FileSystemOperation.GetRelsFile(xmlFile);
                    targtrelationSpace = "http://schemas.openxmlformats.org/package/2006/relationships";
                    xpath = "//r:Relationship[@Id='" + drawRid + "']/@Target";
                    targetFile = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xpath, "r", targtrelationSpace, "0", "0", "0", "0", "0", "0");
                    if (XMLHelper.ResultIsNULL(targetFile)) return "NOCHART";
                    xmlFile = FileSystemOperation.GetTargetFile(xmlFile, targetFile);   //得到图表xml文件名

                    // realParRange is the rewritten address without the extra part; the extra part
                    // goes to GetChartInfo as its own argument.
                    returnval = GetChartInfo(xmlFile, realParRange, propertyname, parRange2) + CheckFile.getfunString(curSheetNo + 5, regState); ;
                    break;
                case "SHET":
                    xmlFile = zipFilePath + curSheet.fileName;
                    // GetSheetInfo gets the rejoined range so it can split off the extra part
                    // itself.
                    returnval = GetSheetInfo(xmlFile, parRange, propertyname, parRange2) + CheckFile.getfunString(curSheetNo + 5, regState); ;
                    break;
                case "PVOT":
                    xmlFile = zipFilePath + curSheet.fileName;
                    string xmlRelationFile = FileSystemOperation.GetRelsFile(xmlFile);
                    targtrelationSpace = "http://schemas.openxmlformats.org/package/2006/relationships";
                    // Picks the pivot table part by its relationship type rather than by an id.
                    xpath = "r:Relationships/r:Relationship[@Type='http://schemas.openxmlformats.org/officeDocument/2006/relationships/pivotTable']/@Target";
                    targetFile = XMLHelper.GetXmlNodeTextByXPath(xmlRelationFile, xpath, "r", targtrelationSpace, "0", "0", "0", "0", "0", "0");
                    if (XMLHelper.ResultIsNULL(targetFile)) return "NOPIVOT";
                    xmlFile = FileSystemOperation.GetTargetFile(xmlRelationFile, targetFile);   //得到数据透视表数据文件名
                    returnval = GetPivotInfo(xmlFile, realParRange, propertyname, parRange2) + CheckFile.getfunString(curSheetNo + 5, regState); ;
                    break;
                case "ZIPF":
                    // ZIPF reads any part of the unpacked package: the extra part up to [ names
                    // the file relative to the unpack folder, e.g. ZIPF1|xl/workbook.xml[... reads
                    // that file. The address still has to pass the sheet checks above.
                    string zipFilename = StringOper.GetLeftStr(parRange2, "[");
                    string xmlfilename = zipFilePath + zipFilename;
                    if(File.Exists(xmlfilename)==false) return "NO_"+xmlfilename;
                    // The file is read as GB2312 text and passed, with the whole extra part, to
                    // CheckFile.getMyValue, whose answer is returned without a suffix.
                    string fileAllString = FileSystemOperation.ReadMultiFileToStr(xmlfilename, "GB2312");
                    returnval = CheckFile.getMyValue(fileAllString, parRange2, propertyname);
                    break;
                default:
                    break;
            }
            return returnval;
        }

        /// <summary>
        /// Wraps CheckFile.GetXmlOuterValue with the main namespace bound to e. Every TXML property
        /// uses it to pick part of a node's XML by the extra path.
        /// </summary>
        private string GetXmlOuterValue(XmlNode parNode, string longPath)
        {
            return CheckFile.GetXmlOuterValue(parNode, longPath,"e",xmlNsDef);
        }

        /// <summary>
        /// 得到单元格的相关属性，如果不成功是NCELL*开头
        /// </summary>
        /// <param name="nodeCell">要查找的单元格节点</param>
        /// <param name="propertyname">单元格的属性</param>
        /// <returns></returns>
        private string GetCellInfo(XmlNode nodeCell,string propertyname, string longPath)
        {
            // Default answer. An exception from any branch is caught below, and the method then
            // returns whatever returnval held at that moment.
            string returnval = "NCELL*";
            XmlNode tnode, bnode;
            string strXpath;
            string styleFile = zipFilePath + "xl/styles.xml";
            try
            {
                switch (propertyname)
                {

                    case "CEDC":        //单元格内值
                        // The raw v text is the answer unless t is s, in which case it is an index
                        // into sharedStrings (v 4 returns the fifth shared string). If the
                        // conversion or the index fails, the raw v text is returned through the
                        // catch.
                        tnode = XMLHelper.GetChildNodeByName(nodeCell, "v");
                        returnval = XMLHelper.GetXmlStringByNode(tnode);
                        string tTypeS = XMLHelper.GetTextAttrByNameAndNode(nodeCell, "t");
                        if (tTypeS == "s")	// 如果类型是共享常量，得到对应值
                        {
                            int shIndex = System.Convert.ToInt32(returnval);
                            returnval = sharedStrings[shIndex];
                        }
                        break;

                    case "CEDT":        //单元格数字格式
                        int numIndex =  StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        // The first line gives the cell's xf index and this one replaces it with
                        // that xf's numFmtId, e.g. s=2 whose xf has numFmtId 164 gives 164. That
                        // id is then looked up among the numFmts in styles.xml.
                        numIndex = StringOper.ObjectToInt(cellXfsArr[numIndex].numFmtId);
                       strXpath = "e:styleSheet/e:numFmts/e:numFmt[@numFmtId='" + numIndex + "']/@formatCode";
                       returnval = XMLHelper.GetXmlNodeTextByXPath(styleFile, strXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                       // Built-in number formats have no numFmt entry in styles.xml, so in that
                       // case the answer falls back to the cell style name that CEST gives.
                       if (XMLHelper.ResultIsNULL(returnval)) returnval = GetCellInfo(nodeCell, "CEST","");
                       break;
                    case "CEDS":        //单元格数字格式属性
                       numIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                       // Returns both raw xf values in one string, e.g. applyNumFmt1_numFmtId14_,
                       // with -1 in place of an absent attribute.
                       returnval = "applyNumFmt" + cellXfsArr[numIndex].applyNumFmt + "_numFmtId" + cellXfsArr[numIndex].numFmtId + "_";
                        break;

                    case "CEST":        //单元格风格
                        int sIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        // Goes from the cell's xf to its xfId and then to the cellStyle with that
                        // xfId, returning the style's name.
                        sIndex = StringOper.ObjectToInt(cellXfsArr[sIndex].xfId);
                        strXpath = "e:styleSheet/e:cellStyles/e:cellStyle[@xfId='" + sIndex + "']/@name";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(styleFile, strXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;

                    case "CEAL":        //水平对齐方式
                        sIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        // CEAL, CEVL and WRAP read the xf directly from styles.xml at position s +
                        // 1 instead of using cellXfsArr, e.g. s=3 reads xf[4].
                        strXpath = "e:styleSheet/e:cellXfs/e:xf[" + (sIndex + 1) + "]/e:alignment/@horizontal";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(styleFile, strXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "CEVL":        //垂直对齐方式
                        sIndex = StringOper.ObjectToInt( XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        strXpath = "e:styleSheet/e:cellXfs/e:xf[" + (sIndex + 1) + "]/e:alignment/@vertical";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(styleFile, strXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "CBSL":    //整个单元格的边框线数据
                        // Joins the four sides in the order left, right, top, bottom, each as its
                        // letter, its style attribute and its GetColorByNode key, e.g. Lthin
                        // followed by the left color key, then R, T and B in the same form. A side
                        // without a color child adds NOCOLOR.
                        StringBuilder stb = new StringBuilder();
                        sIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        sIndex = StringOper.ObjectToInt(cellXfsArr[sIndex].borderId);
                        // The cached xf's borderId plus 1 is the XPath position of the border
                        // element; the trailing e: is completed with each side name.
                        strXpath = "e:styleSheet/e:borders/e:border[" + (sIndex + 1) + "]/e:";
                        string sXpath = strXpath + "left";
                        tnode = XMLHelper.GetXmlNodeByXpath(styleFile, sXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.GetTextAttrByNameAndNode(tnode, "style");
                        stb.Append("L");
                        stb.Append(returnval);
                        bnode = XMLHelper.GetChildNodeByName(tnode, "color");
                        returnval = GetColorByNode(bnode);
                        stb.Append(returnval);

                        sXpath = strXpath + "right";
                        tnode = XMLHelper.GetXmlNodeByXpath(styleFile, sXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.GetTextAttrByNameAndNode(tnode, "style");
                        stb.Append("R");
                        stb.Append(returnval);
                        bnode = XMLHelper.GetChildNodeByName(tnode, "color");
                        returnval = GetColorByNode(bnode);
                        stb.Append(returnval);

                        sXpath = strXpath + "top";
                        tnode = XMLHelper.GetXmlNodeByXpath(styleFile, sXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.GetTextAttrByNameAndNode(tnode, "style");
                        stb.Append("T");
                        stb.Append(returnval);
                        bnode = XMLHelper.GetChildNodeByName(tnode, "color");
                        returnval = GetColorByNode(bnode);
                        stb.Append(returnval);

                        sXpath = strXpath + "bottom";
                        tnode = XMLHelper.GetXmlNodeByXpath(styleFile, sXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.GetTextAttrByNameAndNode(tnode, "style");
                        stb.Append("B");
                        stb.Append(returnval);
                        bnode = XMLHelper.GetChildNodeByName(tnode, "color");
                        returnval = GetColorByNode(bnode);
                        stb.Append(returnval);

                        returnval = stb.ToString();
                        break;
                    case "BSTL":    //单元格的左边线型
                    case "BCLL":    //单元格的左边颜色
                    case "BSTR":    //单元格的右边线型
                    case "BCLR":    //单元格的右边颜色
                    case "BSTT":    //单元格的顶边线型
                    case "BCLT":    //单元格的顶边颜色
                    case "BSTB":    //单元格的底边线型
                    case "BCLB":    //单元格的底边颜色
                    case "BSTU":    //单元格的斜上线型
                    case "BCLU":    //单元格的斜上颜色
                    case "BSTD":    //单元格的斜下线型
                    case "BCLD":    //单元格的斜下颜色
                        // The fourth letter picks the side (L, R, T, B, or U and D for the shared
                        // diagonal element), and the first three letters pick the value: BST gives
                        // the style attribute and BCL the color key. E.g. BCLR reads the color of
                        // the right side.
                        string lrTypeS = propertyname.Substring(3, 1);
                        sIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        sIndex = StringOper.ObjectToInt(cellXfsArr[sIndex].borderId);
                        strXpath = "e:styleSheet/e:borders/e:border[" + (sIndex + 1) + "]/e:";
                        sXpath = strXpath;
                        if (lrTypeS == "L") sXpath = strXpath + "left";
                        if (lrTypeS == "R") sXpath = strXpath + "right";
                        if (lrTypeS == "T") sXpath = strXpath + "top";
                        if (lrTypeS == "B") sXpath = strXpath + "bottom";
                        if (lrTypeS == "U") sXpath = strXpath + "diagonal";
                        if (lrTypeS == "D") sXpath = strXpath + "diagonal";
                        tnode = XMLHelper.GetXmlNodeByXpath(styleFile, sXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        // Both diagonals share one diagonal element, so the diagonalUp or
                        // diagonalDown flag on the parent border decides. Unless that flag is 1,
                        // the answer is NULL_diagonalUp or NULL_diagonalDown followed by the
                        // flag's value.
                        if (lrTypeS == "U")
                        {
                            lrTypeS = XMLHelper.GetTextAttrByNameAndNode(tnode.ParentNode, "diagonalUp");
                            if (lrTypeS != "1") return "NULL_diagonalUp" + lrTypeS;
                        }
                        if (lrTypeS == "D")
                        {
                            lrTypeS = XMLHelper.GetTextAttrByNameAndNode(tnode.ParentNode, "diagonalDown");
                            if (lrTypeS != "1") return "NULL_diagonalDown" + lrTypeS;
                        }

                        // lrTypeS is reused here for the three-letter prefix and no longer holds
                        // the side.
                        lrTypeS = propertyname.Substring(0, 3);
                        if (lrTypeS == "BST")
                        {
                            returnval = XMLHelper.GetTextAttrByNameAndNode(tnode, "style");
                        }
                        if (lrTypeS == "BCL")
                        {
                            bnode = XMLHelper.GetChildNodeByName(tnode, "color");
                            returnval = GetColorByNode(bnode);
                        }
                        break;
                   
                    case "CEFN":       //字体名
                    case "CEFS":        //字号
                    case "CEFC":        //字色
                    case "CEFB":        //粗体
                    case "CEFI":        //斜体
                    case "CEFU":        //下划线
                    case "CESU":        //下划线风格
                        // Font properties go from s to the cached xf's fontId and then to the font
                        // element at fontId + 1; a missing font element returns NoFont.
                        sIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        sIndex= StringOper.ObjectToInt(cellXfsArr[sIndex].fontId);
                        strXpath = "e:styleSheet/e:fonts/e:font[" + (sIndex + 1) + "]";
                        tnode = XMLHelper.GetXmlNodeByXpath(styleFile, strXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (tnode==null)  return "NoFont";
                        if (propertyname == "CEFN") returnval = XMLHelper.GetTextChildNodeAttr(tnode, "name", "val");
                        if (propertyname == "CEFS") returnval = XMLHelper.GetTextChildNodeAttr(tnode, "sz", "val");
                        if (propertyname == "CEFC") 
                        {
                            tnode=XMLHelper.GetChildNodeByName(tnode,"color");
                            returnval =GetColorByNode(tnode);
                        }
                        // Bold, italic and underline are 1 when the b, i or u child exists and 0
                        // otherwise, without reading that child's val; CESU reads the u element's
                        // val instead.
                        if (propertyname == "CEFB") returnval = XMLHelper.GetChildNodeByName(tnode, "b") == null ? "0" : "1";
                        if (propertyname == "CEFI") returnval = XMLHelper.GetChildNodeByName(tnode, "i") == null ? "0" : "1"; 
                        if (propertyname == "CEFU") returnval = XMLHelper.GetChildNodeByName(tnode, "u") == null ? "0" : "1";
                        if (propertyname == "CESU")
                        {
                            tnode = XMLHelper.GetChildNodeByName(tnode, "u");
                            returnval = XMLHelper.GetTextAttrByNameAndNode(tnode, "val");     
                        }
                        break;
                    case "WRAP":      //是否有自动换行
                        sIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        strXpath = "e:styleSheet/e:cellXfs/e:xf[" + (sIndex + 1) + "]/e:alignment/@wrapText";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(styleFile, strXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "CEXF":        //最外风格
                        sIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        // Returns the XML of the cached xf element itself, with no new file read.
                        tnode = cellXfsArr[sIndex].xfNode;
                        returnval = XMLHelper.GetXmlStringByNode(tnode);
                        break;
                    case "CEIC":        //单元格填充颜色
                        sIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        // Returns the patternFill's patternType, an underscore, then the
                        // patternFill's inner XML (any fgColor and bgColor children), e.g. solid_
                        // followed by those elements.
                        sIndex = StringOper.ObjectToInt(cellXfsArr[sIndex].fillId);
                        strXpath = "e:styleSheet/e:fills/e:fill[" + (sIndex + 1) + "]/e:patternFill";
                        tnode = XMLHelper.GetXmlNodeByXpath(styleFile, strXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.GetTextAttrByNameAndNode(tnode, "patternType");
                        returnval = returnval+"_"+tnode.InnerXml;
                        break;
                    case "CEIS":        //单元格填充风格
                        sIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(nodeCell, "s"));
                        sIndex = StringOper.ObjectToInt(cellXfsArr[sIndex].fillId);
                        // Returns the inner XML of the whole fill element at position fillId + 1.
                        strXpath = "e:styleSheet/e:fills/e:fill[" + (sIndex + 1) + "]";
                        tnode = XMLHelper.GetXmlNodeByXpath(styleFile, strXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = tnode.InnerXml;
                        break;
                    case "TXML":    //整个单元格的公式数据
                        // CheckFile.GetXmlOuterValue applies the extra part of the range as a path
                        // within the cell element.
                        returnval = GetXmlOuterValue(nodeCell, longPath);
                        break;
                    default:
                        break;
                }
                
            }

            catch
            {
            }
            return returnval;
        }

        /// <summary>
        /// 得到图表的相关属性，如果不成功是NOCHART*开头
        /// </summary>
        /// <param name="xmlFile">要查找的图表文件名</param>
        /// <param name="parRange">图表位置和属性</param>
        /// <param name="propertyname">属性</param>
        /// <returns></returns>
        private string GetChartInfo(string xmlFile, string parRange, string propertyname, string longPath)
        {
            // Chart answers come from the chart part that GetUserValue located; every query binds
            // the chart namespace to c.
            string returnval = "NOCHART*";
            string jpm = "";
            if(parRange.Length>5) jpm=parRange.Substring(5);
            string csmspace = "http://schemas.openxmlformats.org/drawingml/2006/chart";
            string chartXpath;
            switch (propertyname)
            {
                case "CHSU":
                    // Takes the first and last c:f references in the chart and joins them with a
                    // hyphen; the helper returning no list gives NoCharCHSU.
                    chartXpath = "//c:f";
                    XmlNodeList nodeList = XMLHelper.GetXmlNodeListByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    if (nodeList == null) return "NoCharCHSU";
                    // A chart with a single reference gives it on both sides, e.g.
                    // Sheet1!$A$1-Sheet1!$A$1.
                    returnval =XMLHelper.GetXmlStringByNode(nodeList[0]) + "-" + XMLHelper.GetXmlStringByNode(nodeList[nodeList.Count-1]);
                    break;
                case "CHSC":
                    chartXpath = "//c:ser/c:cat/c:strRef/c:f";
                    // CHSC builds cat, the category reference, -numRef, then each series' value
                    // reference followed by |, e.g.
                    // catSheet1!$A$2:$A$5-numRefSheet1!$B$2:$B$5|Sheet1!$C$2:$C$5| for two series.
                    string srstr = "cat" + XMLHelper.GetXmlNodeTextByXPath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0") + "-numRef";
                    chartXpath = "//c:ser";
                    nodeList = XMLHelper.GetXmlNodeListByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    if (nodeList == null) return "NoCharCHSC";
                    foreach (XmlNode it in nodeList)
                    {
                        chartXpath = "c:val/c:numRef/c:f";
                        srstr = srstr + XMLHelper.GetSonStringByXpath(it, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0") + "|";
                    }
                    returnval = srstr;
                    break;
                case "CHSD":
                    chartXpath = "//c:ser/c:xVal/c:numRef/c:f";
                    // For series with x and y values, returns the two references as xVal followed
                    // by the x reference, then -yVal followed by the y reference.
                    srstr = "xVal" + XMLHelper.GetXmlNodeTextByXPath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    chartXpath = "//c:ser/c:yVal/c:numRef/c:f";
                    srstr = srstr + "-yVal" + XMLHelper.GetXmlNodeTextByXPath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = srstr;
                    break; 
                case "CHTL":
                    string amspace = "http://schemas.openxmlformats.org/drawingml/2006/main";
                    chartXpath = "c:chartSpace/c:chart/c:title/c:tx/c:rich/a:p/a:r";
                    // A title can be split into several a:r runs; their t texts are joined in
                    // order, so runs Sales and Total give SalesTotal.
                    nodeList = XMLHelper.GetXmlNodeListByXpath(xmlFile, chartXpath, "c", csmspace, "a",amspace, "0", "0", "0", "0");
                    if (nodeList == null) return "NoCharCHTL";
                    srstr = "";
                    foreach (XmlNode node in nodeList)
                    {
                        srstr = srstr + XMLHelper.GetXmlStringByNode(XMLHelper.GetChildNodeByName(node, "t"));
                    }
                    returnval = srstr;
                    break;
                case "CHTP":
                    chartXpath = "c:chartSpace/c:chart/c:plotArea";
                    XmlNode ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    // The plot area is passed with the extra path extended by ;c; and the chart
                    // namespace, for CheckFile.GetXmlOuterValue to use with c-prefixed steps.
                    returnval = GetXmlOuterValue(ctnodet,longPath+";c;"+csmspace);
                    break;
                case "LSER":    //图形的图例是否要显示系列名
                    // LSER through LPOS return the val attribute of the named child of a dLbls
                    // element found anywhere in the chart.
                    chartXpath = "//c:dLbls/c:showSerName";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.GetTextAttrByNameAndNode(ctnodet, "val");
                    break;
                case "LCAT":    //图形的图例是否要显示分类
                    chartXpath = "//c:dLbls/c:showCatName";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.GetTextAttrByNameAndNode(ctnodet, "val");
                    break;
                case "LVAL":    //图形的图例是否要显示数值
                    chartXpath = "//c:dLbls/c:showVal";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.GetTextAttrByNameAndNode(ctnodet, "val");
                    break;
                case "LCEN":    //图形的图例是否要显示百分比
                    chartXpath = "//c:dLbls/c:showPercent";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.GetTextAttrByNameAndNode(ctnodet, "val");
                    break;
                case "LLIN":    //图形的图例是否要显示引导线
                    chartXpath = "//c:dLbls/c:showLeaderLines";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.GetTextAttrByNameAndNode(ctnodet, "val");
                    break;
                case "LPOS":    //图形的图例的位置
                    chartXpath = "//c:dLbls/c:dLblPos";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.GetTextAttrByNameAndNode(ctnodet, "val");
                    break;
                case "ACAP":    //图形X轴是否要显示  
                    // ACAP and AVAP return the val of the axis delete element, where 1 means the
                    // axis is removed and 0 that it is shown.
                    chartXpath = "c:chartSpace/c:chart/c:plotArea/c:catAx/c:delete";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.GetTextAttrByNameAndNode(ctnodet, "val");
                    break;
                case "ACAT":    //图形X轴的名字
                    chartXpath = "c:chartSpace/c:chart/c:plotArea/c:catAx/c:title/c:tx/c:rich";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.ReadNodeText(ctnodet, "");
                    // When the category axis has no title text, the title of the second valAx is
                    // read instead, for charts whose horizontal axis is a value axis.
                    if (XMLHelper.ResultIsNULLOrSpace(returnval))
                    {
                        chartXpath = "c:chartSpace/c:chart/c:plotArea/c:valAx[2]/c:title/c:tx/c:rich";
                        ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.ReadNodeText(ctnodet, "");
                    }
                    break;
                case "AVAP":    //图形Y轴是否要显示  
                    chartXpath = "c:chartSpace/c:chart/c:plotArea/c:valAx/c:delete";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.GetTextAttrByNameAndNode(ctnodet, "val");
                    break;
                case "AVAT":    //图形Y轴的名字
                    chartXpath = "c:chartSpace/c:chart/c:plotArea/c:valAx/c:title/c:tx/c:rich";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.ReadNodeText(ctnodet, "");
                    break;
                case "LGDP":    //图形的图例的位置
                    chartXpath = "c:chartSpace/c:chart/c:legend/c:legendPos";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = XMLHelper.GetTextAttrByNameAndNode(ctnodet, "val");
                    break;
                case "TXML":    //整个单元格的公式数据
                    chartXpath = "c:chartSpace";
                    ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, chartXpath, "c", csmspace, "0", "0", "0", "0", "0", "0");
                    returnval = GetXmlOuterValue(ctnodet, longPath);
                    break;
                default:
                    break;
            }
            return returnval;
        }
        /// <summary>
        /// 得到数据透视表的相关属性，如果不成功是NOPivot*开头
        /// </summary>
        /// <param name="xmlFile">要查找的图表文件名</param>
        /// <param name="parRange">图表位置和属性</param>
        /// <param name="propertyname">属性</param>
        /// <returns></returns>
        private string GetPivotInfo(string xmlFile, string parRange0, string propertyname, string longPath)
        {
            // Each pivot property reads one attribute or node of pivotTableDefinition in the pivot
            // part; here the main namespace is bound to p.
            string returnval = "NOPivot*";
            string xlNamespace= xmlNsDef;
            string pivotXpath="";
            switch (propertyname)
            {
                case "RHDC": //行标题标签：字符串
                    pivotXpath = "p:pivotTableDefinition/@rowHeaderCaption";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break;
                case "CHDC":    //列标题标签：字符串
                    pivotXpath = "p:pivotTableDefinition/@colHeaderCaption";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break;
                case "DTFD":    //数据名和数据对应的字段名：数字
                    pivotXpath = "p:pivotTableDefinition/p:dataFields/p:dataField/@name";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break;  
                case "LOCR":    //数据透视表的位置
                    pivotXpath = "p:pivotTableDefinition/p:location/@ref";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break; 
                case "FFID":    //指定字段 的个数
                    // The count attributes report how many fields or items each section of the
                    // definition holds.
                    pivotXpath = "p:pivotTableDefinition/p:pivotFields/@count";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break;
                case "RFID":        //行标题字段个数
                    pivotXpath = "p:pivotTableDefinition/p:rowFields/@count";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break; 
                case "RITM":    //行标题项目数
                    pivotXpath = "p:pivotTableDefinition/p:rowItems/@count";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break;
                case "CFID":        //列标题字段个数
                    pivotXpath = "p:pivotTableDefinition/p:colFields/@count";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break; 
                case "CITM":    //列标题项目数
                    pivotXpath = "p:pivotTableDefinition/p:colItems/@count";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break;
                case "PFID":    //页字段个数
                    pivotXpath = "p:pivotTableDefinition/p:pageFields/@count";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break;
                case "DFID":        //数据字段的个数
                    pivotXpath = "p:pivotTableDefinition/p:dataFields/@count";
                    returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, pivotXpath, "p",xlNamespace, "0", "0", "0", "0", "0", "0");
                    break;
                case "TXML": //整个表格的公式数据
                    pivotXpath = "p:pivotTableDefinition";
                    XmlNode ctnodet = XMLHelper.GetXmlNodeByXpath(xmlFile, pivotXpath, "p", xlNamespace, "0", "0", "0", "0", "0", "0");
                    returnval = GetXmlOuterValue(ctnodet, longPath);
                    break;
                default:
                    break;
            }
            return returnval;
        }


        /// <summary>
        /// 得到工作表的相关属性，如果不成功是NOSheet*开头
        /// </summary>
        /// <param name="xmlFile">要查找的工作表文件名</param>
        /// <param name="parRange0">工作表位置和属性</param>
        /// <param name="propertyname">属性</param>
        /// <returns></returns>
        private string GetSheetInfo(string xmlFile, string parRange0, string propertyname, string longPath)
        {
            // Default answer. The catch at the end swallows every exception, so a failing branch
            // returns whatever returnval held at that moment.
            string returnval = "NOSheet*";
            string parRange = StringOper.GetLeftStr(parRange0, "|");
            string parRange2 = StringOper.GetRightStrDel(parRange0, "|");
            // The extra part selects conditional formatting rules: empty means priority 1, one
            // character is a priority, and two or more characters are a sqref, e.g. A1:A10 selects
            // that range's rules. A two-digit priority such as 12 is therefore read as a sqref.
            if (parRange2 == "") parRange2 = "1";
            string formatXpath = "";
            if (parRange2.Length > 1)
            {
                formatXpath = "e:worksheet/e:conditionalFormatting[@sqref='" + parRange2 + "']/e:cfRule";
            }
            else
            {
                formatXpath = "e:worksheet/e:conditionalFormatting/e:cfRule[@priority='" + parRange2 + "']";
            }
            try
            {

                string cficXpath="";        // 条件格式的xpath

                switch (propertyname)
                {
                    case "DARO":
                        string cRow,cCol,cRow2;
                        // DARO finds the cell in column cCol whose value equals the key and
                        // returns the value in column cRow of the same row. E.g. SHET1ACSApple
                        // searches column A for the shared string Apple and reads column C; a key
                        // starting with S is a shared string, any other first letter marks a
                        // number.
                        if (parRange.Length < 9) return "NoCom";

                        cCol = parRange.Substring(5,1);
                        cRow = parRange.Substring(6, 1);
                        // The key is everything from index 7; the length check above leaves room
                        // for its marker and at least one character.
                        cRow2 = parRange.Substring(7);
                        // Bracket form, e.g. SHET11[Name-Price]SApple: index 5 holds the header
                        // row, and the two names are matched against header cells A to T of that
                        // row; their columns replace the defaults A and J.
                        if (parRange.IndexOf("[") >= 0 && parRange.IndexOf("]") > 0)
                        {
                            cCol = "A";      // 选中的数据
                            cRow = "J";
                            string zeroCellName = "CELL" + parRange.Substring(4,1);
                            string sName = StringOper.GetMidStr(parRange,"[","-");
                            string eName = StringOper.GetMidStr(parRange,"-","]");
                            cRow2 = StringOper.GetRightStr(parRange, "]");
                            for (int kr = 0; kr < 20;kr++)
                            {

                                string rStr="ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(kr,1);
                                // E.g. header row 1 on sheet 1 reads CELL1A1, CELL1B1 and so on up
                                // to CELL1T1 through GetUserValue with CEDC; a later matching
                                // column overwrites an earlier one.
                                string headerText = GetUserValue(zeroCellName+rStr+parRange.Substring(5,1),"CEDC");
                                if (sName.Trim().ToUpper()==headerText.Trim().ToUpper()) cCol=rStr;
                                if (eName.Trim().ToUpper()==headerText.Trim().ToUpper()) cRow=rStr;
                            }
                        }

                        if (cRow2.Substring(0, 1) == "S") 
                        {
                            // A shared string key becomes its index, because cells store that
                            // index in v. A text that is not found becomes -1, and the XPath then
                            // searches for v=-1.
                            int siNo = GetIndexShareByString(cRow2.Substring(1));
                            cRow2=siNo.ToString();
                            // starts-with(@r, cCol) matches by prefix, so column A also matches
                            // addresses that begin with A in longer column names, such as AB7.
                            cficXpath = "//e:row/e:c[starts-with(@r,'" + cCol + "') and e:v='" + cRow2 + "']";
                        }
                        else
                        {
                            cRow2 = cRow2.Substring(1);
                            double cRow2Num=StringOper.ObjectToNum(cRow2);
                            // A numeric key matches within 0.001 either way, e.g. N42 searches
                            // from 41.999 to 42.001.
                            cficXpath = "//e:row/e:c[starts-with(@r,'" + cCol + "') and e:v>=" + (cRow2Num - 0.001) + "and e:v<=" + (cRow2Num + 0.001) + "]";
                        }

                        XmlNode nodeCell = XMLHelper.GetXmlNodeByXpath(xmlFile, cficXpath , "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        cRow2 = XMLHelper.GetTextAttrByNameAndNode(nodeCell, "r");
                        // The found address gets its column letter swapped, e.g. A7 with cRow C
                        // becomes C7, which is then read as a CELL query with CEDC on the same
                        // sheet.
                        cRow2 = cRow2.Replace(cCol, cRow);

                        // 根据指定位置构造地址
                        string cellName = "CELL" + parRange.Substring(4, 1) + cRow2;
                        returnval = GetUserValue(cellName, "CEDC");
                        break;

                    case "CECM":    //合并单元格是否存在
                        // CECM looks for a mergeCell whose ref exactly equals the text from index
                        // 5, e.g. SHET1A1:C1 looks for ref A1:C1.
                        string mergeRef = parRange.Substring(5).Trim();
                        cficXpath = "e:worksheet/e:mergeCells/e:mergeCell[@ref='" + mergeRef + "']";
                        XmlNode mcNode = XMLHelper.GetXmlNodeByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        // Reports Exist when such a mergeCell is found and NoCell otherwise.
                        if (mcNode == null)
                        {
                            returnval = "NoCell";
                        }
                        else
                        {
                            returnval = "Exist";
                        }
                        break;

                    case "ROHT":
                        // Row height comes from the row element's ht; a row without ht counts as
                        // 13.5.
                        cRow = parRange.Substring(5).Trim();
                        cficXpath = "e:worksheet/e:sheetData/e:row[@r='" + cRow + "']/@ht";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (XMLHelper.ResultIsNULLOrSpace(returnval))
                        {
                            returnval = "13.5";
                        }
                        break;
                    case "ROHS": //获取行高和
                        // ROHS sums heights over a row span: the two characters from index 5 are
                        // the first row and the rest is the last row, e.g. SHET10110 sums rows 1
                        // to 10, counting 13.5 for each row without ht.
                        int iRow = ColAlph2Num(parRange.Substring(5, 2).Trim());    //指定的起始行 
                        int jRow = ColAlph2Num(parRange.Substring(7).Trim());       //指定的终止行
                        double addRow = 0;
                        for (int rj = iRow; rj <= jRow; rj++)
                        {
                            cficXpath = "e:worksheet/e:sheetData/e:row[@r='" + rj + "']/@ht";
                            returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                            if (XMLHelper.ResultIsNULLOrSpace(returnval))
                            {
                                returnval = "13.5";
                            }
                            addRow = addRow + StringOper.ObjectToNum(returnval);
                        }
                        returnval = StringOper.ObjectToString(addRow);
                        break;
                    case "ROHA":
                        cRow = parRange.Substring(5).Trim();
                        cficXpath = "e:worksheet/e:sheetData/e:row[@r='" + cRow + "']/@customHeight";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        // customHeight is reported as read, except that an answer starting with N
                        // is reported as auto.
                        if (returnval.Substring(0, 1) == "N")
                        {
                            returnval = "auto";
                        }
                        break;

                    case "COHD":
                        cCol = parRange.Substring(5).Trim();
                        int colC = ColAlph2Num(cCol);
                        // A column's attribute comes from the cols entry whose min to max span
                        // contains its number, e.g. C is 3 and matches col min=2 max=5. A column
                        // in no span reports hidden as 0 and width as 9.
                        cficXpath = "e:worksheet/e:cols/e:col[@min<=" + colC + " and @max>=" + colC + "]/@hidden";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (XMLHelper.ResultIsNULLOrSpace(returnval))
                        {
                            returnval = "0";
                        }
                        break;
                    case "COWD":
                        cCol = parRange.Substring(5).Trim();
                        colC = ColAlph2Num(cCol);
                        cficXpath = "e:worksheet/e:cols/e:col[@min<="+colC+" and @max>="+colC+"]/@width";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (XMLHelper.ResultIsNULLOrSpace(returnval))
                        {
                            returnval = "9";
                        }
                        break;
                    case "COWS":
                        // COWS takes one character each for the first and last column, e.g.
                        // SHET1BD sums the widths of columns 2 to 4, counting 9 for each column
                        // without a width.
                        int iCol = ColAlph2Num( parRange.Substring(5, 1).Trim());     //指定的起始列 
                        int jCol = ColAlph2Num(parRange.Substring(6, 1).Trim());      //指定的终止列
                        double addCol = 0;            //累积宽度
                        for (int vj = iCol; vj <= jCol; vj++)
                        {
                            cficXpath = "e:worksheet/e:cols/e:col[@min<=" + vj + " and @max>=" + vj + "]/@width";
                            returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                            if (XMLHelper.ResultIsNULLOrSpace(returnval))
                            {
                                returnval = "9";
                            }
                            addCol = addCol + StringOper.ObjectToNum(returnval);

                        }
                        returnval = StringOper.ObjectToString(addCol);
                        break;
                    case "COWA":
                        cCol = parRange.Substring(5).Trim();
                        colC = ColAlph2Num(cCol);
                        cficXpath = "e:worksheet/e:cols/e:col[@min<=" + colC + " and @max>=" + colC + "]/@bestFit";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "SORT":        //排序的位置
                        cficXpath = "e:worksheet/e:sortState/@ref";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "SCON":        //排序的第几个
                        int cfno = 1;
                        // SCON takes the nth sortCondition (1 by default) and returns the first
                        // character of its ref, plus -1 when descending is 1, e.g. ref C2:C20
                        // descending gives C-1.
                        if (parRange.Length >= 6)  cfno = StringOper.ObjectToInt(parRange.Substring(5).Trim());
                        cficXpath = "e:worksheet/e:sortState/e:sortCondition[" + cfno + "]";
                        if (cfno == 1) cficXpath = "e:worksheet/e:sortState/e:sortCondition";
                        XmlNode sfNode = XMLHelper.GetXmlNodeByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.GetTextAttrByNameAndNode(sfNode, "ref");
                        returnval = returnval.Substring(0, 1);
                        if (XMLHelper.GetTextAttrByNameAndNode(sfNode, "descending") == "1") returnval = returnval + "-1";
                        break;
                    case "EXTY":        //扩展迷你图的种类
                        string exsmspace = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main";
                        cficXpath = "e:worksheet/e:extLst/e:ext/x14:sparklineGroups/x14:sparklineGroup/@type";
                        // Sparkline data lives in extLst under the x14 namespace; EXTY returns the
                        // sparkline group's type attribute.
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "x14", exsmspace, "0", "0", "0", "0");
                        break;
                    case "EXTL":        //扩展迷你图的区域
                        string sPoint=parRange.Substring(5);
                        string xm = "http://schemas.microsoft.com/office/excel/2006/main";
                        string sm = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main";
                        // EXTL finds the sparkline whose xm:sqref equals the text from index 5 and
                        // returns its xm:f source range.
                        cficXpath = "e:worksheet/e:extLst/e:ext/x14:sparklineGroups/x14:sparklineGroup/x14:sparklines/x14:sparkline[xm:sqref='" 
                            +sPoint+ "']/xm:f";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef,"x14",sm,"xm",xm,"0","0");
                        break;
                    case "DBAS":        //数据条的位置
                        cficXpath = formatXpath;
                        XmlNode fNode1 = XMLHelper.GetXmlNodeByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (fNode1 != null)
                        {
                            // DBAS returns the sqref of the conditionalFormatting element that
                            // holds the selected rule.
                            returnval = XMLHelper.GetTextAttrByNameAndNode(fNode1.ParentNode, "sqref");
                        }
                        else
                        {
                            returnval = "NoConditionalFormatting";
                        }
                        break;
                    case "DBAR":    //数据条的表达式格式
                        cficXpath = formatXpath + "/@type";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "DBCE":    //条件格式的单表达式或首表达式格式:条件类型-操作符-表达式
                        // DBCE joins type, operator, formula and the differential format's XML as
                        // type-operator-formula-dxf. dxfId + 1 is the XPath position in dxfs, e.g.
                        // dxfId 0 reads dxf[1].
                        cficXpath = formatXpath + "/@type";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        cficXpath = formatXpath + "/@operator";
                        returnval = returnval+"-"+ XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        cficXpath = formatXpath + "/e:formula";
                        returnval = returnval + "-" + XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        cficXpath = formatXpath + "/@dxfId";
                        string dxfId = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        string cfFileName = zipFilePath + "xl/styles.xml";
                        cficXpath = "e:styleSheet/e:dxfs/e:dxf[" + (StringOper.ObjectToInt(dxfId) + 1) + "]";
                        XmlNode cfNode = XMLHelper.GetXmlNodeByXpath(cfFileName, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = returnval + "-" + XMLHelper.GetXmlStringByNode(cfNode);
                        break;
                    case "DBAC":    //数据条的颜色：
                        cficXpath = formatXpath + "/e:dataBar/e:color/@rgb";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "DCSC":    //色阶的颜色：
                        cficXpath = formatXpath + "/e:colorScale/e:color";
                        XmlNodeList cfilst = XMLHelper.GetXmlNodeListByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        // DCSC lists each colorScale color's rgb between hyphens, e.g.
                        // -FFFF0000-FF00FF00- for two colors; with no colors found the answer
                        // stays -.
                        returnval = "-";
                        foreach (XmlNode node in cfilst)
                        {
                            returnval = returnval + XMLHelper.GetTextAttrByNameAndNode(node, "rgb") + "-";
                        }
                        break;
                    case "STNA":    //指定表的标签名
                        // STNA, STID and STAT read the sheet chosen in GetUserValue through the
                        // curSheetNo field, not through the xmlFile argument.
                        returnval = sheets[curSheetNo - 1].sheetName;
                        break;
                    case "STID":    //指定表的内部名
                        returnval = sheets[curSheetNo - 1].sheetId;
                        break;
                    case "STAT":    //指定表的可见性状态
                        returnval = sheets[curSheetNo - 1].state;
                        break;

                    case "GDLN":  //表格中网格线是否显示
                        cficXpath = "e:worksheet/e:sheetViews/e:sheetView/@showGridLines";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        // Anything but 0 is reported as 1, including an absent attribute, since
                        // grid lines show unless they are turned off.
                        if (returnval != "0") returnval = "1";
                        break;
                    case "STCR":    //指表标签的颜色，为空是没有颜色
                        cficXpath = "e:worksheet/e:sheetPr/e:tabColor/@rgb";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "RWBK":    //表的行间隔个数
                        cficXpath = "e:worksheet/e:rowBreaks";
                        XmlNode rbNode = XMLHelper.GetXmlNodeByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = "count=" + XMLHelper.GetTextAttrByNameAndNode(rbNode, "count");
                        // RWBK returns count=, the count, mancnt=, the manual break count, and
                        // then the rowBreaks XML, e.g. count=2mancnt=2 followed by the brk
                        // elements.
                        returnval = returnval + "mancnt=" + XMLHelper.GetTextAttrByNameAndNode(rbNode, "manualBreakCount");
                        returnval = returnval + XMLHelper.GetXmlStringByNode(rbNode);
                        break;
                    case "DIMS":   //表的表格区域
                        cficXpath = "e:worksheet/e:dimension/@ref";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "FROZ":    //表的冻结窗口
                        cficXpath = "e:worksheet/e:sheetViews/e:sheetView/e:pane";
                        XmlNode ptNode = XMLHelper.GetXmlNodeByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        // FROZ packs the pane as x, xSplit, y, ySplit, a hyphen, activePane and
                        // state, e.g. x1y2-bottomRightfrozen.
                        returnval = "x" + XMLHelper.GetTextAttrByNameAndNode(ptNode, "xSplit") +
                                "y" + XMLHelper.GetTextAttrByNameAndNode(ptNode, "ySplit") +
                                "-" + XMLHelper.GetTextAttrByNameAndNode(ptNode, "activePane") +
                                XMLHelper.GetTextAttrByNameAndNode(ptNode, "state");
                        break;
                    case "FILT":    //表的筛选
                        cficXpath = "e:worksheet/e:autoFilter";
                        XmlNode faNode = XMLHelper.GetXmlNodeByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.GetXmlStringByNode(faNode);
                        break;
                    case "TLVL":    //指定行的分级树深度
                        string rowNo = parRange.Substring(5).Trim();
                        cficXpath = "e:worksheet/e:sheetData/e:row[@r='" + rowNo + "']/@outlineLevel";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "TSUB":    //某列为深度1的分级子平分的数据
                        // TSUB turns the column text into one letter through Num2ColAlph, e.g. 3
                        // or c gives C. It then lists that column's values in every row at outline
                        // level 1, each followed by #.
                        string colNo = Num2ColAlph(parRange.Substring(5).Trim());
                       cficXpath = "e:worksheet/e:sheetData/e:row[@outlineLevel='1']/e:c[starts-with(@r,'" + colNo + "')]/e:v";
                       XmlNodeList subs = XMLHelper.GetXmlNodeListByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                       colNo = "";
                       foreach (XmlNode kNode in subs)
                       {
                           colNo = colNo + kNode.InnerText+"#";
                       }
                          returnval = colNo;
                        break;
                    case "STPT":    //列印上边界
                        cficXpath = "e:worksheet/e:pageMargins/@top";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STPB":    //列印下边界
                        cficXpath = "e:worksheet/e:pageMargins/@bottom";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STPL":    //列印左边界
                        cficXpath = "e:worksheet/e:pageMargins/@left";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STPR":   //列印右边界
                        cficXpath = "e:worksheet/e:pageMargins/@right";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STPH":    //列印上页层边界
                        cficXpath = "e:worksheet/e:pageMargins/@header";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STPF":    //列印下页层边界
                        cficXpath = "e:worksheet/e:pageMargins/@footer";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STPS":    //列印纸张大小
                        cficXpath = "e:worksheet/e:pageSetup/@paperSize";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STPO":    //列印纸张方向
                        cficXpath = "e:worksheet/e:pageSetup/@orientation";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STHD":    //列印页眉文字
                        cficXpath = "e:worksheet/e:headerFooter/e:oddHeader";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STFT":    //列印页脚文字
                        cficXpath = "e:worksheet/e:headerFooter/e:oddFooter";
                        returnval = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        break;
                    case "STCT":    //表中附加的Table的个数
                         cficXpath = "e:worksheet/e:tableParts";
                        XmlNode csNode = XMLHelper.GetXmlNodeByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = XMLHelper.GetTextAttrByNameAndNode(csNode, "count");
                        break;
                    case "STYL":    //附加的Table的配色风格
                        string relsp = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                         cficXpath = "e:worksheet/e:tableParts/e:tablePart/@r:id";
                        // STYL follows the sheet's tablePart r:id through the sheet rels to the
                        // table part and returns the table's ref followed by its style name, e.g.
                        // A1:D10TableStyleMedium2.
                        string tableRid = XMLHelper.GetXmlNodeTextByXPath(xmlFile, cficXpath, "e", xmlNsDef,"r",relsp, "0", "0", "0", "0");
                        string tableFile = FileSystemOperation.GetRelsFile(xmlFile);
                        string rsNs = "http://schemas.openxmlformats.org/package/2006/relationships";
                        cficXpath = "r:Relationships/r:Relationship[@Id='" + tableRid+ "']/@Target";
                        string tableTarget = XMLHelper.GetXmlNodeTextByXPath(tableFile, cficXpath, "r", rsNs, "0", "0", "0", "0", "0", "0");
                        tableFile = FileSystemOperation.GetTargetFile(tableFile, tableTarget);
                        cficXpath = "r:table/@ref";
                        // The table part's elements are in the main namespace, which these queries
                        // bind to the prefix r.
                        string tableRef = XMLHelper.GetXmlNodeTextByXPath(tableFile, cficXpath, "r", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        cficXpath = "r:table/r:tableStyleInfo/@name";
                        string tableStyle = XMLHelper.GetXmlNodeTextByXPath(tableFile, cficXpath, "r", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = tableRef + tableStyle;
                        break;
                    case "PFMT":    //批注内容
                        // PFMT finds the comments part through a sheet relationship whose Target
                        // contains comments and returns the whole file as GB2312 text.
                        string commentsFile = FileSystemOperation.GetRelsFile(xmlFile);
                        rsNs = "http://schemas.openxmlformats.org/package/2006/relationships";
                        cficXpath = "r:Relationships/r:Relationship[contains(@Target,'comments')] /@Target";
                        string commentsTarget = XMLHelper.GetXmlNodeTextByXPath(commentsFile, cficXpath, "r", rsNs, "0", "0", "0", "0", "0", "0");
                        commentsFile = FileSystemOperation.GetTargetFile(commentsFile, commentsTarget);
                        returnval = FileSystemOperation.ReadMultiFileToStr(commentsFile, "GB2312");
                        break;
                    case "TXML":    //整个表格的公式数据
                        cficXpath = "e:worksheet";
                        XmlNode wbNode = XMLHelper.GetXmlNodeByXpath(xmlFile, cficXpath, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = GetXmlOuterValue(wbNode, longPath);
                        break;

                    case "BKCT":    //工作簿内工作表的个数，这时为发布工作簿做准备
                        // BKCT counts the kept sheets. NLST and DLST list their names or ids, each
                        // followed by a hyphen, e.g. Data-Chart-.
                        returnval = sheets.Length.ToString();
                        break;
                    case "NLST":    //工作簿内工作表的名单列表，第1个起
                        returnval = "";
                        foreach (Sheet shtmp in sheets)
                        {
                            returnval = returnval + shtmp.sheetName + "-";
                        }
                        break;

                    case "DLST":    //工作簿内所有工作表的内部名的拼接
                        returnval = "";
                        foreach (Sheet shtmp in sheets)
                        {
                            returnval = returnval + shtmp.sheetId + "-";
                        }
                        break;
                    case "DEFN":    //工作簿的名字列表
                        string fileDNF = zipFilePath + "xl/workbook.xml";
                        // DEFN lists each defined name as name:formula~, e.g. Total:Sheet1!$B$10~.
                        string xpathDNF = "e:workbook/e:definedNames/e:definedName";
                        XmlNodeList dNodes = XMLHelper.GetXmlNodeListByXpath(fileDNF, xpathDNF, "e", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        returnval = "";
                        // returnval is set to empty first, so with no defined names, or when the
                        // loop throws and the catch takes over, the answer is empty.
                        foreach (XmlNode fd in dNodes)
                        {
                            returnval = returnval + XMLHelper.GetTextAttrByNameAndNode(fd, "name") + ":" + XMLHelper.GetXmlStringByNode(fd) + "~";
                        }
                        break;
                    default:
                        break;
                }

            }

            catch
            {
            }
            return returnval;
        }

        private int ColAlph2Num(string colName)
        {
            // Empty input gives 1, and digits give their value, e.g. 7 gives 7. Any other text is
            // uppercased and searched as a run in the alphabet, so C gives 3, AB gives 1 because
            // the alphabet starts with AB, and text not found gives 0.
            if (colName == null || colName.Length < 1) return 1;
            if (DataValidate.IsInteger(colName)) return Convert.ToInt32(colName);
            string oneChar = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int nr = oneChar.IndexOf(colName.ToUpper()) + 1;
            return nr;
        }

        private string Num2ColAlph(string colName)
        {
            // Empty input gives A. A number is clamped to 1 to 26 and mapped to its letter, e.g.
            // 30 gives Z and 0 gives A; other text gives its first character in upper case.
            if (colName == null || colName.Length < 1) return "A";
            if (DataValidate.IsInteger(colName))
            {

                int colNo = Convert.ToInt32(colName);
                if (colNo > 26) colNo = 26;
                if (colNo < 1) colNo = 1;
                string oneChar = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                return oneChar.Substring(colNo - 1, 1);
            }
            else
            {
                return (colName.Substring(0, 1)).ToUpper();
            }
        }

  
        /// <summary>
        /// 以调试用的代码形式，得到用户赋值变量，返回一个字符串方便输出
        /// </summary>
        /// <param name="path">读取的文件名</param>
        /// <param name="pRange">要求出的物理范围</param>
        /// <param name="pProperty">要求出的属性类型</param>
        /// <returns></returns>
        public string  GetMemo(string path, string pRange, string pProperty)
        {
            try
            {
                // Answers one query per call: the finally block deletes the folder whether the
                // open failed, the answer returned or an exception escaped, and the error text is
                // returned when FileOpen fails.
                if (!FileOpen(path)) return "出错！";

                return GetUserValue(pRange, pProperty);
            }
            finally
            {
                FileClose();    // 打开失败或读取出错时也删除解压目录
            }
        }

        private List<string> GetUserDataList(List<PingFenItem> paraPingItemList,string path)
        {
            try
            {
                // Answers every item against one unpacked copy, in list order, so result i belongs
                // to item i. A null result means the open failed, and the folder is deleted in
                // every case.
                if (!FileOpen(path)) return null;
                List<string> retList=new List<string>();
                string valTmp;
                foreach (var item in paraPingItemList)
                {
                     valTmp = GetUserValue(item.pRange, item.pProperty);
                     retList.Add(valTmp);
                }
                return retList;
            }
            finally
            {
                FileClose();    // 打开失败或读取出错时也删除解压目录
            }
        }

        public List<string> GetUserDataListByItemString(string path, string pingItemString,char split='◎')
        {
            // Parses the item string into PingFenItem entries using the split character, ◎ by
            // default, and answers them all against the file at path.
            List<PingFenItem> pingList = PingFenItem.GetPingItemListByStr(pingItemString, split);
            return GetUserDataList(pingList, path);
        }

        /// <summary>
        /// Extraction folder of the current file with a trailing slash; every part path is built by
        /// appending to it.
        /// </summary>
        private string zipFilePath = "";
        /// <summary>
        /// Sheet number set by the latest GetUserValue call; DARO's nested calls set it again.
        /// </summary>
        int curSheetNo = 1;
        /// <summary>
        /// Value from CheckFile.getWinFileString for the current file, passed to
        /// CheckFile.getfunString for every appended suffix.
        /// </summary>
        int regState = 0;
    }
}
