/*
 * Answers queries about a Word .docx package. FileOpen unzips the package into a fresh working
 * folder next to the file and loads the body paragraphs of word/document.xml into the paragraphs
 * field; FileClose deletes that folder again. The public entry points GetMemo,
 * GetUserDataListByItemString and GetWordShap each run FileOpen, then their lookups, then
 * FileClose, so every query in a batch reads the same unzipped parts. GetUserValue takes a range
 * code such as "PATX003|param" and a property code, and dispatches on the first four letters of
 * the range to the paragraph, section, header/footer, drawing, style, table, TOC and file helpers.
 * Those helpers find XML nodes with XPath and read attributes, falling back through styles.xml
 * where a value can be inherited. Many lookups that find nothing return marker strings such as
 * "NONENormalFontValue", "NoDrwing" or "NTBL", and zipFilePath, paragraphs, docDrawings, errInfo
 * and regState carry the state shared between the steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.IO.Compression;
using Common;

namespace ValriNo
{
    
    
    
    /// <summary>
    /// Holds the working-folder path and the cached data of one opened package at a time. Callers
    /// keep the order FileOpen, then queries, then FileClose, because every lookup builds its part
    /// paths from zipFilePath.
    /// </summary>
    public class ReadDocx
    {
        /// <summary>
        /// The WordprocessingML namespace, bound to the prefix "w" in almost every XPath below. The
        /// XML helpers take prefix/namespace pairs after the XPath, and "0" fills the pairs a query
        /// does not need.
        /// </summary>
        private const string xmlNsDef = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// The DrawingML main namespace, bound to the prefix "a" when a query walks into a:graphic,
        /// a:blip, a:ln and similar drawing elements.
        /// </summary>
        private const string xmlNsA = "http://schemas.openxmlformats.org/drawingml/2006/main";

        /// <summary>
        /// 打开一个文件，解压到工作文件夹
        /// </summary>
        private bool FileOpen(string docFileName)
        {
            //状态
            this.regState = new CheckFile().getWinFileString();

            // Starts from the folder that holds the .docx, so the unzipped copy is created beside
            // the source file.
            zipFilePath = Path.GetDirectoryName(docFileName);
            // Builds a unique working folder name: backslashes become slashes, then "DOCX", the
            // current minutes and seconds ("mmss") and 15 characters from StringOper.InitRandNum,
            // ending in "/". For a file in C:\in opened at minute 07, second 09, this gives
            // C:/in/DOCX0709 followed by the random part and "/". The trailing slash is needed
            // because every part path is built by plain concatenation, such as zipFilePath +
            // "word/document.xml".
            zipFilePath = zipFilePath.Replace("\\", "/")+"/DOCX"+ DateTime.Now.ToString("mmss")+StringOper.InitRandNum(15)+"/";

            FileSystemOperation fileOpe=new FileSystemOperation();
            // Extracts the package parts into the working folder. All later reads go to these
            // extracted files, not to the .docx itself.
            fileOpe.UnZipFile(docFileName,zipFilePath);

            //打开document.xml，是否成功
            string xmlFileName = this.zipFilePath + @"word/document.xml";
            // A package without word/document.xml is rejected. errInfo gets the error text that
            // GetUserDataList hands back for every item, and the folder is removed before
            // returning false.
            if (!File.Exists(xmlFileName))
            {
                this.errInfo = "document.xml错误";
                FileClose();
                return false;
            }
            // The path is relative to the document root, so only paragraphs that are direct
            // children of w:body are read. Paragraphs inside tables, text boxes or content
            // controls are not in this list.
            string xPath = "w:document/w:body/w:p";

            //取所有段落
            paragraphs = GetParagraphs(xmlFileName, xPath, "body");
            // GetParagraphs returns null only when the node list itself could not be produced, and
            // in that case it has already set errInfo.
            if (paragraphs == null)
            {
                FileClose();
                return false;
            }
            
           

            // On success, paragraphs holds the body paragraphs, and the PATX, PAGE and SHAP
            // lookups index into it.
            return true;
        }

        /// <summary>
        /// Deletes the whole working folder. Each public entry point calls it after its last
        /// lookup, because no part path resolves once it has run.
        /// </summary>
        private void FileClose()
        {
            FileSystemOperation.DeleteFile(zipFilePath);
        }
        //按关系目标取解压文件夹内的部件文件，文件夹外的目标返回空串
        private string GetPartFile(string relsFileName, string target)
        {
            // Resolves the relationship target against the location of the .rels file, giving a
            // path to an extracted part.
            string targetFile = FileSystemOperation.GetTargetFile(relsFileName, target);
            try
            {
                // GetFullPath keeps the folder's trailing separator. Because of that, a sibling
                // folder whose name merely starts with the same text, such as DOCX0709abc2 beside
                // DOCX0709abc, does not pass the prefix test.
                string basePath = Path.GetFullPath(zipFilePath);
                string fullPath = Path.GetFullPath(targetFile);
                // A target is returned only when it resolves inside the working folder. One that
                // resolves elsewhere, for example through "../", falls through to the empty
                // string.
                if (fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)) return targetFile;
            }
            catch (Exception)
            {
            }
            // The empty result also covers any exception raised while resolving the path. Callers
            // then pass "" on to GetFileSize, GetPicSizeStr or the XML readers.
            return "";
        }
        //****************************读取所有节
        private SectPr[] GetSectPr()
        {
            //主文档地址
            string xmlFileName = this.zipFilePath + @"word/document.xml";
            
            // Matches every w:sectPr in document order: those inside paragraph properties, which
            // end a section, and the final one directly under w:body.
            string xPath = "//w:sectPr";
            
            //整个节信息
            XmlNodeList xNodes = XMLHelper.GetXmlNodeListByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
            // When the node list could not be read, null is returned as is.
            if (xNodes == null) return null;
            //取每节的文本信息
            List<string> sectTxtList = GetSectTxtList(xmlFileName);
            // GetSectTxtList can yield fewer texts than there are sectPr nodes. Padding with the
            // fixed "this section has no text" message keeps sectTxtList[i] valid for every i
            // below xNodes.Count. With 3 sectPr nodes and 2 texts, section 3 gets the message.
            for (int i = sectTxtList.Count; i < xNodes.Count;i++ )
            {
                sectTxtList.Add("本节没有文字！");
            }

            

            //首先将全部节的全部属性值取出

            //页眉
            XmlNode xmlNode = null;
            //连续分节
            XmlNode typeNode = null;
            //sect节属性中有否页眉
            bool bNoHeader = false;
            bool bNoFooter = false;


            // One SectPr per w:sectPr node, indexed the same way as xNodes.
            SectPr[] secPr=new SectPr[xNodes.Count];


            for (int i = 0; i < xNodes.Count; i++)
            {
                //每节属性值
                secPr[i] = new SectPr();

                // The raw node is kept so that TXML queries can later return XML from it.
                secPr[i].SectNode = xNodes[i];  //当前节的节点

                // Zero-based section number. GetPGSecValue compares it with Paragraph.sectNO,
                // which GetParagraphs also counts from 0.
                secPr[i].sectNO = i;
                secPr[i].sectText = sectTxtList[i];
                // A section of type "continuous" is treated as carrying its own header and footer
                // definitions, so the "no reference at all" test below is skipped for it.
                xPath = "w:type[@w:val='continuous']";
                typeNode = XMLHelper.GetSonNodeByXpath(xNodes[i], xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");

                //页眉
                if (typeNode == null)
                {
                    xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], "w:headerReference", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // For a non-continuous section, bNoHeader becomes true when the section has no
                    // w:headerReference of any type.
                    bNoHeader = xmlNode == null;
                }
                else
                {
                    bNoHeader = false;
                }
                
                if (bNoHeader && i > 0)
                {
                    // A later section with no header reference shares the previous section's
                    // HFReference object itself, not a copy, so both entries see the same three
                    // ids.
                    secPr[i].Header = secPr[i - 1].Header;
                }
                else
                {
                    // Otherwise a new reference set is built, and each of the three header types
                    // is filled separately.
                    secPr[i].Header = new HFReference();
                    //找cover页面
                    xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], @"w:headerReference[@w:type='default']", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // Inheritance works per type. When this section lacks a default header
                    // reference, section i-1's default id is used; section 0 instead reads the
                    // attribute from the null node. Example: if section 2 defines only a
                    // first-page header, RFirst is its own while RDefault and REven come from
                    // section 1.
                    if (xmlNode == null && i > 0) { secPr[i].Header.RDefault = secPr[i - 1].Header.RDefault; }
                    else { secPr[i].Header.RDefault = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "r:id"); }
                    //找首页
                    xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], @"w:headerReference[@w:type='first']", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // Same per-type rule for the first-page header id.
                    if (xmlNode == null && i > 0) { secPr[i].Header.RFirst = secPr[i - 1].Header.RFirst; }
                    else { secPr[i].Header.RFirst = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "r:id"); }

                    xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], @"w:headerReference[@w:type='even']", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // Same per-type rule for the even-page header id.
                    if (xmlNode == null && i > 0) { secPr[i].Header.REven = secPr[i - 1].Header.REven; }
                    else { secPr[i].Header.REven = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "r:id"); }


                }
                //页脚
                if (typeNode == null)
                {
                    // Footers follow exactly the same rules as headers, using w:footerReference.
                    xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], "w:footerReference", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    bNoFooter = xmlNode == null;
                }
                else
                {
                    bNoFooter = false;
                }
                
                if (bNoFooter && i > 0)
                {
                    // As with headers, the previous section's footer reference object is shared,
                    // not copied.
                    secPr[i].Footer = secPr[i - 1].Footer;
                }
                else
                {
                    secPr[i].Footer = new HFReference();
                    xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], @"w:footerReference[@w:type='default']", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // Per-type fallback to section i-1 for the default footer id, and likewise for
                    // the first-page and even-page ids below.
                    if (xmlNode == null && i > 0) { secPr[i].Footer.RDefault = secPr[i - 1].Footer.RDefault; }
                    else { secPr[i].Footer.RDefault = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "r:id"); }

                    xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], @"w:footerReference[@w:type='first']", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (xmlNode == null && i > 0) { secPr[i].Footer.RFirst = secPr[i - 1].Footer.RFirst; }
                    else { secPr[i].Footer.RFirst = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "r:id"); }

                    xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], @"w:footerReference[@w:type='even']", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (xmlNode == null && i > 0) { secPr[i].Footer.REven = secPr[i - 1].Footer.REven; }
                    else { secPr[i].Footer.REven = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "r:id"); }

                }

                //纸张大小
                xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], @"w:pgSz", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                // Page size attributes are kept as raw strings. WordprocessingML stores w:w and
                // w:h in twentieths of a point.
                secPr[i].pgSzCode = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:code");
                secPr[i].pgSzW = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:w");
                secPr[i].pgSzH = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:h");
                secPr[i].pgSzOrient = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:orient");

                // A missing orientation defaults to "portrait". That value stands only while a
                // w:code is present; without a code, the orientation is recomputed below.
                if(XMLHelper.ResultIsNULL(secPr[i].pgSzOrient))
                {
                    secPr[i].pgSzOrient="portrait";
                }
                // When w:code is missing, a code is inferred from width and height. Each test
                // accepts the pair in either order, so portrait and landscape give the same code.
                // The first matching window wins, and sizes outside every window leave pgSzCode as
                // it was read.
                if (XMLHelper.ResultIsNULL(secPr[i].pgSzCode))  //不存在则创建Code
                {
                    int wNo = StringOper.ObjectToInt(secPr[i].pgSzW);
                    int hNo = StringOper.ObjectToInt(secPr[i].pgSzH);
                    // Example: w=11906 and h=16838 fall in the first window (11845–11910 by
                    // 16775–16845), so the code becomes "9". Swapped, as w=16838 and h=11906, the
                    // result is still "9".
                    if ((wNo >= 11845 && wNo <= 11910 && hNo >= 16775 && hNo <= 16845) ||
                        (hNo >= 11845 && hNo <= 11910 && wNo >= 16775 && wNo <= 16845))
                    {
                        secPr[i].pgSzCode = "9";
                    }
                    else if ((wNo >= 10255 && wNo <= 10325 && hNo >= 14510 && hNo <= 14580) ||
                        (hNo >= 10255 && hNo <= 10325&& wNo >= 14510 && wNo <= 14580))
                    {
                        secPr[i].pgSzCode = "13";
                    }
                    else if ((wNo >= 14510 && wNo <= 14580 && hNo >= 20510 && hNo <= 20645) ||
                        (hNo >= 14510 && hNo <= 14580 && wNo >= 20510 && wNo <= 20645))
                    {
                        secPr[i].pgSzCode = "12";
                    }
                    else if ((wNo >= 10372 && wNo <= 10435 && hNo >= 14680 && hNo <= 14745) ||
                        (hNo >= 10372 && hNo <= 10435 && wNo >= 14680 && wNo <= 14745))
                    {
                        secPr[i].pgSzCode = "16";
                    }
                    else if ((wNo >= 11847 && wNo <= 11907 && hNo >= 16105 && hNo <= 16160) ||
                        (hNo >= 11847 && hNo <= 11907 && wNo >= 16105 && wNo <= 16160))
                    {
                        secPr[i].pgSzCode = "17";
                    }
                    //判断是横向还是纵向
                    if (hNo > wNo)
                    {
                        // Orientation follows the shape: height greater than width gives portrait.
                        // Anything else, including a square page, gives landscape.
                        secPr[i].pgSzOrient = "portrait";
                    }
                    else
                    {
                        secPr[i].pgSzOrient = "landscape";
                    }
                }

                //邻边距
                xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], @"w:pgMar", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                // Margins are copied as strings from w:pgMar. An absent attribute stays as
                // whatever the helper returns for it.
                secPr[i].pgMarT = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:top");
                secPr[i].pgMarR = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:right");
                secPr[i].pgMarB = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:bottom");
                secPr[i].pgMarL = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:left");
                secPr[i].pgMarHead = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:header");
                secPr[i].pgMarFoot = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:footer");
                secPr[i].pgMarGutter = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:gutter");

                //pgNumType
                xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], @"w:pgNumType", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                // pgNumType keeps the element's outer XML for NXML queries, while start and fmt
                // are also stored on their own for NOSN and NONS.
                secPr[i].pgNumType = XMLHelper.GetXmlStringOutByNode(xmlNode);
                secPr[i].pgNumStart = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:start");
                secPr[i].pgNumFmt = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:fmt");

                //页面分栏
                xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], "w:cols", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                secPr[i].colsNum = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:num");
                secPr[i].colsSpace = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:space");
                secPr[i].colsSep = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:sep");
                //页面是有有标题页
                xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], "w:titlePg", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                // Only the presence of w:titlePg is tested, giving the strings "true" or "false".
                if (xmlNode != null) secPr[i].titlePg = "true";
                else secPr[i].titlePg = "false";

                //版面垂直对齐方式
                xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], "w:docGrid", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                secPr[i].docGridType = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:type");
                secPr[i].docGridLinePitch = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:linePitch");

                //页面边框
                xmlNode = XMLHelper.GetSonNodeByXpath(xNodes[i], "w:pgBorders", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                // Each side is stored as the XML of its border element. A section without
                // w:pgBorders gets "none" on all four sides.
                if (xmlNode != null)
                {
                    secPr[i].pgBordersLeft = XMLHelper.GetXmlStringOutByNode(XMLHelper.GetSonNodeByXpath(xmlNode, "w:left", "w", xmlNsDef, "0", "0", "0", "0", "0", "0"));
                    secPr[i].pgBordersRight = XMLHelper.GetXmlStringOutByNode(XMLHelper.GetSonNodeByXpath(xmlNode, "w:right", "w", xmlNsDef, "0", "0", "0", "0", "0", "0"));
                    secPr[i].pgBordersTop = XMLHelper.GetXmlStringOutByNode(XMLHelper.GetSonNodeByXpath(xmlNode, "w:top", "w", xmlNsDef, "0", "0", "0", "0", "0", "0"));
                    secPr[i].pgBordersBottom = XMLHelper.GetXmlStringOutByNode(XMLHelper.GetSonNodeByXpath(xmlNode, "w:bottom", "w", xmlNsDef, "0", "0", "0", "0", "0", "0"));
                }
                else
                {
                    //页面边框
                    secPr[i].pgBordersLeft = "none";
                    secPr[i].pgBordersRight = "none";
                    secPr[i].pgBordersTop = "none";
                    secPr[i].pgBordersBottom = "none";
                }

            }

            // A document without any w:sectPr still yields one section, numbered 0. It has no
            // node, empty header and footer references, and as its text the first entry of
            // sectTxtList, which then holds the whole document's text; all other fields stay null.
            if (xNodes.Count == 0)
            {
                secPr = new SectPr[] { new SectPr() };
                secPr[0].SectNode = null;
                secPr[0].sectNO = 0;
                secPr[0].sectText = sectTxtList[0];
                secPr[0].Header = new HFReference();
                secPr[0].Footer = new HFReference();
            }

            return secPr;
        }
        //按文本查找第一个节号
        private int GetSecNoByText(string docText, SectPr[] secPr)
        {
            // Case-insensitive substring search over each section's text. The first section that
            // contains docText wins, and 0 is returned when none does, so a miss cannot be told
            // apart from a match in the first section.
            for (int i = 0; i < secPr.Length; i++)
            {
                if (secPr[i].sectText.ToUpper().IndexOf(docText.ToUpper()) >= 0) return i;
            }
            return 0;
        }
        //****************************循环读取所有节文本
        private List<string> GetSectTxtList(string xmlFileName)
        {
            List<string> secTxtList = new List<string>();
            // The union returns every w:p anywhere in the document, table cells and text boxes
            // included, plus the body-level w:sectPr, all in document order. That order is what
            // lets the loop split the text at section ends.
            string xPath = "//w:p|//w:body/w:sectPr";
            XmlNodeList wpNodeList = XMLHelper.GetXmlNodeListByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
            StringBuilder sb = new StringBuilder();
            string nodeText;
            bool bSectNode = false;
            foreach (XmlNode xNode in wpNodeList)
            {
                // The final body-level w:sectPr closes the last section.
                if (xNode.LocalName == "sectPr")
                { bSectNode = true; }
                else
                {
                    //如果自定义区域下级有sectPr也是一节结束
                    nodeText = XMLHelper.GetXmlStringByNode(xNode);
                    // A paragraph whose serialized XML contains "w:sectPr" ends a section. This
                    // covers a section break in its own properties and one nested in a custom
                    // region below it.
                    if (nodeText.IndexOf("w:sectPr") >= 0) { bSectNode = true; }
                    else bSectNode = false;
                }

                // Text is appended before the boundary test, so the text of the paragraph that
                // closes a section counts toward that section.
                sb.Append(XMLHelper.ReadNodeText(xNode, ""));

                // At a boundary, the collected text is stored and a new buffer is started for the
                // next section.
                if (bSectNode)
                {
                    secTxtList.Add(sb.ToString());
                    sb = new StringBuilder();
                }

            }
            // The remainder after the last boundary is always appended; after the body w:sectPr it
            // is normally an empty string. Example: a section break in paragraph 3 of 6 gives
            // ["p1p2p3", "p4p5p6", ""], three entries for two sectPr nodes, and GetSectPr reads
            // only the first two.
            secTxtList.Add(sb.ToString());
            return secTxtList;
        }
        //38，首先分割，然后循环截取文字
        private List<string> GetSectTxtList0(string xmlFile)
        {
            // Splits the raw XML at each "<w:sectPr" and collects the w:t text of each piece. This
            // is plain string work, not XML parsing.
            List<string> xmlList = GetSectListFromFile(xmlFile);
            List<string> sectList = new List<string>();
            foreach (string xml in xmlList)
            {
                string txt = GetSectTxtByString(xml);
                sectList.Add(txt);
            }
            return sectList;
        }
        //从文件中读取节段落串列表
        private List<string> GetSectListFromFile(string xmlFile)
        {
            // The whole file is read as one UTF-8 string.
            string fileString = FileSystemOperation.ReadMultiFileToStr(xmlFile, "UTF-8", "");
            string tmpSpli = "<w:sectPr";
            string tmpStr;
            List<string> sectList = new List<string>();
            tmpStr = fileString;
            // Each pass takes the text before the next "<w:sectPr" and continues after it. The
            // loop stops when no marker is left, so text after the last marker is not added.
            while (tmpStr != null)
            {
                if (tmpStr.IndexOf(tmpSpli) < 0) break;
                string str = StringOper.GetLeftStr(tmpStr, tmpSpli);
                sectList.Add(str);
                tmpStr = StringOper.GetRightStr(tmpStr, tmpSpli);
            }
            return sectList;
        }
        //获取带有文字的段落串
        private string GetSectTxtByString(string secXml)
        {
            StringBuilder text = new StringBuilder();
            // Only elements written exactly as "<w:t>" are matched. A w:t that carries attributes,
            // such as xml:space, does not start a match.
            string spli1 = "<w:t>";
            string spli2 = @"</w:t>";
            string str;
            string txtStr;
            txtStr = secXml;
            //直接提取word:t属性所在段落
            while (txtStr != null)
            {
                // The loop ends when no "<w:t>" remains. Each pass appends the text between the
                // tags and continues after the closing tag.
                if (txtStr.IndexOf(spli1) < 0) break;
                str = StringOper.GetMidStr(txtStr, spli1, spli2);

                text.Append(str);

                txtStr = StringOper.GetRightStr(txtStr, spli2);
            }
            return text.ToString();
        }


        //****************************循环读取所有段落
        private Paragraph[] GetParagraphs(string tmpFile, string xPath, string fType="0")
        {
            //段落数
            XmlNodeList wpNodeList = XMLHelper.GetXmlNodeListByXpath(tmpFile, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");

            // Sets errInfo and returns null so that FileOpen can abort.
            if (wpNodeList == null)
            {
                this.errInfo = "document.xml错误";
                return null;
            }
            //段落数
            XmlNode sectPrNode =null;

            //段落串返回值
            Paragraph[] tmpParagraphs=new Paragraph[wpNodeList.Count];

            //图片序号计数
            int picCount = 1;

            // paraNum counts the paragraphs kept. The array is sized for all nodes, so when TOC
            // paragraphs are skipped its tail stays null, and Take(paraNum) at the end drops that
            // tail.
            int paraNum = 0;//实际段落数

            //节号
            int secNo = 0;
            
            // picCount starts at 1 so that picNo 0 can mean "no drawing". secNo starts at 0,
            // matching SectPr.sectNO.
            for (int i = 0; i < wpNodeList.Count; i++)
            {
                
                
                // The anchor of a direct w:hyperlink child and the first field instruction text
                // found are read in order to recognise TOC lines.
                string anchor=XMLHelper.GetSonStringByXpath(wpNodeList[i], "w:hyperlink/@w:anchor", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                string instrText = XMLHelper.GetSonStringByXpath(wpNodeList[i], @"//w:r/w:instrText", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                //去除目录段落
                if (anchor.Length > 5 && anchor.Substring(0, 4) == "_Toc" && fType=="body")
                {
                    //分析
                }
                else if(instrText.Length>10 && instrText.Substring(0,9)=="HYPERLINK" && instrText.IndexOf("_Toc") > 0 && fType == "body")
                {
                    //分析
                }
                else
                {
                
                    // In body mode, TOC lines fall into the two empty branches above, so they get
                    // no slot and no picture number. Examples of TOC markers are an anchor such as
                    // "_Toc12345" (longer than 5 and starting "_Toc"), or an instruction that
                    // starts with "HYPERLINK" and contains "_Toc". Header and footer calls pass
                    // "0", so nothing is skipped for them.
                    tmpParagraphs[paraNum] = new Paragraph();
                    tmpParagraphs[paraNum].paraNode = wpNodeList[i];
                    // Plain text of the paragraph, with no separator between runs.
                    tmpParagraphs[paraNum].paraText = XMLHelper.ReadNodeText(wpNodeList[i], "");
                    tmpParagraphs[paraNum].picNo = 0;
                    //如果是第一层的段落、判断是否包含图片
                    if (fType == "body")
                    {
                        // In body mode, a paragraph with a w:drawing directly in one of its runs
                        // gets the next picture number 1, 2, 3 and so on. A paragraph with several
                        // drawings still gets only one number.
                        XmlNode prgNode = XMLHelper.GetSonNodeByXpath(wpNodeList[i], "w:r/w:drawing", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        // GetDrawings later pairs drawing i with the paragraph whose picNo is i+1
                        // to fill drawParaNo.
                        if (prgNode != null) tmpParagraphs[paraNum].picNo = picCount++;
                    }

                    // The current section number is stored before secNo can advance, so a
                    // paragraph that ends a section still belongs to that section.
                    tmpParagraphs[paraNum].sectNO = secNo;

                    paraNum++;

                }

                //如果是节属性下级
                sectPrNode = XMLHelper.GetSonNodeByXpath(wpNodeList[i],"//w:sectPr","w",xmlNsDef,"0","0","0","0","0","0");
                // When the sectPr lookup from this node returns a node, the paragraphs that follow
                // get the next section number.
                if(sectPrNode!=null)
                {
                    secNo++;
                }
            }

            // An empty list still yields one paragraph with empty text and no node, so callers can
            // index [0] and rank 1 exists.
            if (wpNodeList.Count == 0) { tmpParagraphs = new Paragraph[] { new Paragraph() }; tmpParagraphs[0].paraNode = null; tmpParagraphs[0].paraText = ""; paraNum = 1; }


            //20150426 软件相关报表说明
            string strEnd = @"Evaluation Only. Created with Aspose.Words. Copyright";
            // The fixed notice sentence in strEnd and each paragraph's text are compared with
            // spaces removed, so differences in spacing do not matter.
            strEnd = StringOper.DelSpace(strEnd);
            int noEnd = -1;
            for (int i = 0; i < tmpParagraphs.Length; i++)
            {
                // The first null slot marks the end of the kept paragraphs, so the scan stops
                // there.
                if (tmpParagraphs[i] == null) break;
                if (StringOper.DelSpace(tmpParagraphs[i].paraText).IndexOf(strEnd) >= 0)
                {
                    noEnd = i;
                    break;
                }
            }
            // The matching paragraph is removed by shifting each later slot one place left. When
            // the match sits at the array's last index, no shift is done.
            if (noEnd >= 0 && noEnd < tmpParagraphs.Length-1)
            {
                for (int i = noEnd; i < tmpParagraphs.Length - 1; i++)
                {
                    tmpParagraphs[i] = tmpParagraphs[i+1];
                }
            }
            // paraNum drops by one whenever a notice paragraph was found. Example: 6 kept
            // paragraphs in an array of 8 with the notice at index 2: slots 3 to 7 move to 2 to 6,
            // and 5 paragraphs remain.
            if (noEnd >= 0) paraNum--;

            // Returns exactly paraNum entries, without the unused null tail.
            return tmpParagraphs.Take(paraNum).ToArray();
        }
        //根据段落内容获取段落号
        private int GetParaNoByText(string docText, Paragraph[] pgphs)
        {
            // Returns the zero-based index of the first paragraph whose text contains docText,
            // ignoring case, or 0 on a miss. Callers add 1 to get a rank.
            for (int i = 0; i < pgphs.Length; i++)
            {
                if (pgphs[i].paraText.ToUpper().IndexOf(docText.ToUpper()) >= 0) return i;
            }
            return 0;
        }

        //****************************获取目录
        private Paragraph[] Getcatalogues()
        {
            //主文档地址
            string xmlFileName = this.zipFilePath + @"word/document.xml";
            // Selects TOC lines anywhere in the document: paragraphs with a hyperlink whose anchor
            // starts "_Toc", or with a HYPERLINK field instruction in one run and "_Toc" in an
            // instruction of a run. These are the same kinds of paragraph that GetParagraphs
            // leaves out of the body list.
            string xPath = "//w:p[w:hyperlink[starts-with(@w:anchor,'_Toc')]]|//w:p[w:r[w:instrText[starts-with(text(),'HYPERLINK')]] and w:r[w:instrText[contains(text(),'_Toc')]]]";
            XmlNodeList xmlNodes = XMLHelper.GetXmlNodeListByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
            // null when the query fails; an empty array when there are no TOC lines.
            if (xmlNodes == null) return null;
            Paragraph[] catas = new Paragraph[xmlNodes.Count];
            for (int i = 0; i < xmlNodes.Count; i++)
            {
                catas[i] = new Paragraph();
                catas[i].paraNode = xmlNodes[i];
                // Only the node and the text are filled; picNo and sectNO keep their default 0.
                catas[i].paraText = XMLHelper.ReadNodeText(xmlNodes[i], "");
 
            }
            return catas;
        }
        //根据目录名得到目录号，但可能目录不对号
        private int GetCataNoByText(string docText, Paragraph[] catas)
        {
            // The same search as GetParaNoByText, run over TOC entries; 0 on a miss.
            for (int i = 0; i < catas.Length; i++)
            {
                if (catas[i].paraText.ToUpper().IndexOf(docText.ToUpper()) >= 0) return i;
            }
            return 0;
        }
        //按段落节点取得段落号
        private int GetParaNoByPNode(System.Xml.XmlNode pNode, Paragraph[] pgphs)
        {
            for (int i = 0; i < pgphs.Length; i++)
            {
                // Matches by XmlNode reference identity, so pNode must come from the same loaded
                // document as the paragraphs array. 0 is returned on a miss.
                if (pNode == pgphs[i].paraNode) return  i;
            }
            return 0;
        }

        //****************************循环读取所有图表
        private Drawing[] GetDrawings(string xmlFile)
        {
            // Collects both DrawingML drawings and VML pictures placed directly in a run, in
            // document order.
            string xPath = "//w:drawing|//w:r/w:pict";
            string wpNs = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
            string wpsNs = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape";
            string picNs = "http://schemas.openxmlformats.org/drawingml/2006/picture";


            //图片数
            XmlNodeList wpNodeList = XMLHelper.GetXmlNodeListByXpath(xmlFile, xPath, "w", xmlNsDef, "wp", wpNs, "0", "0", "0", "0");
            if (wpNodeList == null) return null;

            //段落串返回值
            Drawing[] tmpDrawings = new Drawing[wpNodeList.Count];

            for (int i = 0; i < wpNodeList.Count; i++)
            {
                tmpDrawings[i] = new Drawing();
                tmpDrawings[i].drawNode = wpNodeList[i];
                // drawParaNo stays 0 when no paragraph matches.
                tmpDrawings[i].drawParaNo = 0;

                //求当前图段落号
                for (int j=0;j<paragraphs.Length;j++)
                {
                    // Requires paragraphs to have been loaded by FileOpen; a null slot stops the
                    // scan.
                    if(paragraphs[j]==null)
                    {
                        break;
                    }
                    if (i + 1 == paragraphs[j].picNo)
                    {
                        // Drawing i is paired with the paragraph whose picNo is i+1, and the
                        // stored number is the 1-based paragraph index. Example: the third drawing
                        // (i=2) matches the paragraph with picNo 3; if that is paragraphs[7],
                        // drawParaNo is 8.
                        tmpDrawings[i].drawParaNo = j + 1;
                        break;
                    }
                }


                // A floating drawing has wp:anchor and an inline one has wp:inline. For a VML
                // w:pict neither child exists, so anchorNode ends up null with the type "inline".
                XmlNode anchorNode = XMLHelper.GetChildNodeByName(wpNodeList[i], "anchor");
                tmpDrawings[i].drawAnchorType = "anchor";
                if (anchorNode == null)
                {
                    //可能为inline
                    anchorNode = XMLHelper.GetChildNodeByName(wpNodeList[i], "inline");
                    tmpDrawings[i].drawAnchorType = "inline";
                }


                
                XmlNode docPrNode = XMLHelper.GetChildNodeByName(anchorNode,"docPr");
                // docPr carries the drawing's id and name; the id is parsed to an int for
                // GetDrawingById.
                tmpDrawings[i].drawId = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(docPrNode, "id"));
                tmpDrawings[i].drawName = XMLHelper.GetTextAttrByNameAndNode(docPrNode, "name");
                // A name that starts with the Chinese text-box label or with "Text Box" marks a
                // text box. Its name becomes that label followed by the text inside
                // wps:txbx/w:txbxContent, so SHAPB can search the box's content.
                if (tmpDrawings[i].drawName.IndexOf("文本框") == 0 || tmpDrawings[i].drawName.IndexOf("Text Box")==0)
                {
                    xPath = "a:graphic/a:graphicData/wps:wsp/wps:txbx/w:txbxContent";

                    XmlNode txbxNode = XMLHelper.GetSonNodeByXpath(anchorNode, xPath, "w",xmlNsDef, "a", xmlNsA, "wps", wpsNs, "0", "0");
                    string boxText = XMLHelper.ReadNodeText(txbxNode, "");
                    tmpDrawings[i].drawName = "文本框" + boxText;
                }


                // The docPr description is the value that SHAPA searches.
                tmpDrawings[i].drawPicName = XMLHelper.GetTextAttrByNameAndNode(docPrNode, "descr");

                // VML branch: the name becomes "TextBox" plus the text of a v:textbox, or plus the
                // v:textpath string attribute when there is no text box.
                if (wpNodeList[i].LocalName == "pict")
                {
                    xPath = "v:shape/v:textbox/w:txbxContent";
                    string vNs = @"urn:schemas-microsoft-com:vml";
                    XmlNode boxNode = XMLHelper.GetSonNodeByXpath(wpNodeList[i], xPath, "w", xmlNsDef, "v", vNs, "0", "0", "0", "0");
                    if (boxNode == null) {
                        xPath = "v:shape/v:textpath/@string";
                        tmpDrawings[i].drawName = "TextBox"+ XMLHelper.GetSonStringByXpath(wpNodeList[i], xPath, "w", xmlNsDef, "v", vNs, "0", "0", "0", "0");
                    }
                    else {
                        tmpDrawings[i].drawName = "TextBox" + XMLHelper.ReadNodeText(boxNode, "");
                    }
                    xPath = "v:shape/v:imagedata/@r:id";
                    string rNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                    // The image relationship id comes from v:imagedata, with r bound to the
                    // officeDocument relationships namespace.
                    string picId = XMLHelper.GetSonStringByXpath(wpNodeList[i], xPath, "v", vNs, "r", rNs, "0", "0", "0", "0");
                    
                    string relsFileName=FileSystemOperation.GetRelsFile(xmlFile);
                    xPath = "r:Relationships/r:Relationship[@Id='"+ picId + "']/@Target";
                    string impRsNs = @"http://schemas.openxmlformats.org/package/2006/relationships";
                    string pictFile = XMLHelper.GetXmlNodeTextByXPath(relsFileName, xPath, "r", impRsNs, "0", "0", "0", "0", "0", "0");
                    // The id is looked up in the .rels file that belongs to xmlFile, and
                    // GetPartFile turns the Target into a path inside the working folder. For VML
                    // pictures, drawId is then overwritten with the size GetFileSize returns for
                    // that file, so SHAPC and GetDrawingById match against that number.
                    relsFileName = GetPartFile(relsFileName, pictFile);
                    //图片文件大小
                    tmpDrawings[i].drawId = StringOper.ObjectToInt(new FileSystemOperation().GetFileSize(relsFileName));

                    // The VML wrap type is the type attribute of w10:wrap.
                    xPath = "v:shape/w10:wrap/@type";
                    string wNs = "urn:schemas-microsoft-com:office:word";
                    tmpDrawings[i].drawWrapType = XMLHelper.GetSonStringByXpath(wpNodeList[i], xPath, "v", vNs, "w10", wNs, "0", "0", "0", "0");

                }

                //如果图片描述为空，则取图片文件名
                if (XMLHelper.ResultIsNULL(tmpDrawings[i].drawPicName))
                {
                    // When the description is empty, the picture's own cNvPr name under
                    // pic:nvPicPr is used instead.
                    xPath = "a:graphic/a:graphicData/pic:pic/pic:nvPicPr/pic:cNvPr";
                    XmlNode docPrNodeA = XMLHelper.GetSonNodeByXpath(anchorNode, xPath, "a", xmlNsA,"pic", picNs, "0", "0", "0", "0");
                    tmpDrawings[i].drawPicName = XMLHelper.GetTextAttrByNameAndNode(docPrNodeA, "name");

                }
                
                // The first child whose name fits "wrap*" (wrapSquare, wrapTight, wrapNone and so
                // on) gives "<element>-<wrapText>", for example "wrapSquare-bothSides". When such
                // a child is found, it replaces any VML wrap type set above.
                docPrNode = XMLHelper.GetChildNodeByName(anchorNode,"wrap*");
                if (docPrNode != null) tmpDrawings[i].drawWrapType = docPrNode.LocalName + "-" + XMLHelper.GetTextAttrByNameAndNode(docPrNode, "wrapText");

            }

            // No matching nodes gives null rather than an empty array, which GetUserValue reports
            // as "NoDrwingS".
            if (wpNodeList.Count == 0) { tmpDrawings=null; }

            return tmpDrawings;
        }
        //根据描述性说明返回图对象
        private Drawing GetDrawingByPicName(string picName, Drawing[] drawings)
        {
            // Case-insensitive substring match on the description. The first drawing in document
            // order wins; null comes back on no match or when there are no drawings.
            if (drawings == null) return null;
            foreach(Drawing drawing in drawings)
            {
                if (drawing.drawPicName.ToUpper().IndexOf(picName.ToUpper()) >= 0)
                    return drawing;
            }
            return null;
        }

        //根据图形名称
        private Drawing GetDrawingByDrName(string picName, Drawing[] drawings)
        {
            // The same search, on drawName, which for text boxes includes their text.
            if (drawings == null) return null;
            foreach (Drawing drawing in drawings)
            {
                if (drawing.drawName.ToUpper().IndexOf(picName.ToUpper()) >= 0)
                    return drawing;
            }
            return null;
        }
        //根据图形标识符
        private Drawing GetDrawingById(int drawId, Drawing[] drawings)
        {
            if (drawings == null) return null;
            foreach (Drawing drawing in drawings)
            {
                // Exact match on drawId. That is the docPr id for DrawingML drawings and the image
                // file size for VML pictures.
                if (drawing.drawId==drawId)
                    return drawing;
            }
            return null;
        }

        //****************************根据描述性说明返回值
        // 根据范围、属性名取值
        private string GetUserValue(string parYuanRange, string propertyname0)
        {
            // Returned when the range head is shorter than four characters or names no known range
            // type.
            string ret = "NONEMyValue";

            //范围类型
            string rangeType0 = parYuanRange.Trim();
            //第一次简化
            string rangeType4 = StringOper.GetLeftStr(rangeType0.Trim(), "|");
            //取第三位四位/当大于900时表示候选词汇字数
            string parRange = StringOper.GetRightStrDel(rangeType0.Trim(), "|");
            // The range is split at "|". The head before it selects what to read; the part after
            // it is the parameter, which may be an XPath, search words or a character position.
            // parNo is that parameter as a number. Example: "PATX003|12" gives head "PATX003",
            // parRange "12" and parNo 12.
            int parNo = StringOper.ObjectToInt(parRange);

            //20150531,长于20且从头至尾全是双引号时，不让去空
            if (parRange.Length > 2 && StringOper.GetLeftStr(parRange, 1) == "\"" && StringOper.GetRightStr(parRange, 1) == "\"")
            {
                // A parameter wrapped in double quotes loses its quotes only when the inside is a
                // number, so a quoted 12 becomes 12 while quoted text keeps its quotes. parNo was
                // computed before this step.
                string numRange = parRange.Substring(1, parRange.Length - 2);
                //201601220只允许数字部分去空白
                if (DataValidate.IsNumber(numRange)) parRange = numRange;
            }

            // Property codes are compared trimmed and in upper case, so "ftfs" matches "FTFS".
            string propertyname = propertyname0.Trim().ToUpper();
            // A head shorter than four letters cannot name a range type.
            if (rangeType4.Length < 4) return ret;

            //范围类别
            string rangeType = rangeType4.Substring(0, 4).ToUpper();
            //针对同一类操作的范围，第三位是级次，第四位是区分，如PAGE时的第三位是节次，ROW时是第几行,级次缺省为1
            int rangeRank = 1; if (rangeType4.Length >= 7) rangeRank = StringOper.ObjectToInt(rangeType4.Substring(4, 3));

            //文件名络径，先统一/形式，过后完全转成\
            string xmlFileName = this.zipFilePath + @"word/document.xml";

            //candidate测试词，针对PATX没有选择
            string testWords = "";

            string xPath;

            // rangeType is the head's first four letters in upper case. rangeRank is characters
            // 5–7 read as a number when the head has at least seven characters, and 1 otherwise.
            // Examples: "PATX012" gives PATX with rank 12, "PATX" alone gives rank 1, and
            // "PATX998Summary" gives rank 998.
            switch (rangeType)
            {
                // PATX and PAPF address a body paragraph by its 1-based rank in paragraphs, a list
                // that excludes TOC lines.
                case "PATX":
                case "PAPF":
                    // A rank of zero or less means the first paragraph.
                    if (rangeRank <= 0) rangeRank = 1;

                    // Ranks past the paragraph count but below 900 give "OVERPARA"; ranks of 900
                    // and up are text-search modes.
                    if (rangeRank > this.paragraphs.Length && rangeRank < 900) //超范围
                    {
                        return "OVERPARA";
                    }
                    if (rangeRank >= 900)
                    {
                        // The search words are everything in the head after its seventh character;
                        // empty words give "NoWord".
                        testWords = rangeType4.Substring(7);
                        if (testWords.Length <= 0) { return "NoWord"; }
                        // absNo is the 1-based number of the first paragraph containing the words,
                        // or 1 when none does.
                        int absNo = this.GetParaNoByText(testWords, this.paragraphs) + 1;
                        /////////////////////////特殊指定997~998选词时多段落文本
                        if ((rangeRank == 997) && (propertyname == "TEXT"))
                        {
                            // Rank 997 with TEXT concatenates the text from the matched paragraph
                            // to the end of the document.
                            StringBuilder wordResult2 = new StringBuilder();
                            int end2=absNo-1;
                            while (end2 < this.paragraphs.Length)
                            {
                                wordResult2.Append(this.paragraphs[end2].paraText);
                                end2++;
                            }
                            int no1 = wordResult2.ToString().ToUpper().IndexOf(testWords.ToUpper());
                            if (no1 < 0) no1 = 0;
                            int no2 = wordResult2.ToString().Length - no1;
                            if (no2 > 100) no2 = 100;
                            // Takes up to 100 characters, starting where the words occur in that
                            // text, or at position 0 when the case-insensitive search misses.
                            // Example: words found at offset 10 in 300 characters give characters
                            // 10 to 109.
                            ret = wordResult2.ToString().Substring(no1, no2);
                            break;
                        }
                        // Rank 998 with TEXT returns the paragraph after the match.
                        if (rangeRank == 998 && propertyname == "TEXT")
                        {
                            StringBuilder wordResult2 = new StringBuilder();
                            // absNo is the 1-based number of the match; used as a zero-based
                            // index, it points at the next paragraph.
                            int end2 = absNo;
                            bool nextBlank;
                            do
                            {
                                if (end2 < this.paragraphs.Length)
                                {
                                    wordResult2.Append(this.paragraphs[end2].paraText);
                                }
                                end2++;
                                // Appending continues while the following paragraph is blank or
                                // holds only "<br>" or "<t>", so the result is the next paragraph
                                // plus the empty ones after it. Example: with a match in paragraph
                                // 4, paragraph 6 blank and paragraph 7 not, the result is
                                // paragraphs 5 and 6.
                                nextBlank = end2 < this.paragraphs.Length && (this.paragraphs[end2].paraText.Trim() == "" || this.paragraphs[end2].paraText.Trim() == "<br>" || this.paragraphs[end2].paraText.Trim() == "<t>");
                            } while (nextBlank);//实际是指下一段
                            ret = wordResult2.ToString();
                            break;
                        }
                        else if (rangeRank == 998)
                        {
                            // Rank 998 with any other property moves to the next paragraph. When
                            // that would pass the end, the rank becomes paragraphs.Length - 1;
                            // with 10 paragraphs, a match in paragraph 9 or in paragraph 10 both
                            // give rank 9.
                            absNo++;
                            if (absNo >= this.paragraphs.Length)     //最后一个段落则取最后一段
                            {
                                absNo = this.paragraphs.Length - 1;
                            }
                        }
                        // From here on, rangeRank holds the found paragraph number for every
                        // search rank.
                        rangeRank = absNo;
                    }
                    //rangeRank>900则表示是文字截取
                    if (propertyname == "PFNO") return rangeRank.ToString();
                    // Each value built with getfunString gets CheckFile.getfunString(rangeRank +
                    // 5, regState) appended, using the regState that FileOpen set.
                    if (propertyname == "TEXT") return (this.paragraphs[rangeRank - 1].paraText + CheckFile.getfunString(rangeRank + 5, this.regState));
                    // The XPath of the paragraph node, as built by XMLHelper.getXpathByNode.
                    if (propertyname == "PFSN") return XMLHelper.getXpathByNode(paragraphs[rangeRank - 1].paraNode);
                    XmlNode pNode = this.paragraphs[rangeRank - 1].paraNode;
                    // TXML returns XML from this paragraph, with parRange as the path passed to
                    // CheckFile.GetXmlOuterValue.
                    if (propertyname == "TXML") return GetXmlOuterValue(pNode, parRange);
                    // Font properties with a positive numeric parameter read the run that holds
                    // that character position. Property codes need at least two characters for
                    // these Substring checks.
                    if (parNo > 0 && propertyname.Substring(0, 2) == "FT")
                    {
                        ret = GetWordsValueByNo(rangeRank, parNo, propertyname)+CheckFile.getfunString(rangeRank + 5, this.regState);
                        break;
                    }
                    // A non-numeric parameter is taken as words to find inside the paragraph.
                    if (parRange != "" && propertyname.Substring(0, 2) == "FT")
                    {
                        ret = GetWordsValueByWords(rangeRank, parRange, propertyname) + CheckFile.getfunString(rangeRank + 5, this.regState);
                        break;   
                    }
                    // Paragraph properties are read from the paragraph's w:pPr.
                    if (propertyname.Substring(0, 2) == "PF")
                    {
                        XmlNode fontNode = XMLHelper.GetChildNodeByName(pNode, "pPr");
                        ret = GetParaValue(fontNode, propertyname) + CheckFile.getfunString(rangeRank + 5, this.regState);
                    }
                    else if (propertyname.Substring(0, 2) == "FT")
                    {
                        // Without a parameter, font properties come from the first run whose text
                        // is not blank.
                        XmlNode fontNode = XMLHelper.GetSonNodeByXpath(pNode, "w:r/w:t[normalize-space(text())!='']", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (fontNode == null)
                        {
                            // When there is no such run, the paragraph mark's run properties under
                            // w:pPr/w:rPr are used.
                            fontNode = XMLHelper.GetSonNodeByXpath(pNode, "w:pPr/w:rPr", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        }
                        else
                        {
                            // The rPr that belongs to the same run as that w:t.
                            fontNode = XMLHelper.GetChildNodeByName(fontNode.ParentNode, "rPr");
                        }
                        ret = GetFontValue(fontNode, propertyname) + CheckFile.getfunString(rangeRank + 5, this.regState);
                    }
                    break;
                // DOCX covers values of the whole document.
                case "DOCX":
                    if (propertyname == "TXML")
                    {
                        // TXML starts at the w:document element, with the parameter as the path.
                        XmlNode parNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, "w:document", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        return GetXmlOuterValue(parNode, parRange);
                    }else if(propertyname == "TAML")
                    {
                        // TAML turns the parameter into a "//" path, so the first matching node
                        // anywhere in document.xml is used; for example "w:body/w:tbl" becomes
                        // "//w:body/w:tbl".
                        parRange = "//" + StringOper.DelLeftChar(parRange, '/');
                        
                        XmlNode parNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, parRange, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        return GetXmlOuterValue(parNode, parRange);
                    }
                    // All other DOCX properties go to GetDocValue.
                    ret = GetDocValue(propertyname);
                    break;
                // Header and footer range types. The fourth letter (D, or 1–9) names the section
                // and the fifth character chooses the default, first-page or even-page part. The
                // full head is passed as GetReference's first argument and the four-letter type as
                // its second.
                case "FOOT":
                case "FOO1":
                case "FOO2":
                case "FOO3":
                case "FOO4":
                case "FOO5":
                case "FOO6":
                case "FOO7":
                case "FOO8":
                case "FOO9":
                case "HEAD":
                case "HEA1":
                case "HEA2":
                case "HEA3":
                case "HEA4":
                case "HEA5":
                case "HEA6":
                case "HEA7":
                case "HEA8":
                case "HEA9":
                    // The value for the header or footer part gets the same getfunString suffix as
                    // the other lookups.
                    ret = GetReference(rangeType4, rangeType, propertyname, parRange)+ CheckFile.getfunString(rangeRank + 5, this.regState);
                    break;
                // SHAP addresses the drawings of the main document.
                case "SHAP":
                    Drawing curDrawing;
                    // Drawings are collected on first use and kept in docDrawings for the rest of
                    // the instance's life; FileClose does not clear them.
                    if (docDrawings == null) docDrawings = GetDrawings(this.zipFilePath + @"word/document.xml");
                    if (docDrawings == null) return "NoDrwingS";
                    // The fifth head character chooses the lookup: A by description, B by drawing
                    // name and C by numeric id, each using the text after it. PadRight(5) lets a
                    // four-letter head reach the later branches. Example: "SHAPBLogo" finds the
                    // first drawing whose name contains "LOGO".
                    if (rangeType4.PadRight(5).Substring(4, 1) == "A")
                    {
                        testWords = rangeType4.Substring(5);
                        curDrawing = GetDrawingByPicName(testWords, docDrawings);
                    }
                    else if (rangeType4.PadRight(5).Substring(4, 1) == "B")
                    {
                        testWords = rangeType4.Substring(5);
                        curDrawing = GetDrawingByDrName(testWords, docDrawings);
                    }
                    else if (rangeType4.PadRight(5).Substring(4, 1) == "C")
                    {
                        // The C form parses the rest of the head as an id, as in "SHAPC12".
                        int imgId = StringOper.ObjectToInt(rangeType4.Substring(5));
                        curDrawing = GetDrawingById(imgId, docDrawings);
                    }
                    else if (propertyname == "LIST")
                    {
                        if (docDrawings == null) return "NoShapes!!";
                        // LIST returns every drawing as
                        // "n-id<id>-nm<name>-pic<description>-wt<wrap>=", where n is 1-based and
                        // the name and description pass through StringOper.GetRightStr with 20.
                        StringBuilder picList = new StringBuilder();
                        for (int i = 0; i < docDrawings.Length; i++)
                        {
                            picList.Append(i + 1);

                            picList.Append("-id");
                            picList.Append(docDrawings[i].drawId);
                            picList.Append("-nm");
                            picList.Append(StringOper.GetRightStr(docDrawings[i].drawName, 20));
                            picList.Append("-pic");
                            picList.Append(StringOper.GetRightStr(docDrawings[i].drawPicName, 20));

                            picList.Append("-wt");
                            picList.Append(docDrawings[i].drawWrapType);

                            picList.Append("=");
                        }
                        return picList.ToString();
                    }
                    else
                    {
                        // Otherwise the rank selects the nth drawing, counted from 1; a rank past
                        // the count gives "NoDrwing".
                        if (rangeRank > docDrawings.Length)
                        {
                            curDrawing = null;
                        }
                        else
                        {
                            curDrawing = docDrawings[rangeRank - 1];
                        }
                    }
                    // Every lookup path that found nothing ends here with "NoDrwing".
                    if (curDrawing == null) return "NoDrwing";
                    ret = GetDrawingValue(curDrawing, propertyname, parRange) + CheckFile.getfunString(rangeRank + 5, this.regState);
                    break;
                // PICT reads XML of VML w:pict elements.
                case "PICT":
                    if (propertyname == "TXML")
                    {
                        xPath = @"//w:pict";
                        // A rank of 2 or more selects the nth w:pict anywhere in the document, or
                        // null when there are fewer; a rank of 1 takes the first one.
                        if (rangeRank >= 2)
                        {
                            XmlNodeList picts = XMLHelper.GetXmlNodeListByXpath(xmlFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                            if (picts.Count>=rangeRank)
                            {
                                pNode = picts[rangeRank-1];
                            }
                            else
                            {
                                pNode = null;
                            }
                        }
                        else
                        {
                            pNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");    
                        }
                        ret = GetXmlOuterValue(pNode, parRange);
                    }
                    else if (propertyname == "DOCX")
                    {
                        // For DOCX, and likewise for every other property in the else branch, the
                        // parameter path is applied starting at w:body.
                        xPath = @"w:document/w:body";
                        pNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                        ret = GetXmlOuterValue(pNode, parRange);
                    }
                    else
                    {
                        xPath = @"w:document/w:body";
                        pNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                        ret = GetXmlOuterValue(pNode, parRange);
                    }
                    
                    break;
                case "STYL":
                    // The style name is everything after the four letters, so "STYLHeading 1"
                    // looks up the style named "Heading 1".
                    testWords = rangeType4.Substring(4);
                    pNode = GetStyleNode(testWords, propertyname);
                    
                    // PF codes read the style's pPr and FT codes its rPr; other codes leave ret at
                    // its default.
                    if (propertyname.Substring(0, 2) == "PF")
                    {
                        ret = GetParaValue(pNode, propertyname);
                    }
                    if (propertyname.Substring(0, 2) == "FT")
                    {
                        ret =GetFontValue(pNode, propertyname);
                    }
                    break;
                case "PAGE":
                    // Sections are rebuilt from document.xml on every PAGE query.
                    SectPr[] sectPrs = GetSectPr();
                    if (rangeRank == 996)
                    {
                        testWords = rangeType4.Substring(7);
                        // Rank 996 uses the text after the seventh character to find the section
                        // that contains it, as in "PAGE996Appendix"; when no section contains it,
                        // the first section is used.
                        rangeRank = GetSecNoByText(testWords, sectPrs) + 1;
                    }
                    if (rangeRank <= 0) rangeRank = 1;
                    // A rank past the section count gives "NoPage_sec" followed by the rank.
                    if (sectPrs.Length >= rangeRank)
                    {
                        SectPr sectPr = sectPrs[rangeRank - 1];
                        ret = GetPGSecValue(sectPr, propertyname, rangeRank, parRange) + CheckFile.getfunString(rangeRank + 5, this.regState);
                    }
                    else
                    {
                        ret = "NoPage_sec" + rangeRank;
                    }
                    break;
                // CELL, CEPF and TABL share one address: the rank's hundreds give the table, the
                // remainder gives the row, and head characters 8–9 give the column.
                case "CELL":
                case "CEPF":
                case "TABL":
                    // Example: "CELL20305" has rank 203, so table 2 and row 3, and the column
                    // digits "05" give column 5.
                    int tblNum = rangeRank / 100;
                    xPath = "w:document/w:body/w:tbl";
                    // Only tables that are direct children of w:body are counted, so nested tables
                    // cannot be addressed.
                    XmlNodeList tblNodeList = XMLHelper.GetXmlNodeListByXpath(xmlFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    
                    //11,04,为0时就表示第一个表格
                    if(tblNum==0)tblNum =1;
                    // Table number 0 was mapped to 1 just above; a number past the table count
                    // gives "NTBL".
                    if (tblNum > tblNodeList.Count) return "NTBL";
                    // Row 0 is later treated as row 1.
                    int trNum = rangeRank % 100;

                    //11,04,为0时就表示第一个表格行
                    if (trNum <= 0) trNum = 1;

                    string preXmlPath = "w:document/w:body/w:tbl[" + tblNum + "]";
                    // The column digits are required: heads shorter than nine characters give
                    // "NTBL".
                    if (rangeType4.Length < 9) return "NTBL";
                    int tdNum = StringOper.ObjectToInt(rangeType4.Substring(7, 2));

                    //11,04,为0时就表示第一个表格列
                    if (tdNum <= 0) tdNum =1;

                    // TABL goes to getTableValue, which also receives the table count for TBCT.
                    if (rangeType == "TABL") //XPath查找
                    {
                        return getTableValue(propertyname, preXmlPath, tblNodeList.Count, trNum, tdNum, parRange);
                    }
                    else
                    {
                        // The cell is the tdNum-th w:tc of the row. Columns are counted per w:tc
                        // element, so a cell spanning several grid columns counts once.
                        xPath = preXmlPath + "/w:tr[" + trNum + "]/w:tc[" + tdNum + "]";
                        XmlNode cellNode=XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                        if (cellNode == null) return "NoCellNode";
                        // For CELL, TEXT is the text of the cell's first paragraph. Everything
                        // else goes through GetCellValue with the original range, so a table-level
                        // fallback can rebuild the query.
                        if (rangeType == "CELL") //XPath查找
                        {
                            pNode = XMLHelper.GetChildNodeByName(cellNode, "p");
                            if (propertyname == "TEXT") return XMLHelper.ReadNodeText(pNode, "");
                            ret = GetCellValue(cellNode, propertyname, parRange, parYuanRange);
                        }
                        else
                        {
                            // CEPF reads paragraph and font properties of the cell's first
                            // paragraph, and gives "NoPara" when there is none.
                            pNode = XMLHelper.GetChildNodeByName(cellNode, "p");
                            if (pNode == null) return "NoPara";
                            if (propertyname == "TEXT") return XMLHelper.ReadNodeText(pNode, "");
                            if (propertyname.Substring(0, 2) == "PF")
                            {
                                XmlNode fontNode = XMLHelper.GetChildNodeByName(pNode, "pPr");
                                ret = GetParaValue(fontNode, propertyname);
                            }
                            if (propertyname.Substring(0, 2) == "FT")
                            {
                                // Unlike PATX, the first run with any w:t is used even when its
                                // text is blank. Without one, the paragraph mark's rPr is used.
                                XmlNode textNode = XMLHelper.GetSonNodeByXpath(pNode, "w:r/w:t", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                                if (textNode == null)
                                {
                                    pNode = XMLHelper.GetSonNodeByXpath(pNode, "w:pPr/w:rPr", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                                }
                                else
                                {
                                    pNode = XMLHelper.GetChildNodeByName(textNode.ParentNode, "rPr");
                                }
                                ret = GetFontValue(pNode, propertyname);

                            }
                        }
                    }
                    break;
                // SDTC reads the TOC lines found by Getcatalogues.
                case "SDTC":
                    Paragraph[] catas = Getcatalogues();
                    ret = "NoSDTValue";
                    if (catas == null || catas.Length == 0) return ret;
                    if (rangeRank <= 0) rangeRank = 1;
                    // The rank is clamped to the range 1 to count, so a rank past the last entry
                    // reads the last one.
                    if (rangeRank >= catas.Length) rangeRank = catas.Length; //指定值大于范围
                    if (propertyname == "TEXT") return catas[rangeRank - 1].paraText;
                    if (propertyname == "TXML") return GetXmlOuterValue(catas[rangeRank - 1].paraNode, parRange);
                    // Other properties are read with the w:p node itself passed as paraNode.
                    ret = GetParaValue(catas[rangeRank - 1].paraNode, propertyname);
                    break;
                // FILE hands the complete original range string to CheckFile.TestFile.
                case "FILE":
                    ret = new CheckFile().TestFile(parYuanRange, propertyname);
                    break;
                case "ZIPF":
                    // ZIPF names a part by its path relative to the working folder, up to any "[".
                    // For example, "ZIPF|word/settings.xml[...]" reads word/settings.xml.
                    string relFileName = StringOper.GetLeftStr(parRange, "[");
                    string zZipFileName = zipFilePath + relFileName;
                    // A missing part gives "NO_" followed by the full path that was tried.
                    if (!System.IO.File.Exists(zZipFileName)) { return "NO_" + zZipFileName; }
                    // The part is read as GB2312 text, and CheckFile.getMyValue extracts the value
                    // using the parameter and the property.
                    string xzip = FileSystemOperation.ReadMultiFileToStr(zZipFileName, "GB2312","");
                    ret = CheckFile.getMyValue(xzip, parRange, propertyname);
                    break;
                default:
                    break;
            }

            return ret;
        }
        //根据段落中的词取字体属性
        private string GetWordsValueByWords(int trueParaNo, string tmpWords, string propertyname)
        {
            string ret = "NoFindWordsV";
            //得到当前段落节点
            XmlNode pNode = this.paragraphs[trueParaNo - 1].paraNode;
            //得到当前段落全文
            string docTextAll = XMLHelper.ReadNodeText(pNode, "|");
            // The paragraph text is read with "|" between pieces so each piece can later be tied
            // to a run. Blank text gives "NoWords".
            if ((docTextAll??"").TrimEnd() == "")
            {
                return "NoWords";
            }
            //转成数组
            List<string> wordsList = StringOper.StrToList(docTextAll, 0, '|');

            //按待找词长度
            int wordLength = tmpWords.Length;
            // wordNo becomes the zero-based index of the piece where the words start; -1 means not
            // found yet.
            int wordNo = -1;
            //去除前后空格
            wordsList[0] = wordsList[0].TrimStart();
            wordsList[wordsList.Count-1] = wordsList[wordsList.Count-1].TrimEnd();

            //首先找单独的WORD测试词
            string findText;
            // Pass 1 looks for the first single piece that contains all the words.
            for (int i = 0; i < wordsList.Count; i++)
            {

                if (wordsList[i].IndexOf(tmpWords) >= 0)
                {
                    wordNo = i;
                    // Setting i past the end leaves the loop once a match is found; the passes
                    // below use the same idiom.
                    i = wordsList.Count + 2;
                }
            }
            findText = "";
            //在表格中，最后是一个cell，前面含多个r节点时会找不到匹配文本,如选项中的图, 小数怎么办
            if (wordNo < 0)
            {
                // Pass 2 handles words spread over neighbouring pieces: from each start i, pieces
                // are joined until the joined text is at least as long as the words. Example: for
                // "ABCD" with pieces "xAB" and "CDy", "xAB" has 3 characters, adding "CDy" gives
                // "xABCDy", which contains the words, so wordNo is 0.
                for (int i = 0; i < wordsList.Count; i++)
                {
                    for (int j = i; findText.Length < wordLength && j < wordsList.Count; j++)
                    {
                        findText += wordsList[j];
                    }
                    // A start piece that begins with "<br>" is never used as a match start.
                    if(wordsList[i].IndexOf("<br>") != 0)
                    {
                        //假如第一个是回车符非空就有问题了，可能用短引如子
                        if (findText.IndexOf(tmpWords) >= 0)
                        {
                            wordNo = i;
                            i = wordsList.Count + 2;
                        }
                        else
                        {
                            // A failed start clears the joined text before the next start index is
                            // tried.
                            findText = "";
                        }
                    }
                    else
                    {
                        findText = "";
                    }
                }

            }
            //倒过来再次找词
            if (wordNo < 0)
            {
                findText="";
                wordNo = -1;
                // Pass 3 joins pieces backwards from the end and stops at the first start index
                // whose suffix contains the words. Example: pieces "AB", "CD", "ef" and words
                // "BC": "ef" no, "CDef" no, "ABCDef" yes, so wordNo is 0.
                for (int i = wordsList.Count-1; i >= 0; i--)
                {
                    findText = wordsList[i]+findText;

                    if (findText.IndexOf(tmpWords) >= 0)
                    {
                        wordNo = i;
                        i = -2;
                    }
                }
            }
            // No pass found the words.
            if (wordNo < 0) return "NOFind_Words";

            string tmpWord = wordsList[wordNo];
            //词中可能有单引号，以concat拼成XPath字符串
            string wordLiteral = "concat('" + tmpWord.Replace("'", "',\"'\",'") + "','')";

            // The matched piece goes into an XPath string literal built with concat: each
            // apostrophe becomes ',"'",', so it's becomes concat('it',"'",'s',''). The trailing ''
            // keeps at least two arguments, which XPath's concat requires. The first w:t
            // containing the text is then searched with wordNo in a run-position filter.
            String xPath = "//w:r[position()>=" + wordNo + "]/w:t[contains(text()," + wordLiteral + ")]";

            XmlNode rNode=XMLHelper.GetSonNodeByXpath(pNode, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
            // If the position filter finds nothing, the search is repeated without it.
            if (rNode == null)
            {
                xPath = "//w:r/w:t[contains(text()," + wordLiteral + ")]";
                rNode = XMLHelper.GetSonNodeByXpath(pNode, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
            }
            //此处无论如何要有一个节点值
            if (rNode != null)
            {
                // The rPr of the run that holds the matching w:t.
                rNode = XMLHelper.GetChildNodeByName(rNode.ParentNode, "rPr");
            }
            else
            {
                return "NOFindWords";
            }
            // When that run has no rPr, the first w:rPr found from the paragraph node is used.
            if (rNode == null)
            {
                xPath = "//w:rPr";
                rNode = XMLHelper.GetSonNodeByXpath(pNode, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
            }
            ret = GetFontValue(rNode, propertyname);
            return ret;
        }
        //根据段落中的字序号取字体属性
        private string GetWordsValueByNo(int trueParaNo, int wordsNo, string propertyname)
        {
            string ret = "NoFindWordsN";
            //得到当前段落节点
            XmlNode paraNode = this.paragraphs[trueParaNo - 1].paraNode;
            // All runs of the paragraph, in order.
            XmlNodeList wordsNodeAll = XMLHelper.GetSonNodeListByXpath(paraNode, "w:r", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");

            string nowWord;
            int nowNoEnd;
            int length=0;
            XmlNode wordsNode = null;
            // Run text lengths are summed until the total reaches wordsNo, so wordsNo is a 1-based
            // character position. Example: runs "abc" and "defg" with wordsNo 5: the total is 3
            // after the first run and 7 after the second, so the second run is chosen.
            for (int j = 0; j < wordsNodeAll.Count; j++)
            {
                nowWord = XMLHelper.ReadNodeText(wordsNodeAll[j], "");
                nowNoEnd = nowWord.Length;
                length += nowNoEnd;
                if (length >= wordsNo)
                {
                    // Run properties come from the rPr found from that run.
                    wordsNode = XMLHelper.GetSonNodeByXpath(wordsNodeAll[j], "//w:rPr", "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    j = wordsNodeAll.Count + 2;
                }
            }
            // A position beyond the total text leaves wordsNode null, and GetFontValue then
            // returns "NONENormalFontValue".
            ret = GetFontValue(wordsNode, propertyname);
            return ret;
        }
        //根据样式名得到样式属性节点
        private System.Xml.XmlNode GetStyleNode(string styleName, string propertyname)
        {
            XmlNode retXmlNode = null;
            string docFileName = this.zipFilePath + @"word/styles.xml";
            // Matches the style's display name in w:name/@w:val exactly, not its styleId.
            string xPath = @"w:styles/w:style/w:name[@w:val='" + styleName + "']";

            XmlNode styleNode = XMLHelper.GetXmlNodeByXpath(docFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");

            if (styleNode == null) return retXmlNode;

            // The parent of w:name is the w:style element itself.
            XmlNode styleElement = styleNode.ParentNode;

            // PF codes return the style's pPr and FT codes its rPr. Other codes return null, which
            // makes the value readers return their defaults.
            if (propertyname.Substring(0, 2) == "PF")
            {
                retXmlNode = XMLHelper.GetChildNodeByName(styleElement, "pPr");
            }
            if (propertyname.Substring(0, 2) == "FT")
            {
                retXmlNode = XMLHelper.GetChildNodeByName(styleElement, "rPr");
            }

            return retXmlNode;
        }
        //*****************************************
        /// <summary>
        /// 2015年5月18日增加样式取值
        /// </summary>
        private string GetStyleParaValue(XmlNode paraNode, string sonNodeName, string attr="0")
        {
            // Resolves a paragraph property in up to three steps: the node passed in, then the pPr
            // of its pStyle (or of the style named Normal when there is no pStyle), then the pPr
            // of the style that pStyle is basedOn, one level only.
            string ret = "NONENormalStylePara";
            // With attr "0", sonNodeName is an XPath evaluated to a string from paraNode (used for
            // numbering); otherwise it is a child element name and attr is the attribute to read.
            if (attr == "0") ret = XMLHelper.GetSonStringByXpath(paraNode, sonNodeName, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
            else ret = XMLHelper.GetTextChildNodeAttr(paraNode, sonNodeName, attr);
            // Nothing was found directly on the node.
            if (XMLHelper.ResultIsNULL(ret))
            {
                //取样式
                string styleId = XMLHelper.GetTextChildNodeAttr(paraNode, "pStyle", "w:val");
                string styleFileName = this.zipFilePath + @"word/styles.xml";

                string xPath = "w:styles/w:style[@w:styleId='" + styleId + @"']/w:pPr";
                // With no pStyle, the style whose display name is Normal stands in.
                if (XMLHelper.ResultIsNULLOrSpace(styleId))
                {
                    xPath = "w:styles/w:style[w:name/@w:val='Normal']/w:pPr";
                }
                XmlNode nodeSpacing = XMLHelper.GetXmlNodeByXpath(styleFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                if (attr == "0") ret = XMLHelper.GetSonStringByXpath(nodeSpacing, sonNodeName, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                else ret = XMLHelper.GetTextChildNodeAttr(nodeSpacing, sonNodeName, attr);
                // Example for PFLI: the pPr has no w:ind, style "2" has none either, and style 2
                // is basedOn "1", so style 1's w:ind/@w:left is returned.
                if (XMLHelper.ResultIsNULL(ret))
                {
                    //再次查找二级样式
                    xPath = "w:styles/w:style[@w:styleId='" + styleId + @"']/w:basedOn";
                    XmlNode basedOnNode = XMLHelper.GetXmlNodeByXpath(styleFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    string basedOnId = XMLHelper.GetTextAttrByNameAndNode(basedOnNode, "w:val");
                    xPath = "w:styles/w:style[@w:styleId='" + basedOnId + @"']/w:pPr";
                    basedOnNode = XMLHelper.GetXmlNodeByXpath(styleFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");

                    if (attr == "0") ret = XMLHelper.GetSonStringByXpath(basedOnNode, sonNodeName, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    else ret = XMLHelper.GetTextChildNodeAttr(basedOnNode, sonNodeName, attr);
                }

            }
            return ret;
        }
        /// <summary>
        /// fontNode is a w:rPr, and the lookup goes from the node itself to the paragraph's pStyle
        /// rPr (or Normal's), then to the basedOn style's rPr. The paragraph is fontNode's
        /// grandparent, which is the w:p both for a run's rPr (rPr, r, p) and for a paragraph
        /// mark's rPr (rPr, pPr, p).
        /// </summary>
        private string GetStyleFontValue(XmlNode fontNode, string sonNodeName, string attr)
        {
            string ret = "NONENormalStyleFont";

            // The attribute on the node itself, checked first.
            ret = XMLHelper.GetTextChildNodeAttr(fontNode, sonNodeName, attr);
            if (XMLHelper.ResultIsNULL(ret))
            {
                //取样式
                XmlNode paraNode2 = fontNode.ParentNode.ParentNode;
                // The style id comes from the paragraph's w:pPr/w:pStyle.
                string styleId2 =XMLHelper.GetSonStringByXpath(paraNode2,"w:pPr/w:pStyle/@w:val","w", xmlNsDef, "0", "0", "0", "0", "0", "0");

                string styleFileName = this.zipFilePath + @"word/styles.xml";
                string xPath2 = "w:styles/w:style[@w:styleId='" + styleId2 + @"']/w:rPr";
                if (XMLHelper.ResultIsNULLOrSpace(styleId2))
                {
                    xPath2 = "w:styles/w:style[w:name/@w:val='Normal']/w:rPr";
                }
                XmlNode nodeSpacing2 = XMLHelper.GetXmlNodeByXpath(styleFileName, xPath2, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");

                ret = XMLHelper.GetTextChildNodeAttr(nodeSpacing2, sonNodeName, attr);
                // YesNo mode is for toggle elements. When the element is absent from the style,
                // the result is "NULL_" plus its name; when present, its w:val of "0" gives "0"
                // and any other value gives "1".
                if (attr == "YesNo")
                {
                    XmlNode instNode=XMLHelper.GetChildNodeByName(nodeSpacing2,sonNodeName);
                    if(instNode==null)
                    {
                        ret = "NULL_"+ sonNodeName;
                    }
                    else
                    {
                        ret = XMLHelper.GetSonStringByXpath(nodeSpacing2, "w:"+sonNodeName+"/@w:val", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (ret != "0") ret = "1";
                        return ret;
                    }
                }


                // The basedOn level. In YesNo mode an absent element gives "0", and a present one
                // gives "0" or "1" as above.
                if (XMLHelper.ResultIsNULL(ret))
                {
                    //再次查找二级样式
                    xPath2 = "w:styles/w:style[@w:styleId='" + styleId2 + @"']/w:basedOn";
                    XmlNode basedOnNode2 = XMLHelper.GetXmlNodeByXpath(styleFileName, xPath2, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");

                    string basedOnId2 = XMLHelper.GetTextAttrByNameAndNode(basedOnNode2, "w:val");
                    xPath2 = "w:styles/w:style[@w:styleId='" + basedOnId2 + @"']/w:rPr";
                    basedOnNode2 = XMLHelper.GetXmlNodeByXpath(styleFileName, xPath2, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");

                    ret = XMLHelper.GetTextChildNodeAttr(basedOnNode2, sonNodeName, attr);

                    if (attr == "YesNo")
                    {
                        XmlNode instNode = XMLHelper.GetChildNodeByName(basedOnNode2, sonNodeName);
                        if (instNode == null)
                        {
                            ret = "0";
                        }
                        else
                        {
                            ret = XMLHelper.GetSonStringByXpath(basedOnNode2, "w:" + sonNodeName + "/@w:val", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                            if (ret != "0") ret = "1";
                            return ret;
                        }
                    }
                }
            }
            return ret;
        }
        private string GetYesNo(XmlNode fontNode, string sonNodeName)
        {
            string ret;
            // When the toggle element is missing on the run itself, the style chain is consulted
            // in YesNo mode.
            if (XMLHelper.GetChildNodeByName(fontNode, sonNodeName) == null)
            {
                ret = "0";
                ret = GetStyleFontValue(fontNode, sonNodeName, "YesNo");
            }
            else
            {
                // A toggle present on the run gives "0" only for w:val "0": <w:b w:val="0"/> gives
                // "0" and <w:b w:val="1"/> gives "1".
                ret = XMLHelper.GetSonStringByXpath(fontNode, "w:" + sonNodeName + "/@w:val", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                if (ret != "0") ret = "1";
            }
            return ret;
        
        }
        private string GetXmlOuterValue(XmlNode parNode, string longPath)
        {                
            // Binds the w namespace and delegates to CheckFile.GetXmlOuterValue.
            return CheckFile.GetXmlOuterValue(parNode, longPath, "w",xmlNsDef);              
        }
        //对非叶子结点
        private string GetXmlInterValue(XmlNode parNode, string longPath)
        {
            string strRet = "";
            // A blank path returns the XML of the node itself.
            if (longPath.Trim() == "")  //为空则以本节点开始
            {
                strRet = XMLHelper.GetXmlStringByNode(parNode);
            }
            else  //38捕获命名空间和外部行数
            {
                List<string> pathList = StringOper.StrToList(longPath, 0, ';');
                string defNs = "0", addNs = "0", xPath=longPath;
                // The "xpath;prefix;namespace" form: with three or more ';' parts, the first is
                // the XPath and the next two are an extra prefix/namespace pair bound beside w.
                // Otherwise the whole string is the XPath, so "w:commentRangeStart/@w:id" is used
                // as is.
                if (pathList.Count >= 3)
                {
                    xPath = pathList[0];
                    defNs = pathList[1];
                    addNs = pathList[2];
                }
                strRet = XMLHelper.GetSonStringByXpath(parNode, xPath, "w", xmlNsDef, defNs, addNs, "0", "0", "0", "0");
            }
            return strRet;
        }

        //取单个格式的属性值
        private string GetFontValue(XmlNode fontNode, string propertyname)
        {
            // fontNode is expected to be a w:rPr. A null node, or a code with no case below,
            // returns this default.
            string ret = "NONENormalFontValue";



            if (fontNode == null) return ret;
            XmlNode xmlNode=null;

            switch (propertyname)
            {
                case "WORD":
                case "TEXT":
                    // WORD and TEXT return the text of the rPr's parent, which is the run.
                    ret = XMLHelper.ReadNodeText(fontNode.ParentNode,"");
                    break;
                case "FTEN":
                    // FTEN reads the ASCII font and FTFN below reads the East Asian font, each
                    // through the style chain.
                    ret = GetStyleFontValue(fontNode, "rFonts", "w:ascii");
                    break;
                case "FTFN":
                    ret = GetStyleFontValue(fontNode, "rFonts", "w:eastAsia");
                    break;
                case "FTFZ":
                    // FTFZ joins the East Asian font and then the ASCII font with no separator;
                    // eastAsia "A" and ascii "B" give "AB".
                    ret = GetStyleFontValue(fontNode, "rFonts", "w:eastAsia")+GetStyleFontValue(fontNode, "rFonts", "w:ascii");
                    break;
                case "FTFS":
                    // FTFS is the raw w:sz value, which WordprocessingML stores in half-points,
                    // such as "24"; found nowhere gives "normal".
                    ret = GetStyleFontValue(fontNode, "sz", "w:val");
                    if (XMLHelper.ResultIsNULL(ret)) return "normal";
                    break;
                case "FTFC":
                    ret = GetStyleFontValue(fontNode, "color", "w:val");
                    if (XMLHelper.ResultIsNULL(ret)) return "normal";
                    break;
                case "FTUN":
                    ret = GetStyleFontValue(fontNode, "u", "w:val");
                    // FTUN and FTUC turn only a null result into "normal"; other not-found markers
                    // are passed through.
                    if (ret == null) return "normal";
                    break;
                case "FTUC":
                    ret = GetStyleFontValue(fontNode, "u", "w:color");
                    if (ret == null) return "normal";
                    break;
                case "FTFB":
                    // FTFB to FTFY map to the toggle elements b, i, strike, dstrike, outline,
                    // emboss, imprint and shadow, and give "0" or "1" through GetYesNo.
                    ret = GetYesNo(fontNode, "b");
                    break;
                case "FTFA":
                    ret = GetYesNo(fontNode, "i");
                    break;
                case "FTFK":
                    ret = GetYesNo(fontNode, "strike");
                    break;
                case "FTFD":
                    ret = GetYesNo(fontNode, "dstrike");
                    break;
                case "FTFO":
                    ret = GetYesNo(fontNode, "outline");
                    break;
                case "FTFE":
                    ret = GetYesNo(fontNode, "emboss");
                    break;
                case "FTFG":
                    ret = GetYesNo(fontNode, "imprint");
                    break;
                case "FTFY":
                    ret = GetYesNo(fontNode, "shadow");
                    break;
                case "FTFP":
                    ret = GetStyleFontValue(fontNode, "vertAlign", "w:val");
                    if (ret == null) return "normal";
                    break;
                case "FTFJ":
                    ret = GetStyleFontValue(fontNode, "spacing", "w:val");
                    if (ret == null) return "normal";
                    break;
                case "FTSF":
                    ret = GetStyleFontValue(fontNode, "w", "w:val");
                    if (ret == null) return "normal";
                    break;
                case "FTEM":
                    ret = GetStyleFontValue(fontNode, "em", "w:val");
                    // Emphasis mark; an empty or not-found result gives "normal".
                    if (ret == "" || XMLHelper.ResultIsNULL(ret)) ret = "normal";
                    break;
                case "FTBC":
                    // FTBC reads the run's shading fill. If it has none, the paragraph's pPr
                    // shading is read through GetStyleFontValue; "NULL_1" means no paragraph and
                    // "NULL_2" means no pPr.
                    ret = GetStyleFontValue(fontNode, "shd", "w:fill");
                    if (ret == "" || XMLHelper.ResultIsNULL(ret))
                    {
                        xmlNode = fontNode.ParentNode;
                        xmlNode = xmlNode.ParentNode; if (xmlNode == null) return "NULL_1";

                        xmlNode = XMLHelper.GetChildNodeByName(xmlNode,"pPr");
                        if (xmlNode == null) return "NULL_2";

                        ret = GetStyleFontValue(xmlNode, "shd", "w:fill");
                    }
                    break;
                case "FTBT":
                    ret = GetStyleFontValue(fontNode, "highlight", "w:val");
                    break;
                case "HYTX":
                case "FTHY":
                    // HYTX and FTHY read the run's parent. When that parent is a w:hyperlink, its
                    // r:id is resolved in document.xml's relationships and the Target is returned;
                    // otherwise the result is "NOhyperlink".
                    xmlNode = fontNode.ParentNode.ParentNode;
                    string impRsNs = @"http://schemas.openxmlformats.org/package/2006/relationships";
                    if (xmlNode.LocalName == "hyperlink")
                    {
                        string hrefId = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "r:id");
                        string xmlFileName = this.zipFilePath + @"word/document.xml";
                        string relsFileName = FileSystemOperation.GetRelsFile(xmlFileName);
                        string xPath2 = "r:Relationships/r:Relationship[@Id='" + hrefId + @"']/@Target";
                        string hrefTarget = XMLHelper.GetXmlNodeTextByXPath(relsFileName, xPath2, "r", impRsNs, "0", "0", "0", "0", "0", "0");
                        ret = hrefTarget;
                    }
                    else
                    {
                        ret = "NOhyperlink";
                    }
                    break;
                case "FTNT":
                    //找脚注引用处
                    xmlNode = fontNode.ParentNode.PreviousSibling;
                    // A w:footnoteReference is sought from the node before the run, and failing
                    // that from the paragraph. Its w:id selects the w:footnote in
                    // word/footnotes.xml, and the result is that footnote's XML followed by its
                    // text.
                    xmlNode = XMLHelper.GetSonNodeByXpath(xmlNode,"//w:footnoteReference","w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (xmlNode == null)
                    {
                        xmlNode = fontNode.ParentNode.ParentNode;
                    }
                    xmlNode = XMLHelper.GetSonNodeByXpath(xmlNode, "//w:footnoteReference", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    string ftntId = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:id");
                    string footFileName = this.zipFilePath + @"word/footnotes.xml";
                    xmlNode = XMLHelper.GetXmlNodeByXpath(footFileName, "w:footnotes/w:footnote[@w:id='" + ftntId + @"']", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetXmlStringByNode(xmlNode)+XMLHelper.ReadNodeText(xmlNode,"");
                    break;
            }

            return ret;
        }
        //返回段落属性值，段落内容任务等同一个字符任务
        private string GetParaValue(XmlNode paraNode, string propertyname)
        {
            // paraNode is normally a w:pPr (PATX, CEPF, header and footer paragraphs), a style's
            // pPr for STYL, or a w:p for SDTC. A null node returns this default.
            string ret = "NONENormalParaValue";

            if (paraNode == null) return ret;
            switch (propertyname)
            {

                case "PFLI": //没有设缺省值去找缺省样式
                    // Indents are resolved through the style chain. left, right, firstLine and
                    // hanging are in twentieths of a point; the *Chars variants are in hundredths
                    // of a character.
                    ret = GetStyleParaValue(paraNode, "ind", "w:left");
                    break;
                case "PFLC":
                    ret = GetStyleParaValue(paraNode, "ind", "w:leftChars");
                    break;
                case "PFLA":
                    // The "A" variants give "chars~twips"; leftChars 200 with left 420 gives
                    // "200~420".
                    ret = GetStyleParaValue(paraNode, "ind", "w:leftChars")+"~"+GetStyleParaValue(paraNode, "ind", "w:left");
                    break;
                case "PFRI":
                    ret = GetStyleParaValue(paraNode, "ind", "w:right");
                    break;
                case "PFRC":
                    ret = GetStyleParaValue(paraNode, "ind", "w:rightChars");
                    break;
                case "PFRA":
                    ret = GetStyleParaValue(paraNode, "ind", "w:rightChars") + "~" + GetStyleParaValue(paraNode, "ind", "w:right");
                    break;
                case "PFFI":
                    ret = GetStyleParaValue(paraNode, "ind", "w:firstLine");
                    break;
                case "PFFC":
                    ret = GetStyleParaValue(paraNode, "ind", "w:firstLineChars");
                    break;
                case "PFFA":
                    ret = GetStyleParaValue(paraNode, "ind", "w:firstLineChars") + "~" + GetStyleParaValue(paraNode, "ind", "w:firstLine");
                    break;
                case "PFXI":
                    ret = GetStyleParaValue(paraNode, "ind", "w:hanging");
                    break;
                case "PFXC":
                    ret = GetStyleParaValue(paraNode, "ind", "w:hangingChars");
                    break;
                case "PFBS":
                    // PFBS tries, in order: the direct w:before, the direct beforeLines times
                    // 3.12, the style's before, then the style's beforeLines times 3.12. Example:
                    // beforeLines="100" gives "312".
                    ret = XMLHelper.GetTextChildNodeAttr(paraNode, "spacing", "w:before");
                    if (XMLHelper.ResultIsNULL(ret))
                    {
                        ret = XMLHelper.GetTextChildNodeAttr(paraNode, "spacing", "w:beforeLines");
                        if (XMLHelper.ResultIsNULL(ret))
                        {
                            ret = GetStyleParaValue(paraNode, "spacing", "w:before");
                            if (XMLHelper.ResultIsNULL(ret))
                            {
                                ret = GetStyleParaValue(paraNode, "spacing", "w:beforeLines");
                                //行数
                                int lineTps=StringOper.ObjectToInt(ret);
                                ret =(lineTps*3.12).ToString();
                            }
                        }
                        else//行数
                        {
                            int lineTps = StringOper.ObjectToInt(ret);
                            ret = (lineTps * 3.12).ToString();
                        }
                    }
                    break;
                case "PFAS":
                    // PFAS follows the same order for the space after the paragraph.
                    ret = XMLHelper.GetTextChildNodeAttr(paraNode, "spacing", "w:after");
                    if (XMLHelper.ResultIsNULL(ret))
                    {
                        ret = XMLHelper.GetTextChildNodeAttr(paraNode, "spacing", "w:afterLines");
                        if (XMLHelper.ResultIsNULL(ret))
                        {
                            ret = GetStyleParaValue(paraNode, "spacing", "w:after");
                            if (XMLHelper.ResultIsNULL(ret))
                            {
                                ret = GetStyleParaValue(paraNode, "spacing", "w:afterLines");
                                //行数
                                int lineTps = StringOper.ObjectToInt(ret);
                                ret = (lineTps * 3.12).ToString();
                            }
                        }
                        else//行数
                        {
                            int lineTps = StringOper.ObjectToInt(ret);
                            ret = (lineTps * 3.12).ToString();
                        }
                    }
                    break;
                case "PFPA": //读前后空合计，没有则设为0
                    // PFPA adds PFBS and PFAS, counting a side that returns a "NONENor…" marker as
                    // 0. Example: before from beforeLines 100 (312) and after "200" give "512".
                    string attrBS = GetParaValue(paraNode, "PFBS");
                    string attrAS = GetParaValue(paraNode, "PFAS");
                    if (attrBS.IndexOf("NONENor") >= 0) attrBS = "0";
                    if (attrAS.IndexOf("NONENor") >= 0) attrAS = "0";
                    ret = (StringOper.ObjectToNum(attrBS) + StringOper.ObjectToNum(attrAS)).ToString();
                    break;
                case "PFLS":
                    // PFLS is the spacing line value; PFHL gives the lineRule that says how to
                    // read it.
                    ret = GetStyleParaValue(paraNode, "spacing", "w:line");
                    break;
                case "PFHB":
                    ret = GetStyleParaValue(paraNode, "spacing", "w:beforeAutospacing");
                    break;
                case "PFHA":
                    ret = GetStyleParaValue(paraNode, "spacing", "w:afterAutospacing");
                    break;
                case "PFHL":
                    ret = GetStyleParaValue(paraNode, "spacing", "w:lineRule");
                    break;
                case "PFAL":
                    // PFAL reads the jc alignment and PFHO the outline level, both through the
                    // style chain.
                    ret = GetStyleParaValue(paraNode, "jc", "w:val");
                    break;
                case "PFHO":
                    ret = GetStyleParaValue(paraNode, "outlineLvl", "w:val");
                    break;
                case "PFHC":
                    // PFHC to PFHH test only whether the element sits directly under paraNode; its
                    // w:val is not read and styles are not consulted.
                    ret = XMLHelper.GetChildNodeByName(paraNode, "widowControl") == null ? "0" : "1";
                    break;
                case "PFHN":
                    ret = XMLHelper.GetChildNodeByName(paraNode, "keepNext") == null ? "0" : "1";
                    break;
                case "PFHT":
                    ret = XMLHelper.GetChildNodeByName(paraNode, "keepLines") == null ? "0" : "1";
                    break;
                case "PFHP":
                    ret = XMLHelper.GetChildNodeByName(paraNode, "pageBreakBefore") == null ? "0" : "1";
                    break;
                case "PFHQ":
                    ret = XMLHelper.GetChildNodeByName(paraNode, "suppressLineNumbers") == null ? "0" : "1";
                    break;
                case "PFHH":
                    ret = XMLHelper.GetChildNodeByName(paraNode, "suppressAutoHyphens") == null ? "0" : "1";
                    break;
                case "PFST":
                    //找样式名，没有pStyle时用rStyle标签
                    string strStyleName = "NoStyler";
                    string styleNoID;
                    // PFST takes the style id from pStyle; when that read gives null, a
                    // w:rPr/w:rStyle is tried. With no id the result is "NoStyler"; otherwise the
                    // display name is read from styles.xml.
                    styleNoID = XMLHelper.GetTextChildNodeAttr(paraNode, "pStyle", "w:val");
                    if (styleNoID == null)
                    {
                        XmlNode node2 = XMLHelper.GetSonNodeByXpath(paraNode, "w:rPr/w:rStyle", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (node2 == null) styleNoID = "-1";
                        else
                        {
                            styleNoID = XMLHelper.GetTextAttrByNameAndNode(node2, "w:val");
                            if(XMLHelper.ResultIsNULL(styleNoID))styleNoID = "-1";
                        }
                    }
                    if (styleNoID != "-1")
                    {
                        string docFileName = this.zipFilePath + @"word/styles.xml";
                        string xPath = @"w:styles/w:style[@w:styleId='" + styleNoID + @"']/w:name/@w:val";
                        strStyleName = XMLHelper.GetXmlNodeTextByXPath(docFileName, xPath, "w",xmlNsDef, "0", "0", "0", "0", "0", "0");
                    }
                    ret = strStyleName;
                    break;
                case "PFLG":
                case "PFLH":
                case "PFLM":

                case "PF1G":
                case "PF1H":
                case "PF1M":

                case "PF2G":
                case "PF2H":
                case "PF2M":
                    
                    // For PFLG to PF2M, the third character is the list level ("L" means 0, then
                    // "1" or "2") and the fourth chooses the output: G for format and start, H for
                    // level text, M for the level's XML.
                    string NextWord=propertyname.Substring(3,1);
                    string ilvl = propertyname.Substring(2, 1);
                    if (ilvl == "L") ilvl = "0";
                    // The numId is read through the style chain with attr "0", so numbering
                    // inherited from a paragraph style is found too.
                    string numId = GetStyleParaValue(paraNode, @"w:numPr/w:numId/@w:val" ,"0");
                    string numbFileName = this.zipFilePath + @"word/numbering.xml";
                    // The chain is num, then its abstractNumId, then the lvl with the matching
                    // ilvl, all in numbering.xml.
                    string xPath1 = @"w:numbering/w:num[@w:numId='" + numId + @"']/w:abstractNumId/@w:val";
                    string abstractNumId = XMLHelper.GetXmlNodeTextByXPath(numbFileName, xPath1, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    xPath1 = @"w:numbering/w:abstractNum[@w:abstractNumId='" + abstractNumId + @"']/w:lvl[@w:ilvl='" + ilvl + @"']";
                    paraNode = XMLHelper.GetXmlNodeByXpath(numbFileName, xPath1, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (NextWord == "G")
                    {

                        // Format and start value joined with "-", such as "decimal-1".
                        ret = XMLHelper.GetTextChildNodeAttr(paraNode, "numFmt", "w:val") + "-" + XMLHelper.GetTextChildNodeAttr(paraNode, "start", "w:val");
                    }
                    else if (NextWord == "H")
                    {
                        // The level's text pattern, such as "%1.".
                        ret = XMLHelper.GetTextChildNodeAttr(paraNode, "lvlText", "w:val");
                    }
                    else if (NextWord == "M")
                    {
                        ret = XMLHelper.GetXmlStringByNode(paraNode);
                    }
                    break;
                case "PFXA":  //注释区坐标
                    // PFXA starts from the node before the paragraph (paraNode is its pPr) and
                    // steps back over up to two nodes not named "w:p", giving "NOXA" if it runs
                    // out. The result is text, "_", the first run's position and "_" its size,
                    // such as "Note_-6_18".
                    XmlNode preNode = paraNode.ParentNode.PreviousSibling;
                    if (preNode == null) return "NOXA";
                    if (preNode.Name != "w:p")
                    {
                        preNode = preNode.PreviousSibling;
                        if (preNode == null) return "NOXA";
                    }
                    if (preNode.Name != "w:p")
                    {
                        preNode = preNode.PreviousSibling;
                        if (preNode == null) return "NOXA";
                    }
                    ret = XMLHelper.ReadNodeText(preNode, "");

                    xPath1 = @"w:r/w:rPr/w:position/@w:val";
                    ret = ret + "_" + XMLHelper.GetSonStringByXpath(preNode, xPath1, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    xPath1 = @"w:r/w:rPr/w:sz/@w:val";
                    ret = ret + "_" + XMLHelper.GetSonStringByXpath(preNode, xPath1, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");

                    break;
                case "PFBL":
                case "PFBT":
                case "PFBR":
                case "PFBB":
                    string ele = "left";
                    StringBuilder borderText=new StringBuilder();
                    // PFBL, PFBT, PFBR and PFBB pick the border side, and the output is
                    // "L<val>-S<sz>-C<color>-T<themeColor>-H<themeShade>", such as
                    // "Lsingle-S4-C000000-Ttext1-H80".
                    if (propertyname == "PFBT") ele = "top";
                    if (propertyname == "PFBR") ele = "right";
                    if (propertyname == "PFBB") ele = "bottom";

                    xPath1 = @"w:pBdr/w:" + ele;

                    XmlNode borderNode = XMLHelper.GetSonNodeByXpath(paraNode, xPath1, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:val");
                    borderText.Append("L");
                    borderText.Append(ele);
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:sz");
                    borderText.Append("-S");
                    borderText.Append(ele);
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:color");
                    borderText.Append("-C");
                    borderText.Append(ele);
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:themeColor");
                    borderText.Append("-T");
                    borderText.Append(ele);
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:themeShade");
                    borderText.Append("-H");
                    borderText.Append(ele);
                    ret = borderText.ToString();
                    break;
                case "PFNS":
                    // PFNS returns the text of the whole paragraph, the parent of the pPr.
                    paraNode = paraNode.ParentNode;//换到父节点
                    ret = XMLHelper.ReadNodeText(paraNode, "");
                    break;
                case "PFMT":
                    paraNode = paraNode.ParentNode;//换到父节点
                    // PFMT takes the comment id from a commentRangeStart or commentReference in
                    // the paragraph, then reads that comment's text from comments.xml. The XPath
                    // compares @w:id with the bare id as a number.
                    string textId = GetXmlInterValue(paraNode, "w:commentRangeStart/@w:id");
                    if (XMLHelper.ResultIsNULLOrSpace(textId))
                    {
                        textId = GetXmlInterValue(paraNode, "w:commentReference/@w:id");
                    }
                    string commentName = this.zipFilePath + @"word/comments.xml";
                    xPath1 =@"w:comments/w:comment[@w:id="+ StringOper.ObjectToString(textId).Trim() +"]";
                    XmlNode commentNode = XMLHelper.GetXmlNodeByXpath(commentName, xPath1, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.ReadNodeText(commentNode,"");
                    break;
                case "PFBC":
                    // PFBC reads the shading fill through the style chain; PFXL returns the raw
                    // XML of paraNode.
                    ret = GetStyleParaValue(paraNode, "shd" ,"w:fill");
                    break;
                case "PFXL":
                    ret = XMLHelper.GetXmlStringByNode(paraNode);
                    break;
            }
            return ret;
        }

        //从各节取节信息
        private string GetPGSecValue(SectPr curSectPr, string propertyname, int paNo, string longPath)
        {
            // "NPGF" is returned for a null section and for any code with no case below.
            if (curSectPr == null) return "NPGF"; 

            string xPath;
            string ret = "NPGF";
            double num1,num2;
            switch (propertyname)
            {
                case "PSCN":
                    ret = curSectPr.colsNum;
                    break;
                case "TEXT":
                    ret = curSectPr.sectText; ;
                    break;
                case "TXML":
                    ret = GetXmlOuterValue(curSectPr.SectNode, longPath);
                    break;
                case "PSCF":
                    // PSCF returns the first 1-based paragraph number in the section and PSCT the
                    // last; "-1" means none. A section spanning paragraphs 5 to 9 gives 5 and 9.
                    for (int i = 0; i < paragraphs.Length; i++)
                    {
                        if (paragraphs[i].sectNO == curSectPr.sectNO)
                        {
                            int no = i + 1;
                            return no.ToString();
                        }
                    }
                    ret = "-1";
                    break;
                case "PSTF":
                    // PSTF pads to 256 characters, then keeps the first 255, so a 10-character
                    // text comes back followed by 245 spaces.
                    ret = curSectPr.sectText.PadRight(256).Substring(0, 255); ;
                    break;
                case "PSCT":
                    for (int i = this.paragraphs.Length - 1; i >= 0; i--)
                    {
                        if (paragraphs[i].sectNO == curSectPr.sectNO)
                        {
                            int no = i + 1;
                            return no.ToString();
                        }
                    }
                    ret = "-1";
                    break;
                case "PSTT":
                    ret = StringOper.GetRightFixLength(curSectPr.sectText, 255);
                    break;
                case "PSCJ":
                    ret = curSectPr.colsSpace;
                    break;
                case "PSCP":
                    ret = curSectPr.colsSep;
                    break;

                case "PSPT":
                    ret = curSectPr.pgMarT;
                    break;
                case "PSPB":
                    ret = curSectPr.pgMarB;
                    break;
                case "PSTB":
                    // PSTB gives "1" when the top margin is larger than the bottom, "-1" when it
                    // is smaller and "0" when they are equal; PSLR compares left and right the
                    // same way. Top 1440 with bottom 1080 gives "1".
                    num1 = StringOper.ObjectToNum(curSectPr.pgMarT);
                    num2 = StringOper.ObjectToNum(curSectPr.pgMarB);
                    if (num1 > num2) { ret = "1"; }
                    else if (num1 < num2) { ret = "-1"; }
                    else { ret = "0"; }
                    break;
                case "PSPL":
                    ret = curSectPr.pgMarL;
                    break;
                case "PSPR":
                    ret = curSectPr.pgMarR;
                    break;
                case "PSLR":
                    num1 = StringOper.ObjectToNum(curSectPr.pgMarL);
                    num2 = StringOper.ObjectToNum(curSectPr.pgMarR);
                    if (num1 > num2) { ret = "1"; }
                    else if (num1 < num2) { ret = "-1"; }
                    else { ret = "0"; }
                ; break;
                case "GUTT":
                    ret = curSectPr.pgMarGutter;
                    break;
                case "GULO":
                    // GULO, MIRR and PRON read document-wide flags in settings.xml, not the
                    // section. Only the presence of the element decides the answer.
                    string setFileName = this.zipFilePath + @"word/settings.xml";
                    xPath = "w:settings/w:gutterAtTop";
                    XmlNode sectNode = XMLHelper.GetXmlNodeByXpath(setFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = sectNode==null?"LEFT":"TOP";
                    break;
                case "MIRR":
                    setFileName = this.zipFilePath + @"word/settings.xml";
                    xPath = "w:settings/w:mirrorMargins";
                    sectNode = XMLHelper.GetXmlNodeByXpath(setFileName, xPath, "w",xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = sectNode == null ? "noMirror" : "mirrorMargins";
                    break;
                case "PRON":
                    setFileName = this.zipFilePath + @"word/settings.xml";
                    xPath = "w:settings/w:printTwoOnOne";
                    sectNode = XMLHelper.GetXmlNodeByXpath(setFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = sectNode == null ? "noPrintOnOne" : "printTwoOnOne";
                    break;
                case "PSPS":
                    // The paper code, either read from w:code or inferred in GetSectPr.
                    ret = curSectPr.pgSzCode;
                    break;
                case "PSPW":
                    ret = curSectPr.pgSzW;
                    break;
                case "PSPH":
                    ret = curSectPr.pgSzH;
                    break;
                case "PSPO":
                    ret = curSectPr.pgSzOrient;
                    break;
                case "MAHD":
                    ret = curSectPr.pgMarHead;
                    break;
                case "MAFT":
                    ret = curSectPr.pgMarFoot;
                    break;
                case "GDTP":
                    ret = curSectPr.docGridType;
                    break;
                case "GDLP":
                    ret = curSectPr.docGridLinePitch;
                    break;
                case "NXML":
                    // The raw pgNumType XML.
                    ret =curSectPr.pgNumType;
                    break;
                case "NONS":
                    ret = curSectPr.pgNumFmt;
                    break;
                case "NOSN":
                    ret = curSectPr.pgNumStart;
                    break;
                case "PGBL":
                    // Each side's border XML, or "none" when the section has no w:pgBorders.
                    ret = curSectPr.pgBordersLeft;
                    break;
                case "PGBR":
                    ret = curSectPr.pgBordersRight;
                    break;
                case "PGBT":
                    ret = curSectPr.pgBordersTop;
                    break;
                case "PGBB":
                    ret = curSectPr.pgBordersBottom;
                    break;
  

            }
            return ret;
        }

        //取文档整体信息
        private string GetDocValue(string propertyname)
        {
            // Returned for any code with no case below.
            string ret = "NDOCPRO";

            string xPath;

            string xmlFileName = this.zipFilePath + @"word/document.xml";
            XmlNode xmlNode;
            
            switch (propertyname)
            {
                case "TEXT":
                    // TEXT returns all text of document.xml, then the value of every attribute
                    // named "string" (such as the text of VML text paths), each followed by "/br".
                    // No prefix is bound because @string has none.
                    xmlNode = XMLHelper.GetRootNodeByFile(xmlFileName);
                    ret = XMLHelper.ReadNodeText(xmlNode, "");
                    xPath = "//@string";
                    XmlNodeList wtxtAll = XMLHelper.GetXmlNodeListByXpath(xmlFileName, xPath, "0", "0", "0", "0", "0", "0", "0", "0");
                    foreach (XmlNode wtxt in wtxtAll)
                    {
                        ret = ret + wtxt.InnerText + "/br";
                    }
                    break;
                case "STBP":
                    string vNs = @"urn:schemas-microsoft-com:vml";
                    string oNs = @"urn:schemas-microsoft-com:office:office";
                    // STBP returns the VML background fill type, "-", then its o:title; STBT
                    // returns only the title.
                    xPath = "w:document/w:background/v:background/v:fill/@type";
                    ret = XMLHelper.GetXmlNodeTextByXPath(xmlFileName, xPath, "w", xmlNsDef, "v", vNs, "0", "0", "0", "0");
                    xPath = "w:document/w:background/v:background/v:fill/@o:title";
                    ret = ret+"-"+XMLHelper.GetXmlNodeTextByXPath(xmlFileName, xPath, "w", xmlNsDef, "v", vNs, "o", oNs, "0", "0");
                    break;
                case "STBT":
                    vNs = @"urn:schemas-microsoft-com:vml";
                    oNs = @"urn:schemas-microsoft-com:office:office";
                    xPath = "w:document/w:background/v:background/v:fill/@o:title";
                    ret = XMLHelper.GetXmlNodeTextByXPath(xmlFileName, xPath,"w", xmlNsDef, "v", vNs,"o", oNs, "0", "0");
                    break;
                case "STPC":
                    vNs = @"urn:schemas-microsoft-com:vml";
                    string rNs = @"http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                    // STPC resolves the background fill image's r:id through document.xml's
                    // relationships and returns the file size.
                    xPath = "w:document/w:background/v:background/v:fill/@r:id";
                    string hrefId = XMLHelper.GetXmlNodeTextByXPath(xmlFileName, xPath, "w", xmlNsDef, "v", vNs, "r", rNs, "0", "0");
                    string relsFileName = FileSystemOperation.GetRelsFile(xmlFileName);
                    string impRsNs = @"http://schemas.openxmlformats.org/package/2006/relationships";
                    xPath = "r:Relationships/r:Relationship[@Id='" + hrefId + @"']/@Target";
                    string textFile = XMLHelper.GetXmlNodeTextByXPath(relsFileName, xPath, "r", impRsNs, "0", "0", "0", "0", "0", "0");
                    relsFileName = GetPartFile(relsFileName, textFile);
                    ret =new FileSystemOperation().GetFileSize(relsFileName);
                    break;
                case "STCL":
                    // STCL reads the plain background color attribute.
                    xPath = "/w:document/w:background/@w:color";
                    ret = XMLHelper.GetXmlNodeTextByXPath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "SXML":
                    xPath = "w:document/w:background";
                    // SXML reads w:background through GetXmlNodeTextByXPath.
                    ret = XMLHelper.GetXmlNodeTextByXPath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "PGTB":
                    Paragraph[] catas=this.Getcatalogues();
                    StringBuilder catasList=new StringBuilder();
                    // PGTB returns each TOC line, trimmed and followed by "-".
                    foreach (Paragraph cata in catas)
                    {
                        catasList.Append(cata.paraText.Trim());
                        catasList.Append("-");
                    }
                    ret = catasList.ToString();
                    break;
                case "FIRS":
                    xPath = "//w:sectPr/w:titlePg";
                    // FIRS gives "1" when any section has a title page.
                    ret = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0") == null ? "0" : "1";
                    break;
                case "PAGE":
                    // PAGE gives "1" when a direct body paragraph contains a manual page break.
                    xPath = "w:document/w:body/w:p/w:r/w:br[@w:type='page']";
                    ret = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0") == null ? "0" : "1";
                    break;
                case "CBSL":
                case "CBST":
                case "CBSR":
                case "CBSB":
                    string ele = "left";
                    StringBuilder borderText = new StringBuilder();
                    if (propertyname == "CBST") ele = "top";
                    if (propertyname == "CBSR") ele = "right";
                    if (propertyname == "CBSB") ele = "bottom";

                    // CBSL to CBSB read the borders of the body-level sectPr only, in the same
                    // format as paragraph borders.
                    xPath = "w:document/w:body/w:sectPr/w:pgBorders/w:" + ele;

                    XmlNode borderNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:val");
                    borderText.Append("L");
                    borderText.Append(ele);
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:sz");
                    borderText.Append("-S");
                    borderText.Append(ele);
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:color");
                    borderText.Append("-C");
                    borderText.Append(ele);
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:themeColor");
                    borderText.Append("-T");
                    borderText.Append(ele);
                    ele = XMLHelper.GetTextAttrByNameAndNode(borderNode, "w:themeShade");
                    borderText.Append("-H");
                    borderText.Append(ele);
                    ret = borderText.ToString();
                    break;
                case "STYL":
                    xmlFileName = this.zipFilePath + @"word/styles.xml";
                    xPath = "w:styles/w:docDefaults";
                    XmlNode defStyleNode=XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    xPath = "w:styles/w:style";
                    XmlNodeList stylesList = XMLHelper.GetXmlNodeListByXpath(xmlFileName, xPath,"w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    // STYL returns the docDefaults XML followed by "stylecount=" and the number of
                    // w:style elements.
                    ret = XMLHelper.GetXmlStringByNode(defStyleNode) + "stylecount=" + stylesList.Count;

                    break;
                case "PICT":
                    ret = "";
                    // PICT lists each file in word/media as its name plus GetPicSizeStr plus "-",
                    // printing each full path to the console; a missing folder gives "NoMedia".
                    string mediaPath=this.zipFilePath + @"word/media";
                    //存在media文件夹
                    if (!Directory.Exists(mediaPath))
                    {
                        return "NoMedia";
                    }
                    DirectoryInfo mediaFolder = new DirectoryInfo(mediaPath);
                    FileInfo[] mediaFiles = mediaFolder.GetFiles("*.*");
                    for (int i = 0; i < mediaFiles.Length; i++)
                    {
                        FileInfo mediaFile = mediaFiles[i];
                        Console.WriteLine(mediaFile.FullName);
                        ret = ret + mediaFile.Name + new FileSystemOperation().GetPicSizeStr(mediaFile.FullName) + "-";
                    }
                    break;
                case "THME":
                    // THME returns the theme name from theme1.xml.
                    xmlFileName = this.zipFilePath + @"word/theme/theme1.xml";
                    string nsA = @"http://schemas.openxmlformats.org/drawingml/2006/main";
                    xPath = "a:theme";
                    xmlNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "a", nsA,  "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "name");
                    break;
                case "VIEW":
                    xmlFileName = this.zipFilePath + @"word/settings.xml";
                    xmlNode =XMLHelper.GetXmlNodeByXpath(xmlFileName, "w:settings/w:view", "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:val");
                    // VIEW returns the view mode; when none is set, the result is "pageView".
                    if (XMLHelper.ResultIsNULL(ret)) ret = "pageView";
                    break;

            }
            return ret;
        }
        //从各节取图表等内容
        private string GetDrawingValue(Drawing curDrawing, string propertyname,string longPath)
        {
            string ret = "NODrawingValue";

            // A null drawing returns "NODrawingValue".
            if (curDrawing == null) return ret;

            //pic:pic
            string wpNs = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
            string wpsNs = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape";
            string picNs = "http://schemas.openxmlformats.org/drawingml/2006/picture";

            string xPath;

            XmlNode drawingNode;
            switch (propertyname)
            {
                case "EXIS":
                    // EXIS only confirms that the drawing lookup succeeded.
                    ret = "EXIST";
                    break;
                case "SIZE":  //没有直接取得方法，只能情况文字大小，假如是图片则间接获得面积
                    // SIZE takes the first a:blip embed id, resolves it through document.xml's
                    // relationships, including for header drawings, and returns GetPicSizeStr of
                    // the image file.
                    xPath = "//a:blip/@r:embed";
                    string rNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                    string embedId = XMLHelper.GetSonStringByXpath(curDrawing.drawNode, xPath, "a", xmlNsA, "r", rNs, "0", "0", "0", "0");

                    string relsFileName = this.zipFilePath + @"word/document.xml";
                    relsFileName = FileSystemOperation.GetRelsFile(relsFileName);
                    string impRsNs = @"http://schemas.openxmlformats.org/package/2006/relationships";
                    xPath = "r:Relationships/r:Relationship[@Id='" + embedId + @"']/@Target";
                    string pictFile = XMLHelper.GetXmlNodeTextByXPath(relsFileName, xPath, "r", impRsNs, "0", "0", "0", "0", "0", "0");
                    relsFileName =GetPartFile(relsFileName, pictFile);

                    ret = new FileSystemOperation().GetPicSizeStr(relsFileName);
                    break;
                case "PANO":
                    // The 1-based paragraph number from GetDrawings, or 0 when no paragraph was
                    // matched.
                    ret = curDrawing.drawParaNo.ToString();
                    break;
                case "SPWT":
                    ret = curDrawing.drawWrapType;
                    break;
                case "SPAH":
                    // These XPaths start with "wp:" plus the anchor type, so both floating and
                    // inline drawings are found; VML drawings have neither child.
                    xPath = "wp:" + curDrawing.drawAnchorType + "/wp:extent";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs,  "0", "0", "0", "0", "0", "0");
                    // The extent's cy, in EMU, is divided by 3600 with integer division, so cy
                    // 1800000 gives "500"; SPAW does the same with cx.
                    ret = (StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(drawingNode, "cy"))/3600).ToString();
                    break;
                case "SPAW":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/wp:extent";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs,  "0", "0", "0", "0", "0", "0");
                    ret = (StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(drawingNode, "cx"))/3600).ToString();
                    break;
                case "SPLR":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/wp:positionH";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs,  "0", "0", "0", "0", "0", "0");
                    // SPLR returns relativeFrom of the horizontal position; SPTR does the same for
                    // the vertical one.
                    ret = XMLHelper.GetTextAttrByNameAndNode(drawingNode, "relativeFrom");
                    break;
                case "SPLP":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/wp:positionH";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs,  "0", "0", "0", "0", "0", "0");
                    // posOffset is divided by 3600 with integer division, so 914400 gives "254".
                    ret = (StringOper.ObjectToInt(XMLHelper.GetSonStringByXpath(drawingNode, "wp:posOffset", "wp", wpNs,  "0", "0", "0", "0", "0", "0"))/3600).ToString();
                    break;
                case "SPTR":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/wp:positionV";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs,  "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetTextAttrByNameAndNode(drawingNode, "relativeFrom");
                    break;
                case "SPTP":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/wp:positionV";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs,  "0", "0", "0", "0", "0", "0");
                    ret = (StringOper.ObjectToInt(XMLHelper.GetSonStringByXpath(drawingNode, "wp:posOffset", "wp", wpNs, "0", "0", "0", "0", "0", "0"))/3600).ToString();
                    break;
                case "BLIP":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/wps:wsp/wps:spPr/a:blipFill";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp", wpNs, "a", xmlNsA, "wps", wpsNs,  "0", "0");
                    // BLIP gives "1" when a wps shape has a picture fill.
                    ret = drawingNode==null?"0":"1";
                    break;
                case "EDGE":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/pic:pic/pic:spPr/a:effectLst/a:softEdge";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp", wpNs, "a", xmlNsA, "pic", picNs, "0", "0");
                    // EDGE returns the soft-edge radius; EDTP gives "softEdge" or "0".
                    ret = XMLHelper.GetTextAttrByNameAndNode(drawingNode, "rad");
                    break;
                case "EDTP":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/pic:pic/pic:spPr/a:effectLst/a:softEdge";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs, "a", xmlNsA, "pic", picNs, "0", "0");
                    ret = drawingNode == null ? "0" : "softEdge";
                    break;
                case "NAME":
                    // NAME returns the description (or the picture name); TEXT returns drawName,
                    // which includes any text-box text.
                    ret = curDrawing.drawPicName;
                    break;
                case "TEXT":
                    ret = curDrawing.drawName;
                    break;
                case "SPSI":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/wps:wsp/wps:spPr/a:ln/a:noFill";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs, "a", xmlNsA, "wps", wpsNs,  "0", "0");
                    // SPSI gives "0" when the outline has noFill, and "1" otherwise.
                    ret = drawingNode == null ? "1" : "0";
                    break;
                case "SPLW":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/wps:wsp/wps:spPr/a:ln/@w";
                    // The second assignment is the one used: the first a:ln width found from the
                    // drawing node.
                    xPath = "//a:ln/@w";
                    ret = XMLHelper.GetSonStringByXpath(curDrawing.drawNode, xPath, "wp", wpNs, "a", xmlNsA, "wps", wpsNs,  "0", "0");
                    break;
                case "SPLL":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/graphic/graphicData/wsp/spPr/ln/prstDash";
                    // Outline dash style; when none is found, "solid".
                    xPath = "//pic:spPr/a:ln/a:prstDash";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "pic", picNs, "a", xmlNsA,  "0", "0", "0", "0");
                    ret = XMLHelper.GetTextAttrByNameAndNode(drawingNode, "val");
                    if (XMLHelper.ResultIsNULL(ret)) ret = "solid";
                    break;
                case "SPLF":
                    xPath = curDrawing.drawAnchorType + "/graphic/graphicData/wsp/spPr/ln/solidFill/srgbClr";
                    // Outline color from a:solidFill/a:srgbClr.
                    xPath = "//a:ln/a:solidFill/a:srgbClr/@val";
                    ret = XMLHelper.GetSonStringByXpath(curDrawing.drawNode, xPath, "pic", picNs, "a", xmlNsA,  "0", "0", "0", "0");
                    break;
                //填充
                case "SPSH":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/wps:wsp/wps:spPr/a:noFill";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs, "a", xmlNsA, "wps", wpsNs,  "0", "0");
                    // SPSH gives "0" for a shape with noFill and "1" otherwise; SPFF reads the
                    // shape's solid fill color.
                    ret = drawingNode == null ? "1" : "0";
                    break;
                case "SPFF":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/wps:wsp/wps:spPr/a:solidFill/a:srgbClr/@val";
                    ret = XMLHelper.GetSonStringByXpath(curDrawing.drawNode, xPath, "wp", wpNs, "a", xmlNsA, "wps",wpsNs, "0", "0");
                    break;

                case "GFDM":
                case "GFLO":
                case "GFQS":
                case "GFCS":
                    string dgmNs = @"http://schemas.openxmlformats.org/drawingml/2006/diagram";
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/dgm:relIds";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs,  "a", xmlNsA, "dgm", dgmNs, "0", "0");

                    if (drawingNode == null) return "NOTUSHI";
                    // For SmartArt, characters 3–4 of the code, lowercased, name the relationship
                    // attribute: GFDM gives r:dm, GFLO r:lo, GFQS r:qs and GFCS r:cs. The whole
                    // target part's XML is returned, and a drawing that is not a diagram gives
                    // "NOTUSHI".
                    string relsId = "r:" + propertyname.Substring(2,2).ToLower();
                    embedId = XMLHelper.GetTextAttrByNameAndNode(drawingNode,relsId);

                    relsFileName =this.zipFilePath + @"word/document.xml";
                    relsFileName = FileSystemOperation.GetRelsFile(relsFileName);
                    impRsNs = @"http://schemas.openxmlformats.org/package/2006/relationships";
                    xPath = "r:Relationships/r:Relationship[@Id='" + embedId + @"']/@Target";
                    pictFile = XMLHelper.GetXmlNodeTextByXPath(relsFileName, xPath, "r", impRsNs,  "0", "0", "0", "0", "0", "0");
                    relsFileName = GetPartFile(relsFileName, pictFile);
                    drawingNode = XMLHelper.GetRootNodeByFile(relsFileName);
                    ret = XMLHelper.GetXmlStringByNode(drawingNode);
                
                    break;
                case "CHAR":
                    dgmNs = @"http://schemas.openxmlformats.org/drawingml/2006/chart";
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/c:chart";
                    // CHAR resolves c:chart's r:id and returns the chart part's XML; a drawing
                    // without a chart gives "NOCHART".
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp",wpNs,  "a", xmlNsA, "c", dgmNs, "0", "0");

                    if (drawingNode == null) return "NOCHART";
                    embedId = XMLHelper.GetTextAttrByNameAndNode(drawingNode,"r:id");

                    relsFileName =this.zipFilePath + @"word/document.xml";
                    relsFileName = FileSystemOperation.GetRelsFile(relsFileName);
                    impRsNs = @"http://schemas.openxmlformats.org/package/2006/relationships";
                    xPath = "r:Relationships/r:Relationship[@Id='" + embedId + @"']/@Target";
                    pictFile = XMLHelper.GetXmlNodeTextByXPath(relsFileName, xPath, "r", impRsNs,  "0", "0", "0", "0", "0", "0");
                    relsFileName = GetPartFile(relsFileName, pictFile);
                    drawingNode = XMLHelper.GetRootNodeByFile(relsFileName);
                    ret = XMLHelper.GetXmlStringByNode(drawingNode);
                    
                    break;
                case "EFCT":
                    xPath = "wp:" + curDrawing.drawAnchorType + "/a:graphic/a:graphicData/pic:pic/pic:spPr";
                    drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, xPath, "wp", wpNs, "a", xmlNsA, "pic", picNs, "0", "0");
                    // EFCT returns XML from the picture's shape properties, with longPath as the
                    // path.
                    ret = GetXmlOuterValue(drawingNode, longPath);
                    break;
                case "TXML":
                    drawingNode =  curDrawing.drawNode;
                    // TXML climbs to the enclosing w:p when that is the parent or the grandparent
                    // (a w:drawing sits in a w:r); otherwise the node itself is used.
                    if (drawingNode.ParentNode != null)
                    {
                        if (drawingNode.ParentNode.LocalName == "p")
                        {
                            drawingNode = drawingNode.ParentNode;
                        }
                        else if (drawingNode.ParentNode.ParentNode != null && drawingNode.ParentNode.ParentNode.LocalName == "p")
                        {
                            drawingNode = drawingNode.ParentNode.ParentNode;
                        }
                    }
                    ret = GetXmlOuterValue(drawingNode, longPath);
                    break;
                case "SXML":
                    drawingNode =  curDrawing.drawNode;
                    ret = GetXmlOuterValue(drawingNode, longPath);
                    break;
                default :
                    // A sentinel for codes with no case here; it is checked below.
                    ret = "zxrdelseconditon";
                    break;

           }

           if (ret == "zxrdelseconditon" && (propertyname.Substring(0, 2) == "PF"))
           {
               // Unmatched PF codes read the first w:pPr found from the drawing node, such as a
               // paragraph inside a text box.
               XmlNode xmlNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode,"//w:pPr","w",xmlNsDef,"0","0","0","0","0","0");
               ret = GetParaValue(xmlNode, propertyname);
           }

            if (ret == "zxrdelseconditon" && propertyname.Substring(0, 2) == "FT")
            {
                // Unmatched FT codes use the first non-blank run's rPr, else the paragraph mark's
                // rPr. Codes that are neither PF nor FT return the sentinel string itself.
                drawingNode = XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, @"//w:r/w:t[normalize-space(text())!='']", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                if (drawingNode == null){
                    drawingNode =XMLHelper.GetSonNodeByXpath(curDrawing.drawNode, @"//w:pPr/w:rPr", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                }
                else
                {
                    drawingNode = XMLHelper.GetChildNodeByName(drawingNode.ParentNode, "rPr");
                }
                ret = GetFontValue(drawingNode, propertyname);
            }

            return ret;
        }
        

        //根据描述性说明返回值
        //取页眉页脚中的图片、文本等内容
        private string GetReference(string parRange, string rangeType4, string propertyname,string longPath)
        {
            // parRange receives the full range head and rangeType4 the four-letter type. Example:
            // head "HEA21PATXabc" arrives with rangeType4 "HEA2".
            string ret;

            string xPath;
            string docFileName0 = this.zipFilePath + @"word/document.xml";

            XmlNode xmlNode;

            // "HEA" selects headers and anything else footers.
            string rangeType = rangeType4.Substring(0, 3);
            //第4位是节号
            int rangeRank = StringOper.ObjectToInt(rangeType4.Substring(3, 1));
            if (rangeRank <= 0) rangeRank = 1; //没有说明为第1节

            // All sections are rebuilt on every call.
            SectPr[] sectPrs = GetSectPr();
            SectPr sectPr=new SectPr();
            if (sectPrs.Length >= rangeRank)
            {
                sectPr = sectPrs[rangeRank - 1];
            }
            else
            {
                // A section number past the section count.
                return "NoReference_sec"+rangeRank;
            }

            HFReference hfRef = new HFReference();
            hfRef = sectPr.Footer;
            // Footer references are used unless the type is HEA.
            if (rangeType == "HEA") hfRef = sectPr.Header;
            string rId = hfRef.RDefault;
            // The head's fifth character picks the first-page id for "1" and the even-page id for
            // "2", otherwise the default id; in "HEA21PATXabc" it is "1".
            if (parRange.PadRight(5).Substring(4, 1) == "1") rId = hfRef.RFirst;
            if (parRange.PadRight(5).Substring(4, 1) == "2") rId = hfRef.REven;

            // The id is resolved in document.xml's relationships, and GetPartFile gives the header
            // or footer part path, or "" when it lies outside the working folder.
            string relFileName = FileSystemOperation.GetRelsFile(docFileName0);

            string impRsNs = @"http://schemas.openxmlformats.org/package/2006/relationships";
            xPath = "r:Relationships/r:Relationship[@Id='"+rId+@"']/@Target";
            string textFile = XMLHelper.GetXmlNodeTextByXPath(relFileName, xPath, "r", impRsNs,  "0", "0", "0", "0", "0", "0");
            relFileName = GetPartFile(relFileName, textFile);

            // TXML returns XML from the part's root, w:hdr or w:ftr.
            if (propertyname == "TXML")
            {
                string typeName = "w:ftr";
                if (rangeType == "HEA") typeName = "w:hdr";
                xmlNode = XMLHelper.GetXmlNodeByXpath(relFileName, typeName, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                return GetXmlOuterValue(xmlNode, longPath);
            }

            // Heads shorter than nine characters give "TOOSHORT". After the first five characters
            // are dropped, the rest ("PATXabc") is the sub-command for GetHeadFootInfo.
            if (parRange.Length < 9) return "TOOSHORT";
            parRange = parRange.Substring(5);

            ret = GetHeadFootInfo(relFileName,parRange, propertyname,rangeType, longPath);
            return ret;
        }
        //在页眉页脚XML中处理PAGE、PATX、SHAP、MARK、MPRK
        private string GetHeadFootInfo(string xmlFile, string parRange0,string propertyname, string rangeHead, string longPath)
        {
            // Returned for sub-commands with no case below.
            string ret = "NOSheet*";
            string imgId;
            string xPath;
            XmlNode xmlNode;
            //二级指令
            string condition1 = StringOper.GetLeftStr(parRange0, "|");
            // The sub-command is the text before any "|", dispatched on its first four letters.
            switch(condition1.Substring(0,4))
            {
                case "SHAP":
                    // Drawings of this part. GetDrawings still pairs them with the body paragraphs
                    // for drawParaNo.
                    Drawing[] hfDrawings = GetDrawings(xmlFile);
                    Drawing curDrawing;
                    // "SHAPA<text>" searches descriptions; otherwise the text after "SHAP" is a
                    // numeric id, as in "SHAP12".
                    if (condition1.PadRight(5).Substring(4, 1) == "A")
                    {
                        imgId = condition1.Substring(5);
                        curDrawing = GetDrawingByPicName(imgId, hfDrawings);
                    }
                    else
                    {
                        imgId = condition1.Substring(4);
                        int imgiId = StringOper.ObjectToInt(imgId);
                        curDrawing = GetDrawingById(imgiId, hfDrawings);
                    }
                    if (curDrawing == null) return "NoHeadShap";
                    ret = GetDrawingValue(curDrawing, propertyname, longPath);
                    break;
                case "PAGE":
                    switch (propertyname)
                    {
                        case "EXIS":
                            // PAGE EXIS reads the docPartGallery value of a page-number building
                            // block.
                            xPath = "//w:docPartObj/w:docPartGallery/@w:val";
                            ret = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xPath, "w",xmlNsDef, "0", "0", "0", "0", "0", "0");
                            if (XMLHelper.ResultIsNULL(ret))
                            {
                                // Without one, the file is read as GB2312 text with spaces removed
                                // and searched for a PAGE field instruction with \*MERGEFORMAT.
                                // When found, the result is the gallery-style name for the bottom
                                // (footer) or the top (header).
                                string xmlSub = FileSystemOperation.ReadMultiFileToStr(xmlFile, "GB2312", "");
                                xmlSub = StringOper.DelSpace(xmlSub);
                                if (xmlSub.IndexOf(@">PAGE\*MERGEFORMAT</w:instrText>") > 0)
                                {
                                    ret = "Page Numbers (Bottom of Page)";
                                    if (rangeHead == "HEA") ret = "Page Numbers (Top of Page)";
                                }
                            }
                            break;
                        case "ALIG":
                            // ALIG reads the jc of a paragraph inside a content control, else the
                            // wp:align of an anchored drawing's horizontal position; when neither
                            // is found, "left".
                            xPath = "//w:sdtContent/w:p/w:pPr/w:jc/@w:val";
                            ret = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xPath,"w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                            if (XMLHelper.ResultIsNULL(ret))
                            {
                                xPath = "//w:drawing/wp:anchor/wp:positionH/wp:align";
                                string wpNs = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
                                ret = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xPath, "w", xmlNsDef, "wp", wpNs, "0", "0", "0", "0");
                            }
                            if (XMLHelper.ResultIsNULLOrSpace(ret))
                            { ret = "left"; }
                            break;
                    }
                    break;
                case "PATX":
                    // The text after "PATX" is the search words.
                    string txtPath = condition1.Substring(4);

                    string tmpFile = xmlFile;
                    // The file path decides whether w:hdr or w:ftr paragraphs are read.
                    if (xmlFile.IndexOf("header") >= 0)
                    {
                        xPath = @"//w:hdr/w:p";
                    }
                    else
                    {
                        xPath = @"//w:ftr/w:p";
                    }
                    // With fType "0", no TOC lines are skipped and no picture numbers are
                    // assigned.
                    Paragraph[] hfParagraphs = GetParagraphs(tmpFile, xPath, "0");
                    if (hfParagraphs == null) return "NoHFTEXTS";
                    // The first paragraph containing the words; index 0 on a miss.
                    Paragraph curParagraph=hfParagraphs[GetParaNoByText(txtPath, hfParagraphs)];
                    if (curParagraph == null) return "NoHFTEXT";
                    xmlNode = curParagraph.paraNode;
                    if (xmlNode == null) return "NoWPNode";
                    if (propertyname == "TEXT") return curParagraph.paraText;
                    
                    if (propertyname.Substring(0, 2) == "PF")
                    {
                        XmlNode pNode = XMLHelper.GetChildNodeByName(xmlNode, "pPr");
                        ret = GetParaValue(pNode, propertyname);
                    }
                    if (propertyname.Substring(0, 2) == "FT")
                    {
                        // FT codes use the rPr of the run that holds the first w:t.
                        xmlNode = XMLHelper.GetSonNodeByXpath(xmlNode, "w:r/w:t", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (xmlNode == null) return "NoParentNode";
                        xmlNode = XMLHelper.GetChildNodeByName(xmlNode.ParentNode, "rPr");
                        ret = GetFontValue(xmlNode, propertyname);
                    }
                    break;
                case "MARK":
                    //水印形状
                    xPath = "//w:hdr/w:p/w:r/w:pict";
                    // MARK takes the first VML picture in a header paragraph run and returns its
                    // v:shape child's outer XML. The path starts at w:hdr, so footer parts give
                    // nothing here.
                    xmlNode = XMLHelper.GetXmlNodeByXpath(xmlFile, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    xmlNode = XMLHelper.GetChildNodeByName(xmlNode, "shape");
                    ret = XMLHelper.GetXmlStringOutByNode(xmlNode);
                    break;
                case "MPRK":
                    //水印图片文件大小
                    xPath = "//w:pict/v:shape/v:imagedata/@r:id";
                    string vNs = "urn:schemas-microsoft-com:vml";
                    string rNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                    // MPRK resolves the v:imagedata id in this part's own relationships and
                    // returns the image file size.
                    string picId = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xPath, "w", xmlNsDef, "v", vNs, "r", rNs, "0", "0");
                    string relsFileName = FileSystemOperation.GetRelsFile(xmlFile);
                    string impRsNs = "http://schemas.openxmlformats.org/package/2006/relationships";
                    xPath = "r:Relationships/r:Relationship[@Id='" + picId + "']/@Target";
                    string pictFile = XMLHelper.GetXmlNodeTextByXPath(relsFileName, xPath, "r", impRsNs, "0", "0", "0", "0", "0", "0");
                    relsFileName = GetPartFile(relsFileName, pictFile);
                    ret = new FileSystemOperation().GetFileSize(relsFileName);
                    break;
                default:
                    break;
            }
            return ret;
        }

        
        //从表格单元格取信息
        private string GetCellValue(XmlNode cellNode, string propertyname, string longPath, string parYuanRange)
        {
            // Returned for codes with no case below.
            string ret = "NCEL";
            XmlNode tmpNode;
            switch (propertyname)
            {
                case "CETB":
                    // CETB reads the jc of the first paragraph found in the cell.
                    tmpNode = XMLHelper.GetSonNodeByXpath(cellNode, "w:p/w:pPr/w:jc", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "w:val");
                    break;
                case "CETC":
                    // CETC reads the cell's vertical alignment.
                    tmpNode = XMLHelper.GetSonNodeByXpath(cellNode, "w:tcPr/w:vAlign", "w",xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "w:val");
                    break;
                case "CETW":
                    // CETW reads the cell width from tcW.
                    tmpNode = XMLHelper.GetSonNodeByXpath(cellNode, "w:tcPr/w:tcW", "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "w:w");
                    break;
                case "MERG":
                    tmpNode = XMLHelper.GetSonNodeByXpath(cellNode, "w:tcPr/w:vMerge", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // MERG gives "1" when the cell has any vMerge.
                    ret = (tmpNode == null) ? "0" : "1";
                    break;
                case "MGST":
                    tmpNode = XMLHelper.GetSonNodeByXpath(cellNode, "w:tcPr/w:vMerge", "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    // MGST returns vMerge's w:val, "restart" on the first cell of a vertical
                    // merge.
                    ret = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "w:val");
                    break;
                case "PROP":
                    ret = XMLHelper.GetXmlStringByNode(cellNode);
                    break;
                case "TXML":
                    ret = GetXmlOuterValue(cellNode, longPath);
                    break;
                case "CETH":
                    // CETH reads the row height from the cell's parent w:tr.
                    tmpNode = XMLHelper.GetSonNodeByXpath(cellNode.ParentNode, "w:trPr/w:trHeight", "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "w:val");
                    break;
                case "CETE":
                    tmpNode = XMLHelper.GetSonNodeByXpath(cellNode, "w:tcPr/w:shd", "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    // CETE returns the cell shading's outer XML.
                    ret = XMLHelper.GetXmlStringOutByNode(tmpNode);
                    break;
                case "CBSL":
                case "CBSR":
                case "CBST":
                case "CBSB":
                case "CBWL":
                case "CBWR":
                case "CBWT":
                case "CBWB":
                case "CBCL":
                case "CBCR":
                case "CBCT":
                case "CBCB":
                    string type1 = "val";
                    // The third letter selects the attribute (S for val, W for sz, C for color)
                    // and the fourth the side, so CBWT reads tcBorders/top/@w:sz.
                    if (propertyname.Substring(2, 1) == "W") type1 = "sz";
                    if (propertyname.Substring(2, 1) == "C") type1 = "color";


                    string direct1 = "left";
                    if (propertyname.Substring(3, 1) == "R") direct1 = "right";
                    if (propertyname.Substring(3, 1) == "T") direct1 = "top";
                    if (propertyname.Substring(3, 1) == "B") direct1 = "bottom";
                    string xpath1 = "w:tcPr/w:tcBorders/w:" + direct1;

                    tmpNode = XMLHelper.GetSonNodeByXpath(cellNode, xpath1, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret =XMLHelper.GetTextAttrByNameAndNode(tmpNode, "w:"+ type1);
                    if (tmpNode == null || XMLHelper.ResultIsNULL(ret))
                    {
                        // Without a cell-level border, the query is rerun with "CELL" replaced by
                        // "TABL" in the original range, which reads the table's tblBorders through
                        // getTableValue; "CELL10203" becomes "TABL10203".
                        string newRegion = parYuanRange.Replace("CELL", "TABL");
                        ret = GetUserValue(newRegion, propertyname);
                    }
                    break;

            }
            return ret;
        }

        //获取表格属性
        private string getTableValue(string propertyname, string preXmlPath, int tblCount, int tRow, int tCol, string longPath)
        {
            // Returned for codes with no case below.
            string ret = "NoTableInfo";
            string xPath = "";
            string xmlFileName = this.zipFilePath + @"word/document.xml";
            XmlNode xmlNode = null;
            XmlNodeList xmlNodes = null;

            switch (propertyname)
            {
                case "TBCT":
                    // TBCT is the number of body-level tables.
                    ret = tblCount.ToString();
                    break;
                case "PROP":
                    xPath = preXmlPath;
                    xmlNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetXmlStringByNode(xmlNode);
                    break;
                case "TXML":
                    xPath = preXmlPath;
                    xmlNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w",xmlNsDef,  "0", "0", "0", "0", "0", "0");
                    ret = GetXmlOuterValue(xmlNode, longPath);
                    break;

                case "TBTW":
                    // TBTW returns the width of grid column tCol from tblGrid.
                    xPath = preXmlPath + @"/w:tblGrid/w:gridCol[" + tCol + @"]/@w:w";
                    ret = XMLHelper.GetXmlNodeTextByXPath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "COEQ": //相邻列比较
                    // COEQ compares the grid widths of columns tRow and tCol of the same table
                    // through TBTW queries. Table 1 with tRow 2 and tCol 3 builds "TABL10102" and
                    // "TABL10103" (rank 101, columns 02 and 03).
                    int tblNo = StringOper.ObjectToInt(StringOper.GetMidStr(preXmlPath, "[", "]"));
                    string leftRg = "TABL" + tblNo + "01" + StringOper.GetRightFixLength(tRow, 2);
                    string rightRg = "TABL" + tblNo + "01" + StringOper.GetRightFixLength(tCol, 2);
                    double colNum1 = StringOper.ObjectToNum(GetUserValue(leftRg, "TBTW"));
                    double colNum2 = StringOper.ObjectToNum(GetUserValue(rightRg, "TBTW"));
                    //防止两边为零
                    if (colNum1 == 0) colNum1 = 100;
                    //相差小于0.5%作为无法判断的_
                    double colNum3 = Math.Abs(colNum1 - colNum2);
                    // A difference under 10, or under 0.5% of the first width, gives "0";
                    // otherwise "1" when the first is wider and "-1" when narrower. A first width
                    // of 0 is replaced by 100 so the division is defined. 2000 against 2008 gives
                    // "0"; 2000 against 2500 gives "-1".
                    if (colNum3 < 10 || colNum3 / colNum1 < 0.005)
                    {
                        ret = "0";
                    }
                    else if (colNum1 > colNum2)
                    {
                        ret = "1";
                    }
                    else
                    {
                        ret = "-1";
                    }
                    break;
                case "TBTH":
                    // TBTH reads the height of row tRow.
                    xPath = preXmlPath + @"/w:tr[" + tRow + @"]/w:trPr/w:trHeight/@w:val";
                    ret = XMLHelper.GetXmlNodeTextByXPath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "COEH": //相邻行比较
                    tblNo = StringOper.ObjectToInt(StringOper.GetMidStr(preXmlPath, "[", "]"));
                    // COEH compares the heights of rows tRow and tCol (the column number serves as
                    // the second row) through "TABL1" plus row plus "01"; rows 2 and 4 give
                    // "TABL10201" and "TABL10401".
                    leftRg = "TABL" + tblNo + StringOper.GetRightFixLength(tRow, 2) + "01";
                    rightRg = "TABL" + tblNo + StringOper.GetRightFixLength(tCol, 2) + "01";
                    double rowNum1 = StringOper.ObjectToNum(GetUserValue(leftRg, "TBTH"));
                    double rowNum2 = StringOper.ObjectToNum(GetUserValue(rightRg, "TBTH"));
                    //防止两边为零
                    if (rowNum1 == 0) rowNum1 = 100;
                    //相差小于0.5%作为无法判断的_
                    double rowNum3 = Math.Abs(rowNum1 - rowNum2);
                    if (rowNum3 < 10 || rowNum3 / rowNum1 < 0.005)
                    {
                        ret = "0";
                    }
                    else if (rowNum1 > rowNum2)
                    {
                        ret = "1";
                    }
                    else
                    {
                        ret = "-1";
                    }
                    break;
                case "TBAL":
                    xPath = preXmlPath + @"/w:tblPr/w:jc/@w:val";
                    // TBAL reads the table's alignment.
                    ret = XMLHelper.GetXmlNodeTextByXPath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "HEAD":
                    //查找重复首行
                    xPath = preXmlPath + @"/w:tr/w:trPr/w:tblHeader";
                    // HEAD gives "1" when any row is marked as a repeating header row.
                    xmlNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (xmlNode == null)
                    {
                        ret = "0";
                    }
                    else
                    {
                        ret = "1";
                    }
                    break;
                case "BORD":
                    xPath = preXmlPath + @"/w:tblPr/w:tblBorders";
                    xmlNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // BORD returns the tblBorders XML.
                    ret = XMLHelper.GetXmlStringByNode(xmlNode);
                    break;
                case "CBSL":
                case "CBSR":
                case "CBST":
                case "CBSB":
                case "CBWL":
                case "CBWR":
                case "CBWT":
                case "CBWB":
                case "CBCL":
                case "CBCR":
                case "CBCT":
                case "CBCB":
                    string type1 = "val";
                    if (propertyname.Substring(2, 1) == "W") type1 = "sz";
                    if (propertyname.Substring(2, 1) == "C") type1 = "color";
                    string direct1 = "left";
                    if (propertyname.Substring(3, 1) == "R") direct1 = "right";
                    if (propertyname.Substring(3, 1) == "T") direct1 = "top";
                    if (propertyname.Substring(3, 1) == "B") direct1 = "bottom";
                    // Selects the border attribute node for the chosen side and returns it through
                    // GetXmlStringByNode.
                    xPath = preXmlPath + @"/w:tblPr/w:tblBorders/w:" + direct1 + @"/@w:" + type1;
                    xmlNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = XMLHelper.GetXmlStringByNode(xmlNode);
                    break;
                case "STYL":
                    xPath = preXmlPath + @"/w:tblPr/w:tblStyle";

                    xmlNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // STYL maps the table's tblStyle id to the style's display name.
                    string styleNoID = XMLHelper.GetTextAttrByNameAndNode(xmlNode, "w:val");

                    string docFileName = this.zipFilePath + @"word/styles.xml";
                    xPath = @"w:styles/w:style[@w:styleId='" + styleNoID + @"']/w:name/@w:val";
                    ret = XMLHelper.GetXmlNodeTextByXPath(docFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "TBTE":
                    xPath = preXmlPath + @"/w:tblPr/w:shd";
                    xmlNode = XMLHelper.GetXmlNodeByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // TBTE returns the table shading XML.
                    ret = XMLHelper.GetXmlStringByNode(xmlNode);
                    break;
                case "ROCT":
                    xPath = preXmlPath + @"/w:tr";
                    // ROCT counts the rows directly under the table; COCT below counts the cells
                    // in row tRow.
                    xmlNodes = XMLHelper.GetXmlNodeListByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = xmlNodes.Count.ToString();
                    break;
                case "COCT":
                    xPath = preXmlPath + @"/w:tr[" + tRow + @"]/w:tc";
                    xmlNodes = XMLHelper.GetXmlNodeListByXpath(xmlFileName, xPath, "w", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    ret = xmlNodes.Count.ToString();
                    break;

            }
            return ret;
        }
        //得到当前图片列表
        public string GetWordShap(string path)
        {
            // Builds a tab-separated report whose Chinese headings stand for sequence number, CID
            // (drawId), B name (drawName, searched by SHAPB), A original name (drawPicName,
            // searched by SHAPA), paragraph number and wrap type.
            StringBuilder result = new StringBuilder();
            result.Append("序号");
            result.Append("\t");
            result.Append("CID");
            result.Append("\t");
            result.Append("B图名");
            result.Append("\t");
            result.Append("A原名");
            result.Append("\t");
            result.Append("段落号");
            result.Append("\t");
            result.Append("环绕方式");
            result.Append("\r\n");
            //局部变量打开文件
            if (!FileOpen(path)) return "错误！";
           
            //图表ID获取值
            if (docDrawings == null) docDrawings = GetDrawings(this.zipFilePath + @"word/document.xml");
            // docDrawings is built from document.xml only while it is still null on this instance.
            for (int i = 0; docDrawings != null && i < docDrawings.Length; i++)
            {
                result.Append(i + 1); result.Append("\t");
                result.Append(docDrawings[i].drawId); result.Append("\t");
                result.Append(docDrawings[i].drawName); result.Append("\t");
                result.Append(docDrawings[i].drawPicName); result.Append("\t");
                result.Append(docDrawings[i].drawParaNo); result.Append("\t");
                result.Append(docDrawings[i].drawWrapType); result.Append("\r\n");
            }
            
            // The working folder is removed once the report text is built.
            FileClose();
            
            return result.ToString();
        }
        //取当前引用
        public string GetMemo(string path,string pRange,string pProperty)
        {
            //打开文件
            if (!FileOpen(path)) return "错误！";
            // A single query between FileOpen and FileClose; a failed open returns a fixed error
            // text.
            string result = GetUserValue(pRange, pProperty);
            FileClose();
            return result;
        }

        //取某个文件指定的多个引用内容列表
        
        private List<string> GetUserDataList(List<Models.PingFenItem> paraPingItemList, string path)
        {
            //打开文件
            if (!FileOpen(path)) return StringOper.InitListByStr(paraPingItemList.Count,errInfo);
            // Results come back in the same order as the items. On a failed open, InitListByStr
            // gives one copy of errInfo per item instead.
            List<string> dataList = new List<string>();
            string retStr;
            foreach (Models.PingFenItem tmpPingItem in paraPingItemList)
            {
                retStr = GetUserValue(tmpPingItem.pRange, tmpPingItem.pProperty);
                dataList.Add(retStr);
            }

            // One FileClose after the whole batch, so every item reads the same unzipped parts.
            FileClose();
            return dataList;
        }
        /// <summary>
        /// 根据分数项目字符串返回文件中所有结果
        /// </summary>
        public List<string> GetUserDataListByItemString(string path,string pingItemString, char split = '◎')
        {
            // The items are parsed from one string split at the separator, '◎' by default, before
            // the file is opened.
            List<Models.PingFenItem> pingList = Models.PingFenItem.GetPingItemListByStr(pingItemString,split);           
            return GetUserDataList(pingList, path);
        }


        //解压工作文件夹
        private string zipFilePath = "";

        //段落(最多可能2000余个段落)
        private Paragraph[] paragraphs=null;

        //本文档所有图表
        private Drawing[] docDrawings = null;

        //错误信息返回
        private string errInfo = "不明错误";

        //将状态设为全局变量
        private int regState = 0;

        /// <summary>
        /// One section's properties as read by GetSectPr, mostly raw attribute strings, plus its
        /// node and text.
        /// </summary>
        private class SectPr
        {
            /// <summary>
            /// null for the placeholder section of a document without any sectPr.
            /// </summary>
            public XmlNode SectNode { get; set; }

            /// <summary>
            /// Zero-based, in w:sectPr document order.
            /// </summary>
            public int sectNO { get; set; }
            /// <summary>
            /// The section's text as split by GetSectTxtList, or a fixed message when that list ran
            /// short.
            /// </summary>
            public string sectText { get; set; }
            /// <summary>
            /// May be the same object as the previous section's Header when this section defines no
            /// header reference.
            /// </summary>
            public HFReference Header { get; set; }
            public HFReference Footer { get; set; }
            /// <summary>
            /// Read from w:code or inferred in GetSectPr from width and height.
            /// </summary>
            public string pgSzCode { get; set; }
            public string pgSzW { get; set; }
            public string pgSzH { get; set; }
            public string pgSzOrient { get; set; }
            public string pgMarT { get; set; }
            public string pgMarR { get; set; }
            public string pgMarB { get; set; }
            public string pgMarL { get; set; }
            public string pgMarHead { get; set; }
            public string pgMarFoot { get; set; }
            public string pgMarGutter { get; set; }
            public string pgMarAtTop { get; set; }
            public string colsNum { get; set; }
            public string colsSpace { get; set; }

            public string colsWidth { get; set; }
            public string colsSep { get; set; }
            public string titlePg { get; set; }
            public string docGridType { get; set; }
            public string docGridLinePitch { get; set; }
            /// <summary>
            /// Outer XML of w:pgNumType.
            /// </summary>
            public string pgNumType { get; set; }
            public string pgNumFmt { get; set; }
            public string pgNumStart { get; set; }
            
            /// <summary>
            /// The border element's XML, or "none" when the section has no page borders.
            /// </summary>
            public string pgBordersLeft { get; set; }
            public string pgBordersRight { get; set; }
            public string pgBordersTop { get; set; }
            public string pgBordersBottom { get; set; }
            
        }
        //页眉页脚定义
        private class HFReference
        {
            /// <summary>
            /// Relationship ids of the default, first-page and even-page parts, resolved in
            /// document.xml's relationships by GetReference.
            /// </summary>
            public string RDefault { get; set; }
            public string RFirst { get; set; }
            public string REven { get; set; }
        }


        //段落
        private class Paragraph
        {
            //段落文本
            public string paraText { get; set; }
            //段落节点
            public XmlNode paraNode { get; set; }
            
            /// <summary>
            /// 1-based number of the body paragraph among paragraphs with a drawing, or 0 when it
            /// has none.
            /// </summary>
            public int picNo { get; set; }

            /// <summary>
            /// Zero-based section number counted by GetParagraphs.
            /// </summary>
            public int sectNO { get; set; }
        }

        //图片
        private class Drawing
        {
            //图号
            public int drawId { get; set; }
            //段落号
            public int drawParaNo { get; set; }
            //图片名
            public string drawName { get; set; }
            //图片文字描述
            public string drawPicName { get; set; }
            //图片节点
            public XmlNode drawNode { get; set; }
            //环绕方式
            public string drawWrapType { get; set; }

            //段落展开方式 anchor, inline, pict
            public string drawAnchorType { get; set; }

        }
    }
}
