/*
 * Answers property queries about a PowerPoint .pptx package by unzipping it into a temporary
 * folder beside the file and reading its XML parts with XPath. The query methods run FileOpen,
 * which extracts the package, checks for ppt/presentation.xml and builds the ordered slide list,
 * then one or more GetUserValue calls, then FileClose, which deletes the folder. GetUserValue
 * decodes a compact range string to pick a master, layout or slide and a target kind (slide,
 * shape, animation effect, table, SmartArt, presentation, file or raw part), then hands a
 * four-letter property code to the matching Get*Info reader. The extraction path, slide list,
 * layout cache and regState are instance fields shared by every step, so one instance serves one
 * package at a time and queries only make sense between FileOpen and FileClose. Many lookup misses
 * come back as marker strings such as NOSHAPE or NULL_Slide rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;

using Common;
using Models;

namespace ValriNo
{
    /// <summary>
    /// Holds one extracted package at a time in its fields; each public query opens, reads and
    /// closes, so an instance is reused one call after another.
    /// </summary>
    public class ReadPptx
    {
        /// <summary>
        /// PresentationML main namespace, registered as prefix p in the XPath calls; in every
        /// XMLHelper call the arguments after the XPath are prefix/namespace pairs, with "0"
        /// filling the unused pairs.
        /// </summary>
        private const string xmlNsDef = "http://schemas.openxmlformats.org/presentationml/2006/main";
        /// <summary>
        /// DrawingML main namespace, prefix a, for text runs, fills, transforms, pictures and
        /// tables.
        /// </summary>
        private const string xmlNsA = "http://schemas.openxmlformats.org/drawingml/2006/main";
        /// <summary>
        /// Office relationships namespace, prefix r, for r:id and r:embed attributes on slide
        /// content; the .rels parts themselves use the package relationships namespace, declared
        /// locally where they are read.
        /// </summary>
        private const string xmlNsR = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        #region Private Variable

        /// <summary>
        /// Root of the extraction folder, ending in '/' once FileOpen has set it; part paths are
        /// built by appending package-relative names such as ppt/presentation.xml.
        /// </summary>
        private string zipFilePath = "";
        /// <summary>
        /// Slides in presentation order from GetSlides; null when sldIdLst is empty or could not be
        /// read.
        /// </summary>
        private ReadPptx.Slide[] pptSlides = null; //幻灯片XML数组
        /// <summary>
        /// Lazily filled cache from GetLOSlides; FileOpen clears it so layouts of an earlier
        /// package are not served from the cache.
        /// </summary>
        private ReadPptx.Slide[] layoutSlides = null;//版式XML数组
        /// <summary>
        /// Message returned per item by GetUserDataList when FileOpen fails; FileOpen and the slide
        /// readers overwrite the default text.
        /// </summary>
        private string errInfo = "不明错误";
        /// <summary>
        /// Value read from CheckFile on each FileOpen and passed to every getfunString call that
        /// suffixes a result.
        /// </summary>
        private int regState = 0;
        #endregion

        /// <summary>
        /// Extracts the package and loads the slide list, returning false after deleting the folder
        /// when ppt/presentation.xml is missing. Must run before GetUserValue, since zipFilePath,
        /// pptSlides and regState all come from here.
        /// </summary>
        private bool FileOpen(String pptFileName)
        {

            regState = new CheckFile().getWinFileString();
            //解压到的目录
            zipFilePath = Path.GetDirectoryName(pptFileName);
            // Builds a fresh sibling folder: for C:\work\a.pptx opened at 12:34:56 it becomes
            // C:/work/PPTX3456 plus the InitRandNum(15) part plus '/'. The minute-second stamp and
            // random part make a clash between repeated opens of the same file unlikely.
            zipFilePath = zipFilePath.Replace(@"\", "/") + "/PPTX" + DateTime.Now.ToString("mmss") + StringOper.InitRandNum(15) + "/";
            // Unpacks the whole package; every later reader works on these files on disk.
            new FileSystemOperation().UnZipFile(pptFileName, zipFilePath);
            String presentation = zipFilePath + "ppt/presentation.xml";
            // Without presentation.xml the package cannot be read as a presentation, so the
            // extracted folder is removed before failure is reported.
            if (!File.Exists(presentation))
            {
                errInfo = "presentation错误";
                FileClose();
                return false;
            }
            // Clears the layout cache before anything can call GetLOSlides for this package.
            layoutSlides = null;
            // pptSlides can be null here when no sldId entries exist; FileOpen still reports
            // success in that case.
            pptSlides = GetSlides();
            return true;
        }
        /// <summary>
        /// Deletes the extraction folder; zipFilePath keeps its old value afterwards.
        /// </summary>
        private void FileClose()
        {
            FileSystemOperation.DeleteFile(zipFilePath);
        }

        /// <summary>
        /// Resolves a relationship target against its .rels file through GetTargetFile and keeps
        /// the result only when its full path lies inside the extraction folder. Targets that
        /// resolve elsewhere, and paths GetFullPath rejects, yield an empty string, which callers
        /// then pass on as a file name.
        /// </summary>
        private String GetPartFile(String relFile, String target) //关系目标须位于解压目录内
        {
            String partFile = FileSystemOperation.GetTargetFile(relFile, target);
            if (String.IsNullOrEmpty(partFile)) return partFile;
            try
            {
                // zipFilePath ends in '/', so basePath keeps a trailing separator and a sibling
                // folder such as PPTX3456abc2 cannot pass as a prefix of PPTX3456abc; case is
                // ignored in the comparison.
                String basePath = Path.GetFullPath(zipFilePath);
                String fullPath = Path.GetFullPath(partFile);
                if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)) return "";
            }
            catch (Exception)
            {
                return "";
            }
            return partFile;
        }

        /// <summary>
        /// Builds the slide list in sldIdLst order: each p:sldId gives the numeric slide id, and
        /// its r:id is looked up in presentation.xml.rels to find the slide part. sldNo is the
        /// 1-based position in that list, which is the order the slides are shown in.
        /// </summary>
        private ReadPptx.Slide[] GetSlides() //获得所有Slides文件
        {
            String xmlFile = zipFilePath + "ppt/presentation.xml";
            String xPath = "p:presentation/p:sldIdLst/p:sldId";
            // A null list means the file or query failed; an empty list is handled after the loop.
            XmlNodeList ndsSlide = XMLHelper.GetXmlNodeListByXpath(xmlFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
            if (ndsSlide == null)
            {
                errInfo = "presentation—Slides错误";
                return null;
            }
            ReadPptx.Slide[] curSlides = new ReadPptx.Slide[ndsSlide.Count];
            // From here xmlFile names the presentation's .rels part, not presentation.xml.
            xmlFile = FileSystemOperation.GetRelsFile(xmlFile);
            //<Relationship Id="rId2" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/slide" Target="slides/slide1.xml"/>
            String ndsXmlNs = "http://schemas.openxmlformats.org/package/2006/relationships";
            for (int i = 0; i < ndsSlide.Count; i++)
            {
                curSlides[i] = new ReadPptx.Slide();
                curSlides[i].sldNo = i + 1;
                curSlides[i].sldId = XMLHelper.GetTextAttrByNameAndNode(ndsSlide[i], "id");
                String rId = XMLHelper.GetTextAttrByNameAndNode(ndsSlide[i], "r:id");
                // The rId is spliced into the XPath, e.g. rId2 gives
                // r:Relationships/r:Relationship[@Id='rId2']/@Target, whose value such as
                // slides/slide1.xml is relative to the ppt folder.
                xPath = "r:Relationships/r:Relationship[@Id='" + rId + "']/@Target";
                String tgtFile = XMLHelper.GetXmlNodeTextByXPath(xmlFile, xPath, "r", ndsXmlNs, "0", "0", "0", "0", "0", "0");
                curSlides[i].sldFile = GetPartFile(xmlFile, tgtFile);
                // Collapses a doubled ppt folder segment in the resolved path, in both its single-
                // and double-backslash forms, so sldFile names the real part.
                curSlides[i].sldFile = curSlides[i].sldFile.Replace(@"\ppt\\ppt\", @"\ppt\");
                curSlides[i].sldFile = curSlides[i].sldFile.Replace(@"\ppt\ppt\", @"\ppt\");
            }
            // An empty sldIdLst yields null rather than an empty array, the same value a read
            // failure gives.
            if (ndsSlide.Count == 0) return null;
            return curSlides;
        }
        /// <summary>
        /// Lists layouts from the relationships of slideMaster1 only and caches them in
        /// layoutSlides. For each layout, sldNo is the number in its rId and sldId is its cSld
        /// name, so layout lookups by number follow relationship ids, not file names.
        /// </summary>
        private ReadPptx.Slide[] GetLOSlides() //获得版式的Slides文件
        {
            // Built once per FileOpen; later calls reuse the list.
            if (layoutSlides != null) return layoutSlides;
            //<Relationship Id="rId1" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideLayout" Target="../slideLayouts/slideLayout1.xml"/>
            String xmlFile = zipFilePath + "ppt/slideMasters/_rels/slideMaster1.xml.rels";
            String ndsXmlNs = "http://schemas.openxmlformats.org/package/2006/relationships";
            // Only relationships whose Target contains slideLayouts are taken; the master's theme
            // and other parts are listed in the same file.
            String xPath = "rs:Relationships/rs:Relationship[contains(@Target,'slideLayouts')]";
            XmlNodeList ndsSlide = XMLHelper.GetXmlNodeListByXpath(xmlFile, xPath, "rs", ndsXmlNs, "0", "0", "0", "0", "0", "0");
            if (ndsSlide == null)
            {
                errInfo = "presentation—Slides错误";
                return null;
            }
            ReadPptx.Slide[] curSlides = new ReadPptx.Slide[ndsSlide.Count];
            for (int i = 0; i < ndsSlide.Count; i++)
            {
                curSlides[i] = new ReadPptx.Slide();
                String tmId = XMLHelper.GetTextAttrByNameAndNode(ndsSlide[i], "Id");  // rId1
                curSlides[i].sldNo = StringOper.ObjectToInt(tmId.Replace("rId", "")); //1
                String tgtFile = XMLHelper.GetTextAttrByNameAndNode(ndsSlide[i], "Target"); // ../slideLayouts/slideLayout1.xml
                curSlides[i].sldFile = GetPartFile(xmlFile, tgtFile);
                // The layout's display name, read from its own part, becomes sldId so N selectors
                // can find layouts by name.
                xPath = "//p:cSld/@name";
                curSlides[i].sldId = XMLHelper.GetXmlNodeTextByXPath(curSlides[i].sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
            }
            // As with slides, no matching relationships yields null.
            if (ndsSlide.Count == 0) return null;
            return curSlides;
        }
        /// <summary>
        /// First slide whose sldNo matches, or null; for layouts sldNo is the rId number, so a gap
        /// in the numbering gives null.
        /// </summary>
        private ReadPptx.Slide GetSlideByNo(int sldNo, ReadPptx.Slide[] pSlides)
        {
            foreach (ReadPptx.Slide ts in pSlides)
            {
                if (ts.sldNo == sldNo) return ts;
            }
            return null;
        }
        /// <summary>
        /// Exact string match on sldId: the numeric id for slides, the cSld name for layouts.
        /// </summary>
        private ReadPptx.Slide GetSlideById(String sldId, ReadPptx.Slide[] pSlides)
        {
            foreach (ReadPptx.Slide ts in pSlides)
            {
                if (ts.sldId == sldId) return ts;
            }
            return null;
        }

        /// <summary>
        /// Reads the top-level shapes of one slide, layout or master part in document order,
        /// classifies each, supplies a name when none is stored, reads its text and, for pictures,
        /// its image path and size, then drops marker and empty footer/date shapes. spNo is
        /// assigned before the drop, so afterwards spNo and array position can differ.
        /// </summary>
        private ReadPptx.Shape[] GetShapes(String tmpFileName)
        {
            // Only direct children of spTree are taken, so shapes inside a group are not listed on
            // their own; the group appears once as GrpSp.
            String xPath = "//p:cSld/p:spTree/p:sp|//p:cSld/p:spTree/p:pic|//p:cSld/p:spTree/p:grpSp|//p:cSld/p:spTree/p:graphicFrame";
            String curText;
            XmlNodeList ndsSlideShape = XMLHelper.GetXmlNodeListByXpath(tmpFileName, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
            // Null reaches callers as NOSHAPES; an empty node list gives an empty array instead.
            if (ndsSlideShape == null) return null; //错误或幻灯片中无Shape;
            List<ReadPptx.Shape> tarShapes = new List<ReadPptx.Shape>();  //每个幻灯片文件的Shape列表
            for (int i = 0; i < ndsSlideShape.Count; i++)
            {
                tarShapes.Add(new ReadPptx.Shape());
                tarShapes[i].spNo = i + 1;
                tarShapes[i].slideFileName = tmpFileName;
                tarShapes[i].spNode = ndsSlideShape[i];
                // Pic is the fallback: of the four element names the XPath selects, only p:pic is
                // not tested below.
                tarShapes[i].spType = "Pic";
                if (ndsSlideShape[i].LocalName == "sp") tarShapes[i].spType = "Sp";
                if (ndsSlideShape[i].LocalName == "grpSp") tarShapes[i].spType = "GrpSp";
                if (ndsSlideShape[i].LocalName == "graphicFrame") tarShapes[i].spType = "GraphicFrame";

                // The type strings are spelled so this builds the real element name: Sp gives
                // p:nvSpPr, Pic p:nvPicPr, GrpSp p:nvGrpSpPr, GraphicFrame p:nvGraphicFramePr.
                xPath = "p:nv" + tarShapes[i].spType + "Pr/p:cNvPr";
                XmlNode ndTem = XMLHelper.GetSonNodeByXpath(ndsSlideShape[i], xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                tarShapes[i].spId = XMLHelper.GetTextAttrByNameAndNode(ndTem, "id");
                tarShapes[i].spName = XMLHelper.GetTextAttrByNameAndNode(ndTem, "name");
                // Fallback names for unnamed shapes; later assignments override earlier ones, so
                // an Sp with a preset geometry ends as AutoShape plus its prst even if it is
                // marked fromWordArt. Example: the fourth node, an unnamed Sp with prst rect,
                // becomes AutoShape rect.
                if (XMLHelper.ResultIsNULLOrSpace(tarShapes[i].spName))
                {
                    if (tarShapes[i].spType == "Sp") tarShapes[i].spName = "Rectangle " + tarShapes[i].spNo;
                    xPath = "p:txBody/a:bodyPr/@fromWordArt";
                    curText = XMLHelper.GetSonStringByXpath(tarShapes[i].spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    if (curText == "1") tarShapes[i].spName = "WordArt " + tarShapes[i].spNo;
                    if (tarShapes[i].spType == "Pic") tarShapes[i].spName = "Picture " + tarShapes[i].spNo;
                    if (tarShapes[i].spType == "Sp")
                    {
                        xPath = "p:spPr/a:prstGeom/@prst";
                        curText = XMLHelper.GetSonStringByXpath(tarShapes[i].spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        if (!XMLHelper.ResultIsNULLOrSpace(curText)) tarShapes[i].spName = "AutoShape " + curText;
                    }

                }
                ndTem = XMLHelper.GetSonNodeByXpath(ndsSlideShape[i], "p:txBody", "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                // Text of the whole txBody as ReadNodeText renders it with an empty separator.
                tarShapes[i].spText = XMLHelper.ReadNodeText(ndTem, "");
                xPath = "p:blipFill/a:blip/@r:embed";
                // -1 marks shapes without an embedded image; GetShapeBySize substring-matches this
                // field.
                tarShapes[i].spSize = "-1";
                String xmlRecId = XMLHelper.GetSonStringByXpath(ndsSlideShape[i], xPath, "p", xmlNsDef, "a", xmlNsA, "r", xmlNsR, "0", "0");
                // For a picture the embed id is resolved through this part's own .rels file, and
                // spSize becomes the image path followed by the GetPicSizeStr text, so size
                // searches can match either part.
                if (!XMLHelper.ResultIsNULLOrSpace(xmlRecId)) //图片
                {
                    String relFile = FileSystemOperation.GetRelsFile(tmpFileName);
                    String xmlNS = "http://schemas.openxmlformats.org/package/2006/relationships";
                    xPath = "r:Relationships/r:Relationship[@Id='" + xmlRecId + "']/@Target";
                    String curTarget = XMLHelper.GetXmlNodeTextByXPath(relFile, xPath, "r", xmlNS, "0", "0", "0", "0", "0", "0");
                    String picFile = GetPartFile(relFile, curTarget);
                    tarShapes[i].spSize = picFile + new FileSystemOperation().GetPicSizeStr(picFile);
                }
            }
            List<ReadPptx.Shape> retShapes = new List<ReadPptx.Shape>();
            foreach (ReadPptx.Shape ts in tarShapes)
            {
                // Shapes whose text holds this fixed marker string are left out of every lookup
                // and count built on GetShapes.
                if (ts.spText != null && ts.spText.IndexOf("Created with Aspose.Slides") >= 0) continue; //注释
                // Date and footer placeholders whose text reduces to a lone <br> after DelSpace
                // count as empty and are dropped; filled ones stay.
                if (StringOper.DelSpace(ts.spText) == "<br>" && ts.spName.IndexOf("Date Placeholder") >= 0 && ts.spType == "Sp") continue; //空图层
                if (StringOper.DelSpace(ts.spText) == "<br>" && ts.spName.IndexOf("Footer Placeholder") >= 0 && ts.spType == "Sp") continue; //空图层
                retShapes.Add(ts);

            }
            return retShapes.ToArray();
        }
        /// <summary>
        /// Exact match on the cNvPr id string; the first shape wins.
        /// </summary>
        private ReadPptx.Shape GetShapeById(String spId, ReadPptx.Shape[] shapes)
        {
            foreach (ReadPptx.Shape ts in shapes)
            {
                if (ts.spId == spId) return ts;
            }
            return null;
        }
        /// <summary>
        /// Case-insensitive substring match on spName, first in shape order: searching title finds
        /// Title 1 and also Subtitle 2, whichever comes first.
        /// </summary>
        private ReadPptx.Shape GetShapeByName(String spName, ReadPptx.Shape[] shapes)
        {
            foreach (ReadPptx.Shape ts in shapes)
            {
                if (ts.spName.ToUpper().IndexOf(spName.ToUpper()) >= 0) return ts;
            }
            return null;
        }
        /// <summary>
        /// Case-insensitive substring match on the shape text; the first shape whose text contains
        /// the value wins.
        /// </summary>
        private ReadPptx.Shape GetShapeByText(String spText, ReadPptx.Shape[] shapes)
        {
            foreach (ReadPptx.Shape ts in shapes)
            {
                if (ts.spText.ToUpper().IndexOf(spText.ToUpper()) >= 0) return ts;
            }
            return null;
        }
        /// <summary>
        /// Case-sensitive substring match on the path-plus-size string from GetShapes; non-pictures
        /// hold -1, so a search for 1 can also match them.
        /// </summary>
        private ReadPptx.Shape GetShapeBySize(String spSize, ReadPptx.Shape[] shapes)
        {
            foreach (ReadPptx.Shape ts in shapes)
            {
                if (ts.spSize.IndexOf(spSize) >= 0) return ts;
            }
            return null;
        }

        /// <summary>
        /// Compares types ignoring case and outer spaces, so pic matches Pic; returns the first
        /// match.
        /// </summary>
        private ReadPptx.Shape GetShapeByType(String spType, ReadPptx.Shape[] shapes)
        {
            foreach (ReadPptx.Shape ts in shapes)
            {
                if (ts.spType.ToUpper().Trim() == spType.ToUpper().Trim()) return ts;
            }
            return null;
        }

        /// <summary>
        /// Same comparison as GetShapeByType, but keeps every match in shape order.
        /// </summary>
        private List<ReadPptx.Shape> GetShapeListByType(String spType, ReadPptx.Shape[] shapes)
        {
            List<Shape> retShapes = new List<Shape>();
            foreach (ReadPptx.Shape ts in shapes)
            {
                if (ts.spType.ToUpper().Trim() == spType.ToUpper().Trim()) retShapes.Add(ts);
            }
            return retShapes;
        }

        /// <summary>
        /// Collects the effect-level cTn nodes of the part's main animation sequence and copies
        /// their preset attributes, target shape id, duration and delay. timNo is the 1-based order
        /// of those nodes, which MSQC selectors index by wordNo.
        /// </summary>
        private ReadPptx.Timing[] GetTimings(String tmpFileName)
        {
            // The path walks the root par, the main seq, a click-group par and two more par levels
            // to the cTn that carries presetID and presetClass; effects nested any other way are
            // not seen.
            String xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:seq/p:cTn/p:childTnLst/p:par/p:cTn/p:childTnLst/p:par/p:cTn/p:childTnLst/p:par/p:cTn";
            XmlNodeList ndsCTn = XMLHelper.GetXmlNodeListByXpath(tmpFileName, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
            if (ndsCTn == null) return null; //错误或问说中无Timings;
            ReadPptx.Timing[] curTimings = new ReadPptx.Timing[ndsCTn.Count];
            for (int i = 0; i < ndsCTn.Count; i++)
            {
                curTimings[i] = new ReadPptx.Timing();
                curTimings[i].timNo = i + 1;
                curTimings[i].timNode = ndsCTn[i];
                curTimings[i].presetSubtype = XMLHelper.GetTextAttrByNameAndNode(ndsCTn[i], "presetSubtype");
                curTimings[i].presetClass = XMLHelper.GetTextAttrByNameAndNode(ndsCTn[i], "presetClass");
                curTimings[i].presetID = XMLHelper.GetTextAttrByNameAndNode(ndsCTn[i], "presetID");
                // start holds nodeType, the attribute that tells click, with-previous and
                // after-previous effects apart.
                curTimings[i].start = XMLHelper.GetTextAttrByNameAndNode(ndsCTn[i], "nodeType");

                // p:* lets any behaviour element under the effect supply the target; the first
                // match gives spid.
                xPath = "p:childTnLst/p:*/p:cBhvr/p:tgtEl/p:spTgt/@spid";
                curTimings[i].spid = XMLHelper.GetSonStringByXpath(ndsCTn[i], xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");

                // Only children whose name contains anim supply the duration, so an effect built
                // only from set elements gets none here.
                xPath = "p:childTnLst/p:*[contains(name(),'anim')]/p:cBhvr/p:cTn/@dur";  //anim:动画  cmd:
                curTimings[i].dur = XMLHelper.GetSonStringByXpath(ndsCTn[i], xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");

                // Delay of the effect's start condition, as stored in milliseconds.
                xPath = "p:stCondLst/p:cond/@delay";
                curTimings[i].delay = XMLHelper.GetSonStringByXpath(ndsCTn[i], xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
            }
            return curTimings;
        }
        /// <summary>
        /// First timing aimed at the shape id; a shape with several effects only ever yields its
        /// earliest one here.
        /// </summary>
        private ReadPptx.Timing GetTimingBySpid(String spid, Timing[] curTimings)
        {
            foreach (ReadPptx.Timing ts in curTimings)
            {
                if (ts.spid == spid)
                    return ts;
            }
            return null;
        }

        /// <summary>
        /// Central query: decodes a range, picks the part to read and dispatches the property code.
        /// In tmpRange, chars 0-3 are the target kind, char 4 a selector letter or the first digit
        /// of a slide number, chars 4-5 the slide number and chars 6-7 a word number (wordNo) used
        /// as shape, effect or table index. rangeFirst, the rest after '|', is passed on as an
        /// extra path or search text. Example: SHAP0203 reads the third shape of slide 2.
        /// </summary>
        private String GetUserValue(String parYuanRange, String propertyname0)
        {
            // Returned when the range is too short or the kind code is unknown.
            String retYuanValue = "NONE";
            // tmpRange and rangeFirst come from splitting the trimmed range at '|' with the
            // StringOper helpers; parYuanRange itself is reused untrimmed by the D selector and
            // the TABL, SMAT and FILE kinds.
            String tmpRange = StringOper.GetLeftStr(parYuanRange.Trim(), "|");
            String rangeFirst = StringOper.GetRightStrDel(parYuanRange.Trim(), "|");
            // Property codes are compared in upper case, so spno and SPNO are the same query.
            String parYuanFirst = propertyname0.Trim().ToUpper();
            // At least the four-letter kind plus two selector characters are needed.
            if (tmpRange.Length < 6)
                return retYuanValue;
            String secondYuanType = tmpRange.Substring(0, 4);
            // For a plain slide selector such as 02 this is the slide number; the M, L, N and C
            // branches read their own characters instead.
            int secondYuanNo = StringOper.ObjectToInt(tmpRange.Substring(4, 2));
            //范围格式：234+范围+指标+范围值
            //SPNO=-1;SPTP=-1;NVTP=-1;NAME=-1;SPID=-1;SIZE=-1;SPTO=-1;TEXT=-1;TXFN=-1;TXFS=-1;PFLS=-1;TXFC=-1;TXGC=-1;TXSD=-1;TXSA=-1;
            //TXFB=-1;TXFI=-1;TXUL=-1;HYAD=-1;HYTX=-1;HYAL=-1;BCHA=-1;BNUM=-1;BCNM=-1;LOLF=-1;LOTP=-1;LOWD=-1;LOHG=-1;LROT=-1;FMFC=-1;
            //FMGC=-1;FMFT=-1;FMLC=-1;GRAY=-1;ADIN=-1;ADOT=-1;ADST=-1;ADNU=-1;ADBK=-1;ADFL=-1;ADFS=-1;ADRP=-1;ADVL=-1;ADMT=-1;ADXR=-1;ADXL=-1;GRUP=-1;
            //MSQC=-1;SMDA=-1;SMDM=-1;SMLO=-1;SMQS=-1;SMCS=-1;SFDM=-1;SFLO=-1;SFQS=-1;SFCS=-1;EFCT=-1;HYMO=-1

            ReadPptx.Slide curSlide = null;
            // Only char 4 decides the branch; any character other than M, L, N or C falls to the
            // slide branch, which is how a numeric selector like 02 picks a slide.
            String curYuanType = tmpRange.Substring(4, 1);
            // Master: char 5 is the master file digit, so SLIDM2 reads
            // ppt/slideMasters/slideMaster2.xml; the Slide object is built here rather than looked
            // up, with sldNo fixed at 1.
            if (curYuanType == "M")
            {
                //curYuanType == "M" 代表Master  页码1-8
                curSlide = new Slide() { sldFile = zipFilePath + "ppt/slideMasters/slideMaster" + tmpRange.Substring(5, 1) + ".xml", sldId = tmpRange.Substring(5, 1), sldNo = 1 }; //参数空关系122
            }
            else if (curYuanType == "L") //L
            {
                //curYuanType == "L" 代表Layout
                layoutSlides = GetLOSlides();
                // Layout: char 5 picks the layout, clamped into 1..layout count; because
                // GetSlideByNo compares it with rId numbers, a clamped value can still miss and
                // end as NULL_Slide.
                if (layoutSlides == null || layoutSlides.Length < 1) return "NULL_Layout";
                secondYuanNo = StringOper.ObjectToInt(tmpRange.Substring(5, 1));
                if (secondYuanNo < 1) secondYuanNo = 1;
                if (secondYuanNo > layoutSlides.Length) secondYuanNo = layoutSlides.Length;
                curSlide = GetSlideByNo(secondYuanNo, layoutSlides);
            }
            else if (curYuanType == "N" || curYuanType == "C")
            {
                //N返回关系id  C返回内容
                String rId = StringOper.GetLeftStr(rangeFirst, "|");
                // For N and C, the text before the next '|' in rangeFirst is the id and the
                // remainder becomes rangeFirst for the property reader; e.g. SLIDC000|256|x looks
                // up slide id 256 and passes x on. The 000 only pads tmpRange past the
                // six-character minimum.
                rangeFirst = StringOper.GetRightStrDel(rangeFirst, "|");
                if (curYuanType == "N")
                {
                    layoutSlides = GetLOSlides();
                    if (layoutSlides == null) return "NULL_Layout";
                    // N finds a layout by its cSld name.
                    curSlide = GetSlideById(rId, layoutSlides);
                }
                else
                {
                    // C finds a slide by its numeric id from sldIdLst.
                    curSlide = GetSlideById(rId, pptSlides);
                }
            }
            else
            {
                //curYuanType == "S" 代表Slide
                if (secondYuanNo > pptSlides.Length) return "NOSlide*" + secondYuanNo; //参数错误176
                // Slide numbers above the slide count were rejected just above as NOSlide plus the
                // number; 00, or any value at or below zero, falls back to slide 1.
                if (secondYuanNo <= 0) secondYuanNo = 1; //"当前幻灯片"改为编号0！
                // pptSlides is indexed by position, so slide 3 is pptSlides[2].
                curSlide = pptSlides[secondYuanNo - 1];
            }
            // Catches a lookup miss from any branch above.
            if (curSlide == null) return "NULL_Slide";
            int wordNo = 1;
            // wordNo comes from chars 6-7 when present and is raised to at least 1; for SHAP0203
            // it is 3, and the getfunString calls below then receive wordNo + 5, here 8.
            if (!(tmpRange.Length < 8)) wordNo = StringOper.ObjectToInt(tmpRange.Substring(6, 2));
            if (wordNo < 1) wordNo = 1;
            switch (secondYuanType)
            {
                // SLID: slide-level property of the chosen slide, layout or master, with the
                // getfunString suffix appended.
                case "SLID":
                    retYuanValue = GetSlideInfo(curSlide, parYuanFirst, rangeFirst) + CheckFile.getfunString(wordNo + 5, regState);
                    break;
                case "SHAP":
                    // SHAP needs at least 8 characters: char 6 chooses how the shape is found and
                    // chars from 7 on are the search value.
                    if (tmpRange.Length < 8) return "NOSHAPE**";
                    String thiYuanType = tmpRange.Substring(6, 1);
                    String thiYuanValue = tmpRange.Substring(7);
                    ReadPptx.Shape[] retShapes = GetShapes(curSlide.sldFile);
                    if (retShapes == null) return "NOSHAPES";
                    ReadPptx.Shape curShape;
                    // Selector letters: A text, B name, C or E id, D run text, F image path or
                    // size, G type; anything else, such as a digit, takes wordNo as a position
                    // among the filtered shapes.
                    if (thiYuanType == "A")
                    {
                        curShape = GetShapeByText(thiYuanValue, retShapes);
                    }
                    else if (thiYuanType == "B")
                    {
                        curShape = GetShapeByName(thiYuanValue, retShapes);
                    }
                    else if (thiYuanType == "C" || thiYuanType == "E")
                    {
                        curShape = GetShapeById(thiYuanValue, retShapes);

                    }
                    else if (thiYuanType == "D")
                    {
                        // D re-reads the value from the untrimmed full range and matches its text
                        // up to the first '|' against whole run texts; the answer is the
                        // GetXmlOuterValue view of that run, not a shape property.
                        thiYuanValue = parYuanRange.Substring(7);
                        String textLeft = StringOper.GetLeftStr(thiYuanValue, "|");

                        String objxPath = "//a:r[a:t='" + textLeft + "']";

                        // This search covers the whole part, not only the shapes in retShapes.
                        XmlNode tXmlNode = XMLHelper.GetXmlNodeByXpath(curSlide.sldFile, objxPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        return GetXmlOuterValue(tXmlNode, rangeFirst) + CheckFile.getfunString(wordNo + 5, regState);
                    }
                    else if (thiYuanType == "F")
                    {
                        curShape = GetShapeBySize(thiYuanValue, retShapes);
                    }
                    else if (thiYuanType == "G")
                    {
                        curShape = GetShapeByType(thiYuanValue, retShapes);
                        // With G, the property LIST ignores curShape and returns the number of
                        // shapes of that type followed by each one's id, name, text and size.
                        if (parYuanFirst == "LIST")
                        {
                            List<ReadPptx.Shape> temShapes = GetShapeListByType(thiYuanValue, retShapes);
                            retYuanValue = temShapes.Count.ToString();
                            foreach (ReadPptx.Shape temShape in temShapes)
                            {
                                retYuanValue += "-id" + temShape.spId + "-name" + temShape.spName + "-txt" + temShape.spText + "-size" + temShape.spSize;
                            }
                            return retYuanValue;
                        }
                    }
                    else
                    {
                        // wordNo counts the filtered shapes, which can differ from spNo after
                        // GetShapes drops some.
                        if (wordNo > retShapes.Length || wordNo <= 0) return "NocurShapes"; //资源读取出错 412
                        curShape = retShapes[wordNo - 1];
                    }
                    if (curShape == null) return "NOSHAPE"; // 参数风格及内容错误168
                    // rangeFirst becomes GetShapeInfo's longPath, which narrows text properties to
                    // the run containing that text.
                    retYuanValue = GetShapeInfo(curShape, parYuanFirst, curSlide.sldFile, rangeFirst) + CheckFile.getfunString(wordNo + 5, regState);
                    break;
                case "PREN":
                    // PREN reads presentation-wide settings and ignores the chosen slide, but the
                    // slide must still resolve for execution to reach here.
                    retYuanValue = GetPrenInfo(parYuanFirst, rangeFirst) + CheckFile.getfunString(wordNo + 5, regState);
                    break;
                case "MSQC":
                    // MSQC works like SHAP: A text or B name finds a shape and then its first
                    // effect, C takes a shape id directly, anything else indexes effects by
                    // wordNo.
                    if (tmpRange.Length < 8) return "NOSHAPE**";
                    thiYuanType = tmpRange.Substring(6, 1);
                    thiYuanValue = tmpRange.Substring(7);
                    ReadPptx.Timing[] curTimings = GetTimings(curSlide.sldFile);
                    retShapes = GetShapes(curSlide.sldFile);
                    // SQCT counts this part's effects and is answered before any shape or effect
                    // check; no effect list gives NoMSQC.
                    if (parYuanFirst == "SQCT")
                    {
                        return curTimings == null ? "NoMSQC" : curTimings.Length.ToString();
                    }
                    if (retShapes == null) return "NOSHAPES";
                    if (curTimings == null) return "NoMSQC"; //空序列
                    ReadPptx.Timing curTiming;
                    if (thiYuanType == "A" || thiYuanType == "B")
                    {
                        if (retShapes == null) return "NOSHAPES";
                        if (thiYuanType == "A")
                        {
                            curShape = GetShapeByText(thiYuanValue, retShapes);
                        }
                        else
                        {
                            curShape = GetShapeByName(thiYuanValue, retShapes);
                        }
                        if (curShape == null) return "NOSHAPETIM"; //"出错：无当前对象ID";   
                        curTiming = GetTimingBySpid(curShape.spId, curTimings);
                    }
                    else if (thiYuanType == "C")
                    {
                        curTiming = GetTimingBySpid(thiYuanValue, curTimings);
                    }
                    else
                    {
                        if (wordNo > curTimings.Length || wordNo <= 0) return "NocurTiming";
                        // Position in the effect list, e.g. MSQC0102 picks the second effect on
                        // slide 1.
                        curTiming = curTimings[wordNo - 1];
                    }

                    if (curTiming == null) return "NocurTiming";//407
                    // SQNS describes the shape the chosen effect targets rather than the effect,
                    // without the getfunString suffix.
                    if (parYuanFirst == "SQNS")
                    {
                        ReadPptx.Shape ShapeItem = GetShapeById(curTiming.spid, retShapes);
                        if (ShapeItem == null) return "NOSHAPE";
                        retYuanValue = "id" + ShapeItem.spId + "-name" + ShapeItem.spName + "-size" + ShapeItem.spSize + "-text" + ShapeItem.spText + "-type" + ShapeItem.spType;
                        return retYuanValue;
                    }
                    // Remaining codes read the chosen effect through GetTimingInfo.
                    retYuanValue = GetTimingInfo(curTiming, parYuanFirst, rangeFirst) + CheckFile.getfunString(wordNo + 5, regState);
                    break;
                case "TABL":
                    // TABL: tables are taken in document order across the part and wordNo picks
                    // one, 1-based; TBCT returns the count, and wordNo 3 on a slide with one table
                    // gives TABLENOTEXIST3/1.
                    String idsPath = "//a:graphicData/a:tbl";
                    XmlNodeList nodeList = XMLHelper.GetXmlNodeListByXpath(curSlide.sldFile, idsPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    int tbCount = nodeList == null ? 0 : nodeList.Count;
                    if (parYuanFirst == "TBCT") retYuanValue = tbCount.ToString();
                    else if (wordNo > tbCount)
                    {
                        retYuanValue = "TABLENOTEXIST" + wordNo + "/" + tbCount;
                    }
                    else
                    {
                        XmlNode tbNode = nodeList[wordNo - 1];
                        retYuanValue = GetTableInfo(tbNode, parYuanFirst, rangeFirst, parYuanRange, curSlide.sldFile);
                    }
                    break;
                case "SMAT":
                    // SMAT and FILE receive the untrimmed full range and parse it themselves.
                    retYuanValue = GetSmartInfo(parYuanRange, parYuanFirst, rangeFirst);
                    break;
                case "FILE":
                    retYuanValue = new CheckFile().TestFile(parYuanRange, parYuanFirst);
                    break;
                case "ZIPF":
                    // ZIPF reads any extracted part: the text of rangeFirst before '[' is a path
                    // relative to the extraction root, such as ppt/slides/slide1.xml, read as
                    // GB2312 text and handed with the full rangeFirst to getMyValue.
                    String zipFile = StringOper.GetLeftStr(rangeFirst, "[");
                    zipFile = zipFilePath + zipFile;
                    if (!File.Exists(zipFile)) return "NO_" + zipFile;
                    String curXmlStr = FileSystemOperation.ReadMultiFileToStr(zipFile, "GB2312", "");
                    retYuanValue = CheckFile.getMyValue(curXmlStr, rangeFirst, parYuanFirst);
                    break;
                default:
                    retYuanValue = "NONE";
                    break;
            }
            return retYuanValue;
        }

        /// <summary>
        /// Thin wrapper that fixes the p prefix and namespace for CheckFile.GetXmlOuterValue.
        /// </summary>
        private String GetXmlOuterValue(XmlNode parNode, String longPath)
        {
            return CheckFile.GetXmlOuterValue(parNode, longPath, "p", xmlNsDef);
        }
        /// <summary>
        /// Presentation-wide properties from presentation.xml, presProps.xml, the theme parts, or
        /// totals over every slide. Per-slide lists are joined with '-' including a trailing one,
        /// and paired codes give either that list or one total, e.g. HYYS 2-0-3- against HYCT 5.
        /// </summary>
        private String GetPrenInfo(String propertyname, String longPath)
        {
            String retStr = "NONEPren";
            String presPropNode = zipFilePath + "ppt/presProps.xml";
            String presNode = zipFilePath + "ppt/presentation.xml";
            String themeNode;
            XmlNode ndPre;
            String xPath;

            switch (propertyname)
            {
                case "SCNT": //217
                    // Number of sldId entries; relies on pptSlides having been loaded.
                    retStr = pptSlides.Length.ToString();
                    break;
                case "PIDS": //221spid
                    retStr = "";
                    foreach (Slide timSlide in pptSlides)
                    {
                        retStr = retStr + timSlide.sldId + "-";
                    }
                    break;
                case "SLYS"://465
                    retStr = "";
                    foreach (Slide timSlide in pptSlides)
                    {
                        retStr = retStr + GetSlideInfo(timSlide, "STLY", "") + "-";
                    }
                    break;
                // SLCT counts distinct layouts: each slide's type-name string is added to retStr
                // and counted the first time it is not found there, so title-Title Slide,
                // obj-Title and Content, obj-Title and Content gives 2. Distinctness is a
                // substring search in the joined string.
                case "SLCT"://437
                    retStr = "-";
                    int cllyc = 0;
                    String thiLyNm = "";
                    foreach (ReadPptx.Slide timSlide in pptSlides)
                    {
                        thiLyNm = GetSlideInfo(timSlide, "STLY", "");
                        if (retStr.IndexOf(thiLyNm) < 0)
                        {
                            retStr = retStr + thiLyNm + "-";
                            cllyc++;
                        }
                    }
                    retStr = cllyc.ToString();
                    break;
                case "HYYS":
                case "HYCT":
                    retStr = "";
                    int hycs = 0;
                    int sycs = 0;
                    foreach (ReadPptx.Slide timSlide in pptSlides)
                    {
                        // Counts every a:hlinkClick in the slide part, shape-level and run-level
                        // alike.
                        XmlNodeList ndLst = XMLHelper.GetXmlNodeListByXpath(timSlide.sldFile, "//a:hlinkClick", "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        hycs = ndLst.Count;
                        sycs = sycs + hycs;
                        retStr = retStr + hycs + "-";
                    }
                    if (propertyname == "HYCT") retStr = sycs.ToString();
                    break;
                case "EFYS":
                case "EFCT":
                    retStr = "-";
                    sycs = 0;
                    String getEF;
                    foreach (ReadPptx.Slide timSlide in pptSlides)
                    {
                        // Transitions are compared by the first 12 characters of their XML;
                        // NoTransition is exactly 12 characters, so the marker survives the cut
                        // and is skipped. EFCT counts first-seen prefixes, EFYS lists every slide
                        // that has a transition.
                        getEF = GetSlideInfo(timSlide, "STEF", "");
                        getEF = StringOper.GetLeftStr(getEF, 12);
                        if (getEF != "NoTransition")
                        {
                            if (retStr.IndexOf(getEF) < 0)
                            {
                                sycs++;
                            }
                            retStr = retStr + getEF + "-";
                        }
                    }
                    if (propertyname == "EFCT") retStr = sycs.ToString();
                    break;
                case "SQYS":
                case "SQCT":
                    retStr = "";
                    int sqcs = 0;
                    sycs = 0;
                    foreach (ReadPptx.Slide timSlide in pptSlides)
                    {
                        // Same effect-level path as GetTimings, so the total counts the nodes that
                        // MSQC queries read per slide.
                        xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:seq/p:cTn/p:childTnLst/p:par/p:cTn/p:childTnLst/p:par/p:cTn/p:childTnLst/p:par/p:cTn";
                        XmlNodeList ndLst = XMLHelper.GetXmlNodeListByXpath(timSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        sqcs = ndLst.Count;
                        sycs = sycs + sqcs;
                        retStr = retStr + sqcs + "-";
                    }
                    if (propertyname == "SQCT") retStr = sycs.ToString();
                    break;
                case "SPYS":
                case "SPCT":
                    retStr = "";
                    sycs = 0;
                    foreach (ReadPptx.Slide timSlide in pptSlides)
                    {
                        // longPath names the element kind to count, such as pic, sp, grpSp or
                        // graphicFrame, compared with the exact local name; an empty longPath
                        // counts nothing.
                        xPath = "//p:cSld/p:spTree/p:sp|//p:cSld/p:spTree/p:pic|//p:cSld/p:spTree/p:grpSp|//p:cSld/p:spTree/p:graphicFrame";
                        XmlNodeList ndsSlideShape = XMLHelper.GetXmlNodeListByXpath(timSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        sqcs = 0;
                        foreach (XmlNode curNode in ndsSlideShape)
                        {
                            if (curNode.LocalName == longPath) sqcs++;
                        }
                        sycs = sycs + sqcs;
                        retStr = retStr + sqcs + "-";
                    }
                    if (propertyname == "SPCT") retStr = sycs.ToString();
                    break;
                // Reads the a:theme name from the file in longPath, defaulting to theme1.xml when
                // longPath is shorter than 5 characters; PTTS and PTTN reuse this with full theme
                // file paths.
                case "PTTP"://229
                    if (longPath == "" || longPath.Length < 5)
                    {
                        longPath = zipFilePath + "ppt/theme/theme1.xml";
                    }
                    xPath = "a:theme";
                    XmlNode nodeP = XMLHelper.GetXmlNodeByXpath(longPath, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                    retStr = XMLHelper.GetTextAttrByNameAndNode(nodeP, "name");
                    break;
                case "PTTS"://30
                case "PTTN":
                    themeNode = zipFilePath + "ppt/theme";
                    DirectoryInfo tFolder = new DirectoryInfo(themeNode);
                    String thMlist = "";
                    int thmS = 0;
                    // Only theme*.xml directly in ppt/theme; names already collected or containing
                    // the default theme string are skipped, so PTTS gives e.g. -Name1-Name2 and
                    // PTTN 2.
                    foreach (FileInfo file in tFolder.GetFiles("theme*.xml", SearchOption.TopDirectoryOnly))
                    {
                        themeNode = GetPrenInfo("PTTP", file.FullName);
                        if (thMlist.IndexOf(themeNode) < 0 && themeNode.IndexOf("Office 主题") < 0)
                        {
                            thMlist = thMlist + "-" + themeNode;
                            thmS++;
                        }
                    }
                    if (propertyname == "PTTS")
                    {
                        retStr = thMlist;
                    }
                    else
                    {
                        retStr = thmS.ToString();
                    }
                    break;
                case "FYTP": //218
                    // Show type from presProps: the checks run present, browse, kiosk, so when
                    // several elements exist the last one found wins; none gives the default text.
                    retStr = "默认";
                    xPath = "p:presentationPr/p:showPr/p:present";
                    if (XMLHelper.GetXmlNodeByXpath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0") != null) retStr = "演讲者放映";
                    xPath = "p:presentationPr/p:showPr/p:browse";
                    if (XMLHelper.GetXmlNodeByXpath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0") != null) retStr = "观众自行浏览";
                    xPath = "p:presentationPr/p:showPr/p:kiosk";
                    if (XMLHelper.GetXmlNodeByXpath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0") != null) retStr = "展台浏览";
                    break;
                case "FYLP": //219
                    xPath = "p:presentationPr/p:showPr/@loop";
                    // Loop is 1 only when the attribute is exactly 1; missing counts as 0, and
                    // FYNR follows the same rule.
                    retStr = XMLHelper.GetXmlNodeTextByXPath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0") == "1" ? "1" : "0";
                    break;
                case "FYNR": //220
                    xPath = "p:presentationPr/p:showPr/@showNarration";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0") == "1" ? "1" : "0";
                    break;
                case "FYAN": //221
                    xPath = "p:presentationPr/p:showPr/@showAnimation";
                    // Animations count as on unless the attribute is explicitly 0; FYMD uses the
                    // same rule for useTimings.
                    retStr = XMLHelper.GetXmlNodeTextByXPath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0") == "0" ? "0" : "1";
                    break;
                case "FYRG": //222
                    // Range shows as st-end, e.g. 2-5; a p:sldAll element overrides it with ALL.
                    xPath = "p:presentationPr/p:showPr/p:sldRg/@st";
                    String st = XMLHelper.GetXmlNodeTextByXPath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    xPath = "p:presentationPr/p:showPr/p:sldRg/@end";
                    retStr = st + "-" + XMLHelper.GetXmlNodeTextByXPath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    xPath = "p:presentationPr/p:showPr/p:sldAll";
                    if (XMLHelper.GetXmlNodeByXpath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0") != null) retStr = "ALL";
                    break;
                case "FPCO": //223
                    xPath = "p:presentationPr/p:showPr/p:penClr";
                    ndPre = XMLHelper.GetXmlNodeByXpath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // Pen colour is returned as the XML of the penClr element, not a parsed value.
                    retStr = XMLHelper.GetXmlStringByNode(ndPre);
                    break;
                case "FECO": //224
                    xPath = "p:presentationPr/p:showPr/p:extLst/p:ext";
                    ndPre = XMLHelper.GetXmlNodeByXpath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    String xmlNS14 = "http://schemas.microsoft.com/office/powerpoint/2010/main";
                    // Laser colour sits in a p14 extension; only the first p:ext is searched.
                    retStr = XMLHelper.GetSonStringByXpath(ndPre, "p14:laserClr/a:srgbClr/@val", "p14", xmlNS14, "a", xmlNsA, "0", "0", "0", "0");
                    break;
                case "FYMD": //217
                    xPath = "p:presentationPr/p:showPr/@useTimings";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0") == "0" ? "0" : "1";
                    break;

                case "PGSI":
                    //<p:sldSz cx="12192000" cy="6858000" type="wide"/>  type="screen16x9"
                    xPath = "p:presentation/p:sldSz/@type";
                    // Sizes are raw EMU strings: cx 12192000 is 12192000 / 914400 = 13.33 inches
                    // wide and cy 6858000 is 7.5 inches; type is the named size when one is
                    // stored.
                    retStr = XMLHelper.GetXmlNodeTextByXPath(presNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "PGWI":
                    xPath = "p:presentation/p:sldSz/@cx";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(presNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "PGHI":
                    xPath = "p:presentation/p:sldSz/@cy";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(presNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "NOWI":
                    xPath = "p:presentation/p:notesSz/@cx";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(presNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "NOHI":
                    xPath = "p:presentation/p:notesSz/@cy";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(presNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "TEXT": //723 way
                    // One entry per slide as number:text_, e.g. 1:Title_2:Body_, using
                    // GetSlideInfo TEXT.
                    StringBuilder retStrBuilder = new StringBuilder();
                    foreach (Slide thisSlide in pptSlides)
                    {
                        retStrBuilder.Append(thisSlide.sldNo);
                        retStrBuilder.Append(":");
                        retStrBuilder.Append(GetSlideInfo(thisSlide, "TEXT", ""));
                        retStrBuilder.Append("_");
                    }
                    retStr = retStrBuilder.ToString();
                    break;

                case "FYSL": //169  w
                    xPath = "p:presentation/p:custShowLst/p:custShow";
                    // Custom show choice: an integer longPath picks that show by 1-based position,
                    // A followed by at least two characters picks the first whose name contains
                    // them, anything else the first show.
                    if (DataValidate.IsInteger(longPath))
                    {
                        xPath = "p:presentation/p:custShowLst/p:custShow[" + longPath + "]";
                    }
                    else if (longPath.Length > 2 && StringOper.GetLeftStr(longPath, 1) == "A")
                    {
                        xPath = longPath.Substring(1);
                        xPath = "p:presentation/p:custShowLst/p:custShow[contains(@name,'" + xPath + "')]";
                    }
                    ndPre = XMLHelper.GetXmlNodeByXpath(presNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = "name=" + XMLHelper.GetTextAttrByNameAndNode(ndPre, "name") + "-";
                    XmlNodeList ndSLst = XMLHelper.GetSonNodeListByXpath(ndPre, "p:sldLst/p:sld", "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (ndSLst != null && ndSLst.Count >= 1)
                    {
                        retStr = retStr + "count=" + ndSLst.Count + "-";
                        String thisRid;
                        String thisSid;
                        String thisRno;
                        String tmpRid = "pId=";
                        String tmpRno = "pNo=";
                        foreach (XmlNode curNode in ndSLst)
                        {
                            thisRid = XMLHelper.GetTextAttrByNameAndNode(curNode, "r:id");
                            // Maps each slide reference's r:id back to the numeric id in sldIdLst,
                            // then asks GetUserValue for its position through a C range. The
                            // result reads name=Demo-count=2-pId=256|258|pNo=1|3|, each pNo
                            // followed by whatever the SLID branch's getfunString appends.
                            xPath = "p:presentation/p:sldIdLst/p:sldId[@r:id='" + thisRid + "']/@id";
                            thisSid = XMLHelper.GetXmlNodeTextByXPath(presNode, xPath, "p", xmlNsDef, "r", xmlNsR, "0", "0", "0", "0");
                            thisRno = GetUserValue("SLIDC000|" + thisSid, "SPNO");
                            tmpRid = tmpRid + thisSid + "|";
                            tmpRno = tmpRno + thisRno + "|";
                        }
                        retStr = retStr + tmpRid + tmpRno;

                    }
                    break;
                case "SXML":
                    // SXML and PXML hand the root of presProps.xml or presentation.xml to
                    // GetXmlOuterValue with longPath as its path argument.
                    xPath = "p:presentationPr";
                    ndPre = XMLHelper.GetXmlNodeByXpath(presPropNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = GetXmlOuterValue(ndPre, longPath);
                    break;
                case "PXML":
                    xPath = "p:presentation";
                    ndPre = XMLHelper.GetXmlNodeByXpath(presNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = GetXmlOuterValue(ndPre, longPath);
                    break;
                default:
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// Slide-level properties of a slide, layout or master part. Most codes read the part's own
        /// XML; notes, layout and background images go through the part's .rels file, and
        /// background codes fall back to slideMaster1 when the slide defines no background of its
        /// own.
        /// </summary>
        private String GetSlideInfo(ReadPptx.Slide pptSlide, String propertyname, String longPath)
        {
            String retStr = "NONESLIDE";
            XmlNode ndTmp;
            String xPath;
            XmlNodeList ndLst;
            switch (propertyname)
            {
                    //单张幻灯片基本信息
                case "SPID":
                    retStr = pptSlide.sldId;
                    break;
                case "SPNO":
                    retStr = pptSlide.sldNo.ToString();
                    break;
                case "SNPT":
                    // Notes text: the notesSlide relationship leads to the notes part, whose whole
                    // shape tree is read as text.
                    String tmpSlide = FileSystemOperation.GetRelsFile(pptSlide.sldFile);
                    String xmlNsXm1 = "http://schemas.openxmlformats.org/package/2006/relationships";
                    xPath = "r:Relationships/r:Relationship[@Type='http://schemas.openxmlformats.org/officeDocument/2006/relationships/notesSlide']/@Target";
                    String sldNotes = XMLHelper.GetXmlNodeTextByXPath(tmpSlide, xPath, "r", xmlNsXm1, "0", "0", "0", "0", "0", "0");
                    tmpSlide = GetPartFile(tmpSlide, sldNotes);
                    xPath = "p:notes/p:cSld/p:spTree";
                    ndTmp = XMLHelper.GetXmlNodeByXpath(tmpSlide, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = XMLHelper.ReadNodeText(ndTmp, "");
                    break;
                case "STEF": //转换效果
                    xPath = "//p:transition";//无转换效果资源片
                    // Transition element's XML, or NoTransition when absent or empty; EFYS and
                    // EFCT depend on that exact marker.
                    ndTmp = XMLHelper.GetXmlNodeByXpath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (ndTmp == null) return "NoTransition";
                    retStr = XMLHelper.GetXmlStringByNode(ndTmp);
                    if (XMLHelper.ResultIsNULLOrSpace(retStr)) return "NoTransition";
                    break;
                case "STSP":
                    xPath = "//p:transition/@spd";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "STCK": //294
                    xPath = "//p:transition/@advClick";
                    String clickVal = XMLHelper.GetXmlNodeTextByXPath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // Advance on click defaults to 1; only an explicit 0 turns it off.
                    retStr = clickVal == "0" ? "0" : "1";
                    break;
                case "STTM": //294
                    xPath = "//p:transition/@advTm";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "STUR": //232
                    // Duration is a p14 extension attribute on the transition, read with its own
                    // prefix.
                    xPath = "//p:transition/@p14:dur";
                    String xmlNS14 = "http://schemas.microsoft.com/office/powerpoint/2010/main";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(pptSlide.sldFile, xPath, "p", xmlNsDef, "p14", xmlNS14, "0", "0", "0", "0");
                    break;
                case "STSN":
                    xPath = "//p:transition/p:sndAc/p:endSnd";
                    // A stop-previous-sound element takes precedence over any start sound.
                    ndTmp = XMLHelper.GetXmlNodeByXpath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (ndTmp != null) return "停止前一声音";
                    xPath = "//p:transition/p:sndAc/p:stSnd/p:snd/@name";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "STLS":
                    xPath = "//p:transition/p:sndAc/p:stSnd/@loop";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "STLY": //LAYOUT
                    // Layout of the slide as type-name, e.g. title-Title Slide, found through the
                    // slideLayout relationship; SLYS and SLCT compare these strings.
                    xPath = "r:Relationships/r:Relationship[@Type='http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideLayout']/@Target";
                    tmpSlide = FileSystemOperation.GetRelsFile(pptSlide.sldFile);
                    string xmlNS0 = "http://schemas.openxmlformats.org/package/2006/relationships";
                    String sldLayout = XMLHelper.GetXmlNodeTextByXPath(tmpSlide, xPath, "r", xmlNS0, "0", "0", "0", "0", "0", "0");
                    tmpSlide = GetPartFile(tmpSlide, sldLayout);
                    xPath = "p:sldLayout";
                    ndTmp = XMLHelper.GetXmlNodeByXpath(tmpSlide, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = XMLHelper.GetTextAttrByNameAndNode(ndTmp, "type");
                    xPath = "p:sldLayout/p:cSld/@name";
                    retStr = retStr + "-" + XMLHelper.GetXmlNodeTextByXPath(tmpSlide, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "STBP": //233
                    // Background properties XML from the slide, else from slideMaster1; other
                    // masters are not consulted.
                    xPath = "//p:cSld/p:bg/p:bgPr";
                    ndTmp = XMLHelper.GetXmlNodeByXpath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = XMLHelper.GetXmlStringByNode(ndTmp);
                    if (ndTmp == null)
                    {
                        tmpSlide = zipFilePath + "ppt/slideMasters/slideMaster1.xml";
                        ndTmp = XMLHelper.GetXmlNodeByXpath(tmpSlide, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        retStr = XMLHelper.GetXmlStringByNode(ndTmp);
                    }
                    break;
                case "STBW":
                case "STBS":
                    tmpSlide = pptSlide.sldFile;
                    // Background picture: the blip's embed id is resolved through the .rels of
                    // whichever part supplied it, slide or master, because relationship ids are
                    // local to each part. STBW gives the file size, STBS the GetPicSizeStr text.
                    xPath = "//p:cSld/p:bg/p:bgPr/a:blipFill/a:blip";
                    ndTmp = XMLHelper.GetXmlNodeByXpath(tmpSlide, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    if (ndTmp == null)
                    {
                        tmpSlide = zipFilePath + "ppt/slideMasters/slideMaster1.xml";
                        ndTmp = XMLHelper.GetXmlNodeByXpath(tmpSlide, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    String xmlRecId = XMLHelper.GetTextAttrByNameAndNode(ndTmp, "r:embed");
                    String relFile = FileSystemOperation.GetRelsFile(tmpSlide);
                    String xmlNS1 = "http://schemas.openxmlformats.org/package/2006/relationships";
                    xPath = "r:Relationships/r:Relationship[@Id='" + xmlRecId + "']/@Target";
                    String curTarget = XMLHelper.GetXmlNodeTextByXPath(relFile, xPath, "r", xmlNS1, "0", "0", "0", "0", "0", "0");
                    tmpSlide = GetPartFile(relFile, curTarget);
                    if (propertyname == "STBW")
                    {
                        retStr = new FileSystemOperation().GetFileSize(tmpSlide);
                    }
                    else
                    {
                        retStr = new FileSystemOperation().GetPicSizeStr(tmpSlide);
                    }
                    break;
                case "PICT":
                    // Counts pictures whose stored name begins with 图片; names supplied by
                    // GetShapes are not seen, since this queries the XML directly.
                    xPath = "//p:cSld/p:spTree/p:pic/p:nvPicPr/p:cNvPr[starts-with(@name,'图片')]";
                    ndLst = XMLHelper.GetXmlNodeListByXpath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = ndLst == null ? "0" : ndLst.Count.ToString();
                    break;
                // Counts Sp shapes whose stored name starts with WordArt; like PICT it only sees
                // names present in the XML.
                case "EECT":
                    //<p:sp><p:nvSpPr><p:cNvPr id="16" name="WordArt 8">
                    xPath = "//p:cSld/p:spTree/p:sp/p:nvSpPr/p:cNvPr[starts-with(@name,'WordArt')]";
                    ndLst = XMLHelper.GetXmlNodeListByXpath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = ndLst == null ? "0" : ndLst.Count.ToString();
                    break;
                case "TEXT":
                    // Whole text of the part; the union lets the same code serve slides and
                    // masters.
                    xPath = "p:sld|p:sldMaster";
                    ndTmp = XMLHelper.GetXmlNodeByXpath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = XMLHelper.ReadNodeText(ndTmp, "");
                    break;
                // Listing of GetShapes output, each entry
                // No:..-Id:..-Type:..-Name:..-Size:..-Text:.. closed by '='.
                case "LIST": //列表资源串
                    StringBuilder curStringBuilder = new StringBuilder();
                    ReadPptx.Shape[] ShapeLst = GetShapes(pptSlide.sldFile);
                    if (ShapeLst == null) return "NOSHAPES";
                    String deType = "-";
                    foreach (ReadPptx.Shape curShape in ShapeLst)
                    {
                        curStringBuilder.Append("No:");
                        curStringBuilder.Append(curShape.spNo);
                        curStringBuilder.Append(deType);
                        curStringBuilder.Append("Id:");
                        curStringBuilder.Append(curShape.spId);
                        curStringBuilder.Append(deType);
                        curStringBuilder.Append("Type:");
                        curStringBuilder.Append(curShape.spType);
                        curStringBuilder.Append(deType);
                        curStringBuilder.Append("Name:");
                        curStringBuilder.Append(curShape.spName);
                        curStringBuilder.Append(deType);
                        curStringBuilder.Append("Size:");
                        curStringBuilder.Append(curShape.spSize);
                        curStringBuilder.Append(deType);
                        curStringBuilder.Append("Text:");
                        curStringBuilder.Append(curShape.spText);
                        curStringBuilder.Append("=");
                    }
                    retStr = curStringBuilder.ToString();
                    break;
                case "TXML":
                    xPath = "p:sld|p:sldMaster";
                    ndTmp = XMLHelper.GetXmlNodeByXpath(pptSlide.sldFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    retStr = GetXmlOuterValue(ndTmp, longPath);
                    break;
                default:
                    break;
            }

            return retStr;
        }

        /// <summary>
        /// Finds the run holding partText inside a shape: first the paragraph whose joined run
        /// texts contain it, then a run whose own text contains it or, when the text spans runs,
        /// the run where the match starts. Null when no paragraph matches.
        /// </summary>
        private XmlNode GetarNodeByPartWords(XmlNode spNode, string partText)
        {
            XmlNodeList wdNodeList = XMLHelper.GetSonNodeListByXpath(spNode, "p:txBody/a:p", "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
            XmlNode fdNode = null;
            String wdNodesStr = "";
            string wordsStr = "";
            foreach (XmlNode ndNodeWord in wdNodeList)
            {
                // Reading with a '|' separator lets wordsAtSplitString map a character offset back
                // to a piece; this relies on those pieces lining up with the paragraph's a:r
                // children.
                wdNodesStr = XMLHelper.ReadNodeText(ndNodeWord, "|");
                wordsStr = wdNodesStr.Replace("|", "");
                if (wordsStr.IndexOf(partText) >= 0)
                {
                    fdNode = ndNodeWord;
                    break;
                }
            }
            if (fdNode == null) return null;
            // Simple case: one run's own text contains partText, and its a:r parent is returned.
            XmlNode retNode = XMLHelper.GetSonNodeByXpath(fdNode, "a:r/a:t[contains(text(), '" + partText + "')]", "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
            if (retNode != null) return retNode.ParentNode;

            // partText spans runs: retNo is the 0-based piece where the match starts, turned into
            // the 1-based a:r[retNo + 1].
            int retNo = wordsAtSplitString(wdNodesStr, partText);
            if (retNo < 0)
            {
                return null;
            }
            if (retNo == 0)
            {
                return XMLHelper.GetSonNodeByXpath(fdNode, "a:r", "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
            }
            return XMLHelper.GetSonNodeByXpath(fdNode, "a:r[" + (retNo + 1) + "]", "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
        }
        /// <summary>
        /// Maps the start of partText in the joined text to the piece that contains it. Example:
        /// Hel|lo Wor|ld with o Wo joins to Hello World and starts at 4; running lengths are 3 then
        /// 9, and 9 &gt; 4, so piece 1. Returns -1 when the text is absent; only the first
        /// character of split is used.
        /// </summary>
        private int wordsAtSplitString(string paraTxtStr, string partText, string split = "|")
        {
            String wdsOfnodes = paraTxtStr.Replace(split, "");
            int iStart = wdsOfnodes.IndexOf(partText);
            if (iStart < 0) return iStart;
            string[] wdsArrs = paraTxtStr.Split(split[0]);
            int allLen = 0;
            for (int i = 0; i < wdsArrs.Length; i++)
            {
                allLen += wdsArrs[i].Length;
                if (allLen > iStart)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Shape-level properties of one shape. Without longPath, text properties read the
        /// shape-wide run path and, when that is empty, the level-1 list-style default; with
        /// longPath they read the run found by GetarNodeByPartWords, and paragraph properties such
        /// as spacing and bullets read that run's paragraph.
        /// </summary>
        private String GetShapeInfo(ReadPptx.Shape pptShape, String propertyname, String xmlSlideFile, String longPath0 = "")
        {
            String longPath = longPath0;
            if (longPath0 == null) longPath = "";
            String retStr = "NONESHAP";
            // A null shape answers NONESHAP at once.
            if (pptShape == null) return retStr;
            String xPath;
            XmlNode curNode;
            String xmlNS1 = "http://schemas.microsoft.com/office/powerpoint/2010/main";
            double shapeOut = -123;
            double userOut = -19232;
            XmlNode arNode = null;
            // The run lookup happens once up front; if no run contains longPath, arNode stays null
            // and the run-based codes pass null to the helpers.
            if (longPath != "")
            {
                arNode = GetarNodeByPartWords(pptShape.spNode, longPath);
            }
            switch (propertyname)
            {
                case "SPNO":
                    retStr = pptShape.spNo.ToString();
                    break;
                case "SPTP":
                    retStr = pptShape.spType;
                    break;
                case "NVTP":
                    // Placeholder type such as title or body, read only from the nvSpPr path.
                    xPath = "p:nvSpPr/p:nvPr/p:ph/@type";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "NAME":
                    retStr = pptShape.spName;
                    break;
                case "SPID":
                    retStr = pptShape.spId;
                    break;
                case "SIZE":
                    retStr = pptShape.spSize;
                    break;
                case "SPTO":
                    // Text direction: explicit vert first, then a vertical placeholder
                    // orientation, then a rotation of 90 or 270 degrees. rot is in 60000ths of a
                    // degree, so 5400000 is 90 and 16200000 is 270; anything else reports
                    // horizontal.
                    xPath = "p:txBody/a:bodyPr/@vert";   //	<p:attrName>vert</p:attrName> <p:val val="horz"/> horz/eaVert
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    if (XMLHelper.ResultIsNULL(retStr))
                    {
                        xPath = "p:nvSpPr/p:nvPr/p:ph/@orient";   //<p:ph type="title" orient="vert"/>
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                        if (retStr == "vert" || retStr == "eaVert")
                        {
                            retStr = "eaVert";
                        }
                        else
                        {
                            xPath = "p:spPr/a:xfrm/@rot";   //<a:xfrm rot="5400000">
                            retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                            if (retStr == "5400000" || retStr == "-5400000" || retStr == "16200000")
                            {
                                retStr = "eaVert";
                            }
                            else
                            {
                                retStr = "horizontal";
                            }
                        }
                    }
                    break;
                case "TEXT":
                    retStr = pptShape.spText;
                    break;
                case "TXFN": //235
                    if (longPath == "")
                    {
                        // East Asian or Latin typeface from the runs, else from the level-1
                        // list-style default.
                        xPath = "p:txBody/a:p/a:r/a:rPr/a:ea/@typeface|p:txBody/a:p/a:r/a:rPr/a:latin/@typeface";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        if (XMLHelper.ResultIsNULL(retStr))
                        { //<a:lstStyle><a:lvl1pPr><a:defRPr sz="6600">
                            xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/a:ea/@typeface|p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/a:latin/@typeface";
                            retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                    }
                    else
                    {
                        xPath = "a:rPr/a:ea/@typeface|a:rPr/a:latin/@typeface";
                        retStr = XMLHelper.GetSonStringByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "TXFS":
                    if (longPath == "")
                    {
                        // sz is in hundredths of a point, so 2400 is 24 pt; the level-1 default is
                        // the fallback.
                        xPath = "p:txBody/a:p/a:r/a:rPr/@sz";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        if (XMLHelper.ResultIsNULL(retStr))
                        { //<a:lstStyle><a:lvl1pPr><a:defRPr sz="6600">
                            xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/@sz";
                            retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                    }
                    else
                    {
                        xPath = "a:rPr/@sz";
                        retStr = XMLHelper.GetSonStringByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "PFLS":
                    if (longPath == "")
                    {
                        // Line spacing in thousandths of a percent, e.g. 150000 is 150%.
                        xPath = "p:txBody/a:p/a:pPr/a:lnSpc/a:spcPct/@val";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    else
                    {

                        xPath = "a:pPr/a:lnSpc/a:spcPct/@val";
                        // The run found for longPath is swapped for its paragraph, since pPr sits
                        // on a:p.
                        if (arNode != null && arNode.LocalName == "r") arNode = arNode.ParentNode;
                        retStr = XMLHelper.GetSonStringByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "TXFC": //248
                    // Text colour tries RGB then scheme colour on the runs, then both on the
                    // level-1 default; the answer is the val attribute, e.g. FF0000 or a scheme
                    // name such as tx1.
                    if (longPath == "")
                    {
                        //a:schemeClr [val="tx1"] <a:srgbClr val=
                        xPath = "p:txBody/a:p/a:r/a:rPr/a:solidFill/a:srgbClr";
                        curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        if (curNode == null)
                        {
                            xPath = "p:txBody/a:p/a:r/a:rPr/a:solidFill/a:schemeClr";
                            curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                        if (curNode == null)
                        {
                            xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/a:solidFill/a:srgbClr";
                            curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                        if (curNode == null)
                        {
                            xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/a:solidFill/a:schemeClr";
                            curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                    }
                    else
                    {
                        xPath = "a:rPr/a:solidFill/a:srgbClr";
                        curNode = XMLHelper.GetSonNodeByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        if (curNode == null)
                        {
                            xPath = "a:rPr/a:solidFill/a:schemeClr";
                            curNode = XMLHelper.GetSonNodeByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                    }
                    retStr = XMLHelper.GetTextAttrByNameAndNode(curNode, "val");
                    break;
                case "TXGC": //249
                    if (longPath == "")
                    {
                        // Gradient text fill is returned as element XML, not parsed.
                        xPath = "p:txBody/a:p/a:r/a:rPr/a:gradFill";
                        curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        if (curNode == null)
                        {
                            xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/a:gradFill";
                            curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                    }
                    else
                    {
                        xPath = "a:rPr/a:gradFill";
                        curNode = XMLHelper.GetSonNodeByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    retStr = XMLHelper.GetXmlStringByNode(curNode);
                    break;
                case "TXSD": //250  //<p:attrName>shdw</p:attrName><p:val val="0"/>
                    // Shadow colour and, in TXSA, its alpha in thousandths of a percent (50000 =
                    // 50%); neither has a longPath variant.
                    xPath = "p:txBody/a:p/a:r/a:rPr/a:effectLst/a:outerShdw/a:srgbClr/@val";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    if (XMLHelper.ResultIsNULL(retStr))
                    {
                        xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/a:effectLst/a:outerShdw/a:srgbClr/@val";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "TXSA": //250  //<p:attrName>shdw</p:attrName><p:val val="0"/>
                    xPath = "p:txBody/a:p/a:r/a:rPr/a:effectLst/a:outerShdw/a:srgbClr/a:alpha/@val";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    if (XMLHelper.ResultIsNULL(retStr))
                    {
                        xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/a:effectLst/a:outerShdw/a:srgbClr/a:alpha/@val";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "TXFB": //245
                    if (longPath == "")
                    {
                        xPath = "p:txBody/a:p/a:r/a:rPr/@b";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        if (XMLHelper.ResultIsNULL(retStr))
                        {
                            xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/@b";
                            retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                    }
                    else
                    {
                        xPath = "a:rPr/@b";
                        retStr = XMLHelper.GetSonStringByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "TXFI": //246
                    if (longPath == "")
                    {
                        xPath = "p:txBody/a:p/a:r/a:rPr/@i";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        if (XMLHelper.ResultIsNULL(retStr))
                        {
                            xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/@i";
                            retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                    }
                    else
                    {
                        xPath = "a:rPr/@i";
                        retStr = XMLHelper.GetSonStringByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "TXUL"://247
                    if (longPath == "")
                    {
                        xPath = "p:txBody/a:p/a:r/a:rPr/@u";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        if (XMLHelper.ResultIsNULL(retStr))
                        {
                            xPath = "p:txBody/a:lstStyle/a:lvl1pPr/a:defRPr/@u";
                            retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        }
                    }
                    else
                    {
                        xPath = "a:rPr/@u";
                        retStr = XMLHelper.GetSonStringByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "HYAD":
                case "HMOV":
                    // Shape-level link on the non-visual properties of the shape's own kind: click
                    // for HYAD, hover for HMOV. Without r:id the action attribute is returned;
                    // with one, the target from the slide's .rels.
                    xPath = "p:nv" + pptShape.spType + "Pr/p:cNvPr/a:hlinkClick";
                    if (propertyname == "HMOV") xPath = "p:nv" + pptShape.spType + "Pr/p:cNvPr/a:hlinkHover";
                    curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "r", xmlNsR, "0", "0");
                    String tmpRid = XMLHelper.GetTextAttrByNameAndNode(curNode, "r:id");
                    if (tmpRid.Trim() == "" || XMLHelper.ResultIsNULL(tmpRid))
                    {
                        retStr = XMLHelper.GetTextAttrByNameAndNode(curNode, "action");
                    }
                    else
                    {
                        String tmpSlide = FileSystemOperation.GetRelsFile(xmlSlideFile);
                        String xmlNS0 = "http://schemas.openxmlformats.org/package/2006/relationships";
                        xPath = "r:Relationships/r:Relationship[@Id='" + tmpRid + "']/@Target";
                        retStr = XMLHelper.GetXmlNodeTextByXPath(tmpSlide, xPath, "r", xmlNS0, "0", "0", "0", "0", "0", "0");
                    }
                    break;
                case "HYTX":
                case "HYTS":

                    if (longPath == "")
                    {
                        // Run-level click link: from the shape's runs, or from the run found for
                        // longPath.
                        xPath = "p:txBody/a:p/a:r/a:rPr/a:hlinkClick";
                        curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                        tmpRid = XMLHelper.GetTextAttrByNameAndNode(curNode, "r:id");
                    }
                    else
                    {
                        xPath = "a:rPr/a:hlinkClick";
                        curNode = XMLHelper.GetSonNodeByXpath(arNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                        tmpRid = XMLHelper.GetTextAttrByNameAndNode(curNode, "r:id");
                    }
                    if (tmpRid.Trim() == "" || XMLHelper.ResultIsNULL(tmpRid))
                    {
                        retStr = XMLHelper.GetTextAttrByNameAndNode(curNode, "action");
                    }
                    else
                    {
                        String tmpSlide = FileSystemOperation.GetRelsFile(xmlSlideFile);
                        String xmlNS0 = "http://schemas.openxmlformats.org/package/2006/relationships";
                        xPath = "r:Relationships/r:Relationship[@Id='" + tmpRid + "']/@Target";
                        retStr = XMLHelper.GetXmlNodeTextByXPath(tmpSlide, xPath, "r", xmlNS0, "0", "0", "0", "0", "0", "0");
                        // HYTS also appends, in brackets, the text of every run whose link uses
                        // the same r:id; ParentNode.ParentNode steps from hlinkClick through rPr
                        // to a:r.
                        if (propertyname == "HYTS")
                        {
                            xPath = "//a:r/a:rPr/a:hlinkClick[@r:id='" + tmpRid + "']";
                            XmlNodeList curNodeList = XMLHelper.GetSonNodeListByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "r", xmlNsR, "0", "0");
                            retStr = retStr + "[";
                            foreach (XmlNode tmpNode in curNodeList)
                            {
                                retStr = retStr + XMLHelper.ReadNodeText(tmpNode.ParentNode.ParentNode, "");
                            }
                            retStr = retStr + "]";
                        }
                    }
                    break;
                case "HYAL":
                    // Combined view HYAD-HYTX, both scoped by the same longPath.
                    retStr = GetShapeInfo(pptShape, "HYAD", xmlSlideFile,longPath) + "-" + GetShapeInfo(pptShape, "HYTX", xmlSlideFile, longPath);
                    break;
                case "BCHA":
                             //<a:pPr><a:buChar char="Ø"/></a:pPr></a:p>
                    if (longPath == "")
                    {
                        // Bullet character of a paragraph; with longPath, of the run's paragraph.
                        xPath = "p:txBody/a:p/a:pPr/a:buChar/@char";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    else
                    {
                        if (arNode != null) arNode = arNode.ParentNode;
                        xPath = "a:pPr/a:buChar/@char";
                        retStr = XMLHelper.GetSonStringByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "BNUM":
                    if (longPath == "")
                    {
                        xPath = "p:txBody/a:p/a:pPr/a:buAutoNum/@type";
                        retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    else
                    {
                        if (arNode != null) arNode = arNode.ParentNode;
                        xPath = "a:pPr/a:buAutoNum/@type";
                        retStr = XMLHelper.GetSonStringByXpath(arNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    }
                    break;
                case "BCNM":
                    // Bullet character and autonumber type joined with '+'; either side may be
                    // empty.
                    retStr = GetShapeInfo(pptShape, "BCHA", xmlSlideFile,longPath) + "+" + GetShapeInfo(pptShape, "BNUM", xmlSlideFile, longPath);
                    break;
                case "LOLF": //251
                    // Offsets and sizes are in EMU, 914400 per inch; rot is in 60000ths of a
                    // degree.
                    xPath = "p:spPr/a:xfrm/a:off/@x";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    break;
                case "LOTP": //252
                    xPath = "p:spPr/a:xfrm/a:off/@y";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    break;
                case "LOWD": //253
                    xPath = "p:spPr/a:xfrm/a:ext/@cx";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    break;
                case "LOHG": //254
                    xPath = "p:spPr/a:xfrm/a:ext/@cy";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    break;
                case "LROT": //255
                    xPath = "p:spPr/a:xfrm/@rot";   //<a:xfrm rot="5400000">
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    break;
                case "LALF":
                case "LATP":
                case "LAWD":
                case "LAHG":
                case "LRAT":
                    // Relative codes: the A in the code becomes O (LALF to LOLF, LRAT to LROT) to
                    // read this shape's value, and longPath0 is treated as a second full range
                    // whose shape supplies the user value through GetUserValue. The answer is user
                    // minus shape, e.g. 1828800 - 914400 = 914400 EMU.
                    String propertyOname = propertyname.Replace("A","O");
                    shapeOut = StringOper.ObjectToNum(GetShapeInfo(pptShape, propertyOname, xmlSlideFile, "")); //方位
                    userOut = StringOper.ObjectToNum(GetUserValue(longPath0, propertyOname)); //用户
                    retStr = StringOper.ObjectToString(userOut - shapeOut);
                    break;
                case "FMFC": //256
                    // Solid fill colour of any kind (srgbClr, schemeClr and the like) through the
                    // name test on Clr.
                    xPath = "p:spPr/a:solidFill/a:*[contains(name(),'Clr')]/@val";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    break;
                case "FMGC": //257
                    xPath = "p:spPr/a:gradFill";
                    curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    retStr = XMLHelper.GetXmlStringByNode(curNode);
                    break;
                case "FMFT": //258
                    xPath = "p:spPr/a:solidFill/a:*[contains(name(),'Clr')]/a:alpha/@val";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    break;
                case "FMLC": //259
                    xPath = "p:spPr/a:ln/a:solidFill/a:*[contains(name(),'Clr')]/@val";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    break;
                case "GRAY": //260
                    // GRAY when the picture's blip has a grayscale effect, otherwise NONE.
                    xPath = "p:blipFill/a:blip/a:grayscl";
                    curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    retStr = (curNode == null ? "NONE" : "GRAY");
                    break;
                case "ADIN":
                    // Media fade-in and fade-out come from the p14 media extension on the shape's
                    // picture properties.
                    xPath = "p:nvPicPr/p:nvPr/p:extLst/p:ext/p14:media/p14:fade/@in";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "p14", xmlNS1, "0", "0", "0", "0");
                    break;
                case "ADOT":
                    xPath = "p:nvPicPr/p:nvPr/p:extLst/p:ext/p14:media/p14:fade/@out";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "p14", xmlNS1, "0", "0", "0", "0");
                    break;
                case "ADST": //264
                    // The audio codes read the slide's timing tree from xmlSlideFile, so the
                    // selected shape does not narrow them.
                    xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:seq/p:nextCondLst/p:cond/@evt";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(xmlSlideFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "ADNU":
                    xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:audio/p:cMediaNode/@numSld";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(xmlSlideFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "ADBK":
                    xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:audio/p:cMediaNode/@showWhenStopped";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(xmlSlideFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "ADFL": //---default,freeze,hold,remove
                    xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:audio/p:cMediaNode/p:cTn/@fill";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(xmlSlideFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "ADFS":
                    xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:audio/p:cMediaNode/@showWhenStopped";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(xmlSlideFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // Show-when-stopped is normalised: anything but 0, including missing, gives 1.
                    if (retStr != "0") retStr = "1";
                    break;
                case "ADRP":
                    xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:audio/p:cMediaNode/p:cTn/@repeatCount";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(xmlSlideFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "ADVL":
                    xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:audio/p:cMediaNode/@vol";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(xmlSlideFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    // A missing volume reports 999999 so it can be told apart from a stored value.
                    if (XMLHelper.ResultIsNULL(retStr)) retStr = "999999";
                    break;
                case "ADMT":
                    xPath = "//p:timing/p:tnLst/p:par/p:cTn/p:childTnLst/p:audio/p:cMediaNode/@mute";
                    retStr = XMLHelper.GetXmlNodeTextByXPath(xmlSlideFile, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "ADXR":
                    // Trim end and start of the media, from the p14 extension.
                    xPath = "p:nvPicPr/p:nvPr/p:extLst/p:ext/p14:media/p14:trim/@end";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "p14", xmlNS1, "0", "0", "0", "0");
                    break;
                case "ADXL":
                    xPath = "p:nvPicPr/p:nvPr/p:extLst/p:ext/p14:media/p14:trim/@st";
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "p14", xmlNS1, "0", "0", "0", "0");
                    break;
                case "GRUP":
                    if (pptShape.spType == "GrpSp")
                    {
                        // For a group, its XML is scanned by ReadTextById between ' id="' and '"
                        // '; other shapes report NoGroup.
                        retStr = XMLHelper.ReadTextById(XMLHelper.GetXmlStringByNode(pptShape.spNode), " id=\"", "\" ");
                    }
                    else
                    {
                        retStr = "NoGroup";
                    }
                    break;
                case "SMDA":
                case "SMDM":
                case "SMLO":
                case "SMQS":
                case "SMCS":
                case "SFDM":
                case "SFLO":
                case "SFQS":
                case "SFCS":
                    // SmartArt: the frame's dgm:relIds, or the first one in the slide file, gives
                    // the diagram part ids. Chars 2-3 of the code pick the attribute: SMDM or SFDM
                    // dm, SMLO lo, SMQS qs, SMCS cs, and SMDA maps da to dm. SMDA returns parsed
                    // data links, other SM codes the part's GB2312 text, SF codes the part path.
                    xPath = "a:graphic/a:graphicData/dgm:relIds";
                    String ndsXmlNs = "http://schemas.openxmlformats.org/drawingml/2006/diagram";
                    curNode = XMLHelper.GetSonNodeByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "a", xmlNsA, "dgm", ndsXmlNs, "0", "0");
                    if (curNode == null)
                    {
                        curNode = XMLHelper.GetXmlNodeByXpath(pptShape.slideFileName, "//" + xPath, "p", xmlNsDef, "a", xmlNsA, "dgm", ndsXmlNs, "0", "0");
                    }
                    //<dgm:relIds r:dm="rId6" r:lo="rId7" r:qs="rId8" r:cs="rId9"/>
                    String tmpDmdiag = propertyname.Substring(2, 2).ToLower();
                    if (tmpDmdiag == "da") tmpDmdiag = "dm";
                    tmpRid = XMLHelper.GetTextAttrByNameAndNode(curNode, "r:" + tmpDmdiag); //dm
                    if (!XMLHelper.ResultIsNULLOrSpace(tmpRid))
                    {
                        String tmpSlide = FileSystemOperation.GetRelsFile(xmlSlideFile);
                        String xmlNS0 = "http://schemas.openxmlformats.org/package/2006/relationships";
                        xPath = "r:Relationships/r:Relationship[@Id='" + tmpRid + "']/@Target";
                        String curTarget = XMLHelper.GetXmlNodeTextByXPath(tmpSlide, xPath, "r", xmlNS0, "0", "0", "0", "0", "0", "0");
                        String smqAdd = GetPartFile(tmpSlide, curTarget);//smqAdd 为SmartArt资源地址
                        if (propertyname == "SMDA")
                        {
                            retStr = getSmartData(smqAdd);
                        }
                        else
                        {
                            if (propertyname.Substring(0, 2) == "SM")
                            {
                                retStr = FileSystemOperation.ReadMultiFileToStr(smqAdd, "GB2312", "");
                            }
                            else
                            {
                                retStr = smqAdd;
                            }
                        }
                    }
                    else
                    {
                        // No relationship id: the helper's result is passed back unchanged.
                        retStr = tmpRid;
                    }
                    break;
                case "EFCT":
                    xPath = "p:spPr";
                    // Shape properties element as GetSonStringByXpath renders it.
                    retStr = XMLHelper.GetSonStringByXpath(pptShape.spNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "TXML":
                    retStr = GetXmlOuterValue(pptShape.spNode, longPath);
                    break;
                default:
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// Turns a SmartArt data part into src-dest-order= triples of point texts. Points with text
        /// are mapped modelId to run text, and Dictionary.Add throws ArgumentException if a modelId
        /// repeats. Connections count only when both ends start with '{' and srcOrd is set, e.g.
        /// Root-Child A-0=Root-Child B-1=.
        /// </summary>
        private String getSmartData(String xmlFile)
        {
            StringBuilder retStr = new StringBuilder();
            String et;
            String dgmNs = "http://schemas.openxmlformats.org/drawingml/2006/diagram";
            String xPath = "";
            String tms = "";
            Dictionary<string, string> itemDic = new Dictionary<string, string>();

            xPath = "dgm:dataModel/dgm:ptLst/dgm:pt[dgm:t/a:p/a:r/a:t]";
            XmlNodeList curNodeList = XMLHelper.GetXmlNodeListByXpath(xmlFile, xPath, "dgm", dgmNs, "a", xmlNsA, "0", "0", "0", "0");
            foreach (XmlNode tmpNode in curNodeList)
            {
                xPath = "dgm:t/a:p/a:r/a:t";
                et = XMLHelper.GetSonStringByXpath(tmpNode, xPath, "dgm", dgmNs, "a", xmlNsA, "0", "0", "0", "0");
                tms = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "modelId");
                itemDic.Add(tms, et);
            }
            xPath = "dgm:dataModel/dgm:cxnLst/dgm:cxn[starts-with(@srcId,'{') and starts-with(@destId,'{') and @srcOrd]";//过滤真正联系
            XmlNodeList curNodeList1 = XMLHelper.GetXmlNodeListByXpath(xmlFile, xPath, "dgm", dgmNs, "0", "0", "0", "0", "0", "0");
            foreach (XmlNode tmpNode1 in curNodeList1)
            {
                tms = XMLHelper.GetTextAttrByNameAndNode(tmpNode1, "srcId");
                // A missing id leaves et null, and StringBuilder.Append(null) adds nothing, so
                // that field is empty while its separator stays.
                itemDic.TryGetValue(tms, out et);
                retStr.Append(et);
                retStr.Append("-");
                tms = XMLHelper.GetTextAttrByNameAndNode(tmpNode1, "destId");
                itemDic.TryGetValue(tms, out et);
                retStr.Append(et);
                retStr.Append("-");
                et = XMLHelper.GetTextAttrByNameAndNode(tmpNode1, "srcOrd");
                retStr.Append(et);
                retStr.Append("=");
            }
            return retStr.ToString();
        }

        /// <summary>
        /// SmartArt queries addressed by a SMAT range. The range is rewritten to SHAP and resolved
        /// with SFDM to reach the data-model part, point texts are mapped by modelId, then the code
        /// gives a listing, the children of one point, picture data or link targets.
        /// </summary>
        private String GetSmartInfo(String parYuanRange, String propertyname, String longPath)
        {
            String retStr = "NOSmart";
            // Because the range goes through the SHAP route, it selects the SmartArt frame the
            // same way a SHAP range selects a shape.
            String smqAdd = GetUserValue(parYuanRange.Replace("SMAT", "SHAP"), "SFDM");
            String thiText = "";
            String smqImg;
            String xPath = "";
            String dgmNs = @"http://schemas.openxmlformats.org/drawingml/2006/diagram";
            String rsNs = @"http://schemas.openxmlformats.org/package/2006/relationships";
            String rsFile;
            String tagId = "";
            String relId = "";
            //longPath是 dgm:pt的Text 或QML.MainText
            String spText = longPath;
            String nxPath = "";
            XmlNode arNode = null;
            Dictionary<string, string> itemDic = new Dictionary<string, string>();
            xPath = "dgm:dataModel/dgm:ptLst/dgm:pt[dgm:t/a:p/a:r/a:t]";
            XmlNodeList itemNodeList = XMLHelper.GetXmlNodeListByXpath(smqAdd, xPath, "dgm", dgmNs, "a", xmlNsA, "0", "0", "0", "0");
            // A null list from an unreadable part ends with NOSmart.
            if (itemNodeList == null) return retStr;
            foreach (XmlNode tmpNode in itemNodeList)
            {
                xPath = "dgm:t/a:p/a:r/a:t";
                thiText = XMLHelper.GetSonStringByXpath(tmpNode, xPath, "dgm", dgmNs, "a", xmlNsA, "0", "0", "0", "0");
                tagId = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "modelId");
                itemDic.Add(tagId, thiText);
            }
            switch (propertyname)
            {
                // Every point text, each followed by '#'.
                case "LIST":
                    retStr = "";
                    foreach (String ss in itemDic.Values)
                    {
                        retStr = retStr + ss + "#";
                    }
                    break;
                case "MAIN":
                case "SUBT":
                    // MAIN starts from the first point's modelId in the part; SUBT from a point
                    // whose text occurs inside longPath, the last such point in dictionary order
                    // winning because the loop does not stop.
                    if (propertyname == "MAIN")
                    {
                        xPath = "dgm:dataModel/dgm:ptLst/dgm:pt/@modelId";
                        relId = XMLHelper.GetXmlNodeTextByXPath(smqAdd, xPath, "dgm", dgmNs, "0", "0", "0", "0", "0", "0");
                    }
                    else
                    {
                        //归属~页面>知识点（代码实现）>>>>知识子点（资源文件）
                        if (itemDic == null) return "NOMIANDIC";
                        foreach (KeyValuePair<string, string> Kvp in itemDic)
                        {
                            if (spText.IndexOf(Kvp.Value) >= 0)
                            {
                                relId = Kvp.Key;
                            }
                        }
                    }
                    //<dgm:cxn modelId="{CF4C809B-4571-4164-99B7-8811CE02C97F}" type="parOf" srcId="{4CF0911C-4515-47D2-86B0-E747DBE8AC84}" destId="{008A88C9-1CCC-4760-B0FF-A3C2A13C5F12}" srcOrd="0" destOrd="1"/>
                    nxPath = "dgm:dataModel/dgm:cxnLst/dgm:cxn[@srcId='" + relId + "']";
                    XmlNodeList curNodeList = XMLHelper.GetXmlNodeListByXpath(smqAdd, nxPath, "dgm", dgmNs, "0", "0", "0", "0", "0", "0");
                    StringBuilder curStringBuilder = new StringBuilder();
                    if (curNodeList == null) return "NOSUBDIC";
                    foreach (XmlNode itemNode in curNodeList)
                    {
                        tagId = XMLHelper.GetTextAttrByNameAndNode(itemNode, "destId");
                        itemDic.TryGetValue(tagId, out thiText);
                        curStringBuilder.Append(thiText);
                        curStringBuilder.Append("-");
                        thiText = XMLHelper.GetTextAttrByNameAndNode(itemNode, "srcOrd");
                        curStringBuilder.Append(thiText);
                        curStringBuilder.Append("=");
                    }
                    retStr = curStringBuilder.ToString();
                    break;
                case "PICS":
                case "IMGS":
                    retStr = "";
                    // Pictures: each point's direct a:blip child, resolved through the data part's
                    // .rels; IMGS collects GetPicColorStr and PICS GetPicSizeStr, each followed by
                    // '='.
                    xPath = "dgm:dataModel/dgm:ptLst/dgm:pt";
                    itemNodeList = XMLHelper.GetXmlNodeListByXpath(smqAdd, xPath, "dgm", dgmNs, "a", xmlNsA, "0", "0", "0", "0");
                    xPath = "a:blip";
                    foreach (XmlNode curNode in itemNodeList)
                    {

                        arNode = XMLHelper.GetSonNodeByXpath(curNode, xPath, "dgm", dgmNs, "a", xmlNsA, "0", "0", "0", "0");
                        relId = XMLHelper.GetTextAttrByNameAndNode(arNode, "r:embed");// r:embed="rId3" 
                        if (!XMLHelper.ResultIsNULL(relId))
                        {
                            rsFile = FileSystemOperation.GetRelsFile(smqAdd);
                            String relPath = "r:Relationships/r:Relationship[@Id='" + relId + "']/@Target";
                            String curTarget = XMLHelper.GetXmlNodeTextByXPath(rsFile, relPath, "r", rsNs, "0", "0", "0", "0", "0", "0");
                            smqImg = GetPartFile(rsFile, curTarget);
                            if (propertyname == "IMGS")
                            {
                                retStr = retStr + new FileSystemOperation().GetPicColorStr(smqImg) + "=";
                            }
                            else
                            {
                                retStr = retStr + new FileSystemOperation().GetPicSizeStr(smqImg) + "=";
                            }
                        }
                    }
                    break;
                case "HYDS":
                    retStr = "";
                    // Links: each point with a direct a:hlinkClick child gives target-text_, using
                    // the data part's .rels and the point's text.
                    xPath = "dgm:dataModel/dgm:ptLst/dgm:pt";
                    itemNodeList = XMLHelper.GetXmlNodeListByXpath(smqAdd, xPath, "dgm", dgmNs, "a", xmlNsA, "0", "0", "0", "0");
                    xPath = "a:hlinkClick";
                    foreach (XmlNode curNode in itemNodeList)
                    {
                        arNode = XMLHelper.GetSonNodeByXpath(curNode, xPath, "dgm", dgmNs, "a", xmlNsA, "0", "0", "0", "0");
                        relId = XMLHelper.GetTextAttrByNameAndNode(arNode, "r:id");
                        if (!XMLHelper.ResultIsNULL(relId))
                        {
                            rsFile = FileSystemOperation.GetRelsFile(smqAdd);
                            String relPath = "r:Relationships/r:Relationship[@Id='" + relId + "']/@Target";
                            String curTarget = XMLHelper.GetXmlNodeTextByXPath(rsFile, relPath, "r", rsNs, "0", "0", "0", "0", "0", "0");
                            relPath = "dgm:t/a:p/a:r/a:t";
                            smqImg = XMLHelper.GetSonStringByXpath(curNode, relPath, "dgm", dgmNs, "a", xmlNsA, "0", "0", "0", "0");
                            retStr = retStr + curTarget + "-" + smqImg + "_";
                        }
                    }
                    break;
                default:
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// Cell and table properties of one a:tbl. Row and column come from chars 8-9 and 10-11 of
        /// the full range when it has at least 12 characters, else 1 and 1; e.g. TABL01010203 reads
        /// row 2, column 3 of the first table on slide 1.
        /// </summary>
        private String GetTableInfo(XmlNode tblNode, String propertyname, String longPath, String parYuanRange, String xmlSlideFile)
        {
            String retStr = "NONETable";
            int r = 1;
            int c = 1;
            if (!(parYuanRange.Length < 12))
            {
                r = StringOper.ObjectToInt(parYuanRange.Substring(8, 2));
                c = StringOper.ObjectToInt(parYuanRange.Substring(10, 2));
            }
            // XPath positions are 1-based, matching r and c.
            String xPath = "a:tr[" + r + "]/a:tc[" + c + "]";
            XmlNode tcNode = XMLHelper.GetSonNodeByXpath(tblNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
            XmlNodeList ndItemLst = null;
            switch (propertyname)
            {
                case "TEXT":
                    retStr = XMLHelper.ReadNodeText(tcNode, "");
                    break;
                // Click link in cell text: the action when there is no r:id, else the target from
                // the slide's .rels plus, in brackets, the text of runs using that id.
                case "HYTS":
                    xPath = "//a:r/a:rPr/a:hlinkClick";
                    XmlNode curNode = XMLHelper.GetSonNodeByXpath(tcNode, xPath, "p", xmlNsDef, "a", xmlNsA, "0", "0", "0", "0");
                    String tmpRid = XMLHelper.GetTextAttrByNameAndNode(curNode, "r:id");
                    if (tmpRid.Trim() == "" || XMLHelper.ResultIsNULL(tmpRid))
                    {
                        retStr = XMLHelper.GetTextAttrByNameAndNode(curNode, "action");
                    }
                    else
                    {
                        String tmpSlide = FileSystemOperation.GetRelsFile(xmlSlideFile);
                        String xmlNS0 = "http://schemas.openxmlformats.org/package/2006/relationships";
                        xPath = "r:Relationships/r:Relationship[@Id='" + tmpRid + "']/@Target";
                        retStr = XMLHelper.GetXmlNodeTextByXPath(tmpSlide, xPath, "r", xmlNS0, "0", "0", "0", "0", "0", "0");
                        xPath = "//a:r/a:rPr/a:hlinkClick[@r:id='" + tmpRid + "']";
                        XmlNodeList curNodeList = XMLHelper.GetSonNodeListByXpath(tcNode, xPath, "p", xmlNsDef, "a", xmlNsA, "r", xmlNsR, "0", "0");
                        retStr = retStr + "[";
                        foreach (XmlNode tmpNode in curNodeList)
                        {
                            retStr = retStr + XMLHelper.ReadNodeText(tmpNode.ParentNode.ParentNode, "");
                        }
                        retStr = retStr + "]";
                    }
                    break;
                case "ROCT":
                    // Row count; COCT below counts the a:tc elements of row r.
                    xPath = "a:tr";
                    ndItemLst = XMLHelper.GetSonNodeListByXpath(tblNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                    retStr = ndItemLst.Count.ToString();
                    break;
                case "COCT":
                    xPath = "a:tr[" + r + "]/a:tc";
                    ndItemLst = XMLHelper.GetSonNodeListByXpath(tblNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                    retStr = ndItemLst.Count.ToString();
                    break;
                case "TBTW":
                    // Column width from tblGrid for column c, and in TBTH the height of row r,
                    // both in EMU.
                    xPath = "a:tblGrid/a:gridCol[" + c + "]/@w";
                    retStr = XMLHelper.GetSonStringByXpath(tblNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                    break;
                case "TBTH":
                    xPath = "a:tr[" + r + "]/@h";
                    retStr = XMLHelper.GetSonStringByXpath(tblNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                    break;
                case "MERG": // merge down
                    // Merge attributes of cell (r,c): rowSpan and gridSpan on a merge's starting
                    // cell, vMerge and hMerge on cells it covers.
                    xPath = "a:tr[" + r + "]/a:tc[" + c + "]/@rowSpan";
                    retStr = XMLHelper.GetSonStringByXpath(tblNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                    break;
                case "MECG": // merge across
                    xPath = "a:tr[" + r + "]/a:tc[" + c + "]/@gridSpan";
                    retStr = XMLHelper.GetSonStringByXpath(tblNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                    break;
                case "MERD": // merge down  被合并
                    xPath = "a:tr[" + r + "]/a:tc[" + c + "]/@vMerge";
                    retStr = XMLHelper.GetSonStringByXpath(tblNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                    break;
                case "MECD": // merge across
                    xPath = "a:tr[" + r + "]/a:tc[" + c + "]/@hMerge"; //被合并
                    retStr = XMLHelper.GetSonStringByXpath(tblNode, xPath, "a", xmlNsA, "0", "0", "0", "0", "0", "0");
                    break;
                case "TXML":
                    retStr = XMLHelper.GetXmlStringOutByNode(tcNode);
                    break;
                default:
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// Effect properties of one Timing; most codes return fields GetTimings copied, the rest
        /// read the stored cTn node.
        /// </summary>
        private String GetTimingInfo(ReadPptx.Timing curTiming, String propertyname, String longPath)
        {
            String retStr = "NONETimSHAP";
            String xPath;
            XmlNode curNode;
            switch (propertyname)
            {
                case "SQNO":
                    retStr = curTiming.timNo.ToString();
                    break;
                case "SQBH":
                    retStr = curTiming.presetSubtype;
                    break;
                case "SQAN":
                    retStr = "NoNO";
                    // First animEffect child gives transition-filter, e.g. in-fade; NoNO when the
                    // effect has none.
                    xPath = "p:childTnLst/p:animEffect";
                    curNode = XMLHelper.GetSonNodeByXpath(curTiming.timNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (curNode != null)
                    {
                        retStr = XMLHelper.GetTextAttrByNameAndNode(curNode, "transition") + "-" + XMLHelper.GetTextAttrByNameAndNode(curNode, "filter");
                    }
                    break;
                case "SQBD":
                    retStr = XMLHelper.GetXmlStringByNode(curTiming.timNode);
                    break;
                case "SQET":
                    retStr = curTiming.presetClass;
                    break;
                case "SQDE":
                    retStr = curTiming.presetID;
                    break;
                case "STRT":
                    retStr = curTiming.start;
                    break;
                case "SQNA":
                    retStr = curTiming.spid;
                    break;
                case "SQND"://音频文件地址
                    // Name of a sound attached to the effect.
                    xPath = "p:subTnLst/p:audio/p:cMediaNode/p:tgtEl/p:sndTgt/@name";
                    retStr = XMLHelper.GetSonStringByXpath(curTiming.timNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    break;
                case "HIDE":
                    // Reports the set value and, when it is hidden, appends the masterRel of that
                    // set behaviour.
                    xPath = "p:subTnLst/p:set/p:to/p:strVal/@val";
                    retStr = XMLHelper.GetSonStringByXpath(curTiming.timNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    if (retStr == "hidden")
                    {
                        xPath = "p:subTnLst/p:set/p:cBhvr/p:cTn/@masterRel";
                        retStr = retStr + "-" + XMLHelper.GetSonStringByXpath(curTiming.timNode, xPath, "p", xmlNsDef, "0", "0", "0", "0", "0", "0");
                    }
                    break;
                case "TDUR":
                    retStr = curTiming.dur;
                    break;
                case "DELY":
                    retStr = curTiming.delay;
                    break;
                case "TXML":
                    retStr = GetXmlOuterValue(curTiming.timNode, longPath);
                    break;
                default:
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// One slide, layout or master part: sldNo is the 1-based slide position, the layout's rId
        /// number, or 1 for a master; sldId is the numeric slide id, the layout name, or the master
        /// digit; sldFile is the part path on disk.
        /// </summary>
        private class Slide
        {
            public int sldNo { get; set; }
            public string sldId { get; set; }  //编号用了，链接 集合的参数。
            public string sldFile { get; set; }
        }
        /// <summary>
        /// One top-level shape from GetShapes; spNode stays attached to its loaded document so
        /// readers can run further XPath relative to it, and slideFileName lets SmartArt lookups
        /// search the whole part.
        /// </summary>
        private class Shape
        {
            public string slideFileName { get; set; }
            public int spNo { get; set; }
            public string spId { get; set; } //模板动画关系使用。
            public string spType { get; set; } //模板动画关系使用。
            public string spName { get; set; }
            public string spText { get; set; }
            /// <summary>
            /// -1 for shapes without an image, else the image path followed by its size text.
            /// </summary>
            public string spSize { get; set; }
            public XmlNode spNode { get; set; }
        }
        /// <summary>
        /// One effect-level animation node; timNode keeps the cTn for codes that read beyond the
        /// copied attributes.
        /// </summary>
        private class Timing
        {
            public int timNo { get; set; }
            public string presetSubtype { get; set; }
            public string presetClass { get; set; }
            public string presetID { get; set; }
            public string spid { get; set; }  //关系使用
            public string start { get; set; }
            public string dur { get; set; }
            public string delay { get; set; }
            public XmlNode timNode { get; set; }
        }

        public ReadPptx()
        {
        }
        /// <summary>
        /// Tab-separated listing of one slide's shapes with a header row; the header letters A, B,
        /// C and F match the SHAP selectors for text, name, id and size. slideNo is 1-based and
        /// must lie within the slide count. Returns 出错 when the package cannot be opened.
        /// </summary>
        public string GetPPTShap(string path, int slideNo) //ppt指定幻灯片的图层信息
        {
            StringBuilder retStr = new StringBuilder();
            if (!FileOpen(path)) return "出错";
            ReadPptx.Slide pptSlide = pptSlides[slideNo - 1];
            ReadPptx.Shape[] pptShapes;
            pptShapes = GetShapes(pptSlide.sldFile);
            String deType = "\t";
            retStr.Append("Xno");
            retStr.Append(deType);
            retStr.Append("CId");
            retStr.Append(deType);
            retStr.Append("XType");
            retStr.Append(deType);
            retStr.Append("BName");
            retStr.Append(deType);
            retStr.Append("FSize");
            retStr.Append(deType);
            retStr.Append("AText");
            retStr.Append("\r\n");
            foreach (ReadPptx.Shape thisShape in pptShapes)
            {
                retStr.Append(thisShape.spNo);
                retStr.Append(deType);
                retStr.Append(thisShape.spId);
                retStr.Append(deType);
                retStr.Append(thisShape.spType);
                retStr.Append(deType);
                retStr.Append(thisShape.spName);
                retStr.Append(deType);
                retStr.Append(thisShape.spSize);
                retStr.Append(deType);
                retStr.Append(thisShape.spText);
                retStr.Append("\r\n");
            }
            FileClose();
            return retStr.ToString();
        }

        /// <summary>
        /// Single query: open, one GetUserValue, delete the folder. pRange and pProperty follow
        /// GetUserValue's formats, e.g. SHAP0203 with NAME gives the name of slide 2's third shape.
        /// </summary>
        public String GetMemo(String path, String pRange, String pProperty)
        {
            if (!FileOpen(path)) return "出错！";
            String memo = GetUserValue(pRange, pProperty);
            FileClose();
            return memo;
        }
        /// <summary>
        /// Evaluates many items against one extraction. On open failure it returns one errInfo
        /// string per item, so results stay aligned with the items.
        /// </summary>
        private List<String> GetUserDataList(List<PingFenItem> paraPingItemList, String path)
        {
            if (!FileOpen(path)) return StringOper.InitListByStr(paraPingItemList.Count, errInfo);
            List<String> retItems = new List<string>();
            String tmpRetStr;
            foreach (PingFenItem curItem in paraPingItemList)
            {
                tmpRetStr = GetUserValue(curItem.pRange, curItem.pProperty);
                retItems.Add(tmpRetStr);
            }
            FileClose();
            return retItems;
        }
        /// <summary>
        /// Builds items from the string with GetPingItemListByStr, split on ◎ by default, and
        /// evaluates them all in one open/close cycle.
        /// </summary>
        public List<String> GetUserDataListByItemString(String path, String pingItemString, char split = '◎')
        {
            List<PingFenItem> paraPingItemList = PingFenItem.GetPingItemListByStr(pingItemString, split);
            List<String> retList = GetUserDataList(paraPingItemList, path);
            FileClose();
            return retList;
        }
	}
}
