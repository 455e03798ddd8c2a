/*
 * Converts a PSD file into an XML description with `gallaroPsd.Main2Xml.PsdToXml`, then answers
 * scoring queries by finding a layer node and reading a header, layer, point, text-style or
 * blending-effect value from it. A range is a four-letter value type, then a one-letter layer
 * search class, then search text, optionally followed by `|` and an alternative. `FileOpen` sets
 * `psdXmlFile`, which `getLayerNode`, `GetUserValue` and `GetPsdBlendingOptions` all read, and
 * `FileClose` deletes that XML. So queries must fall between an open and a close. `FileOpen` also
 * writes a temporary point file from the point-list items for the converter, deleting it
 * afterwards. Results are strings, including marker strings for missing data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Common;
using System.Xml;

namespace ValriNo
{
    /// <summary>
    /// /////////////////////面从PSD直接读出信息//////////////////////////
    /// </summary>
    public class ReadPsdx
    {
        /// <summary>
        /// Set by `FileOpen` to the PSD path plus `.xml`, and deleted by `FileClose`.
        /// </summary>
        string psdXmlFile;//XML文件
        #region 查找其中某个图层///////////////////////////

        /// <summary>
        /// 查找图层名称是否存在
        /// </summary>
        /// <param name="findClass">PSDLAYER字母</param>
        /// <param name="zName0">查找内容</param>
        /// <param name="fName">fname是对站字符串</param>
        /// <returns>图层位置</returns>
        private XmlNode getLayerNode(string findClass, string zName0, string fName = "")
        {
            // The XML file is queried afresh on every lookup, and layers are visited in document
            // order.
            XmlNodeList layerNodelist = XMLHelper.GetXmlNodeListByXpath(psdXmlFile, "gallaro_PSD_info/PSD_LAYERS/Psd_layer");
            string layerNodeName = "";
            // Spaces are stripped so layer names compare without spaces; `GetUserValue` has
            // already uppercased the text.
            string zName = StringOper.DelSpace(zName0);

            switch (findClass)
            {
                // Class A is an exact name match, or a match on `fName` when it starts with A. For
                // example, `fName` `ABACKGROUND` finds the layer named `BACKGROUND`.
                case "A":
                    foreach (XmlNode layerNode in layerNodelist)
                    {
                        layerNodeName = StringOper.DelSpace(XMLHelper.GetTextAttrByNameAndNode(layerNode, "NAME").ToUpper());
                        if (layerNodeName == zName) return layerNode;
                        else if ((fName.Length > 1)
                            && (fName.Substring(0, 1) == "A")
                            && (layerNodeName == StringOper.DelSpace(fName.Substring(1))))
                        {
                            return layerNode;
                        }
                    }
                    break;
                // Class B compares the `LYID` attribute text exactly, with the same prefixed
                // fallback on `fName` starting with B.
                case "B":
                    foreach (XmlNode layerNode in layerNodelist)
                    {
                        layerNodeName = XMLHelper.GetTextAttrByNameAndNode(layerNode, "LYID");
                        if (layerNodeName == zName) return layerNode;
                        else if ((fName.Length > 1)
                            && (fName.Substring(0, 1) == "B")
                            && (layerNodeName == fName.Substring(1)))
                        {
                            return layerNode;
                        }
                    }
                    break;
                // Class C returns the first layer whose numeric `LYID` lies within `zName` to
                // `zName + 3`. For example, `10` matches IDs 10 to 13.
                case "C":
                    foreach (XmlNode layerNode in layerNodelist)
                    {
                        layerNodeName = XMLHelper.GetTextAttrByNameAndNode(layerNode, "LYID");
                        if ((StringOper.ObjectToInt(layerNodeName) >= StringOper.ObjectToInt(zName))
                            && (StringOper.ObjectToInt(layerNodeName) <= StringOper.ObjectToInt(zName) + 3)) return layerNode;
                    }
                    break;
                // Class E considers only text layers. An empty search or `0` returns the first
                // text layer; otherwise the layer's text, with spaces stripped and uppercased,
                // must contain the search.
                case "E":
                    foreach (XmlNode layerNode in layerNodelist)
                    {
                        if (XMLHelper.GetTextAttrByNameAndNode(layerNode, "ISTX") == "True")
                        {
                            if (zName == "0" || zName == "")
                            {
                                return layerNode;
                            }
                            else
                            {

                                layerNodeName = StringOper.DelSpace(XMLHelper.GetSonStringByXpath(layerNode, "Font/TEXT").ToUpper());
                                if (layerNodeName.IndexOf(zName) >= 0) return layerNode;
                            }                        
                        }
                    }
                    break;
                // Class V splits the search at `~` and returns the first text layer whose text
                // contains none of the parts. For example, `RED~BLUE` skips any text layer holding
                // either word.
                case "V":
                    List<string> v_list = StringOper.StrToList(zName.ToUpper(), 0, '~');
                    int v = 0;//一个图层的一个文字中找到了要的文字个数
                    foreach (XmlNode layerNode in layerNodelist)
                    {
                        if (XMLHelper.GetTextAttrByNameAndNode(layerNode, "ISTX") == "True")
                        {
                            layerNodeName = StringOper.DelSpace(XMLHelper.GetSonStringByXpath(layerNode, "Font/TEXT").ToUpper());
                            v = 0;
                            foreach (string uCh in v_list)
                            {
                                if (layerNodeName.IndexOf(uCh) >= 0) v++;
                            }
                            if (v == 0)
                            {
                                return layerNode;
                            }
                        }
                    }
                    break;
                   
                // Class U is the same exclusion test as V, but applied to layer names across all
                // layers rather than to text.
                case "U":
                    List<string> u_list = StringOper.StrToList(zName.ToUpper(), 0, '~');
                    int u = 0;//一个图层中找到了要的文字个数
                    foreach (XmlNode layerNode in layerNodelist)
                    {
                        layerNodeName = StringOper.DelSpace(XMLHelper.GetTextAttrByNameAndNode(layerNode, "NAME").ToUpper());
                        u = 0;
                        foreach (string uCh in u_list)
                        {
                            if (layerNodeName.IndexOf(uCh) >= 0) u++;
                        }
                        if (u == 0)
                        {
                            return layerNode;
                        }

                    }
                    break;
                // Class F matches when the layer name contains the search, or the `fName` text
                // after a leading F.
                case "F":
                    foreach (XmlNode layerNode in layerNodelist)
                    {
                        layerNodeName = StringOper.DelSpace(XMLHelper.GetTextAttrByNameAndNode(layerNode, "NAME").ToUpper());
                        if (layerNodeName.IndexOf(zName) >= 0)
                            return layerNode;
                        else if ((fName.Length > 1)
                            && (fName.Substring(0, 1) == "F")
                            && (layerNodeName.IndexOf(StringOper.DelSpace(fName.Substring(1))) >= 0))
                        {
                            return layerNode;
                        }
                    }
                    break;
                // Classes M and N find the first exact name match and return the layer after it
                // (M) or before it (N) in document order, or null at either end.
                case "M":
                case "N":
                    for (int layerIndex = 0; layerIndex < layerNodelist.Count; layerIndex++)
                    {
                        layerNodeName = StringOper.DelSpace(XMLHelper.GetTextAttrByNameAndNode(layerNodelist[layerIndex], "NAME").ToUpper());
                        if (layerNodeName == zName)
                        {
                            if (findClass == "M")
                            {
                                if ((layerIndex + 1) < layerNodelist.Count) return layerNodelist[layerIndex + 1];
                                else return null;
                            }
                            else
                            {
                                if ((layerIndex - 1) >= 0) return layerNodelist[layerIndex - 1];
                                else return null;
                            }

                        }
                    }
                    break;
                default:

                    // Any other class letter compares the numeric `LYNO` attribute with the
                    // search.
                    foreach (XmlNode layerNode in layerNodelist)
                    {
                        layerNodeName = XMLHelper.GetTextAttrByNameAndNode(layerNode, "LYNO");
                        if (StringOper.ObjectToInt(layerNodeName) == StringOper.ObjectToInt(zName)) return layerNode;
                    }
                    break;

            }

            // Null is returned when no layer matches, and callers pass that null on to
            // `XMLHelper`.
            return null;
        }
        #endregion

        #region 取得层中的数据////////////////////////////////////////////

        /// <summary>
        /// 取得执行值 
        /// </summary>
        /// <param name="parRange0">产品模型中pRange</param>
        /// <param name="propertyname0">产品模型中pProperty</param>
        /// <returns></returns>
        private string GetUserValue(string parRange0, string propertyname0)
        {
            // Returned as is for a range shorter than five characters or an unlisted type.
            string replaceValue = "NONE";
            // Uppercasing makes type, class and search text case-insensitive; only `FILE` goes
            // back to the original `parRange0`.
            string parRange = parRange0.Trim().ToUpper();
            //QUDU：范围的指定
            //此处在范围设定里面写图层名比较重要。
            //被查图层|C|图层名的关键字
            //首先是范围描述欄

            string quString = StringOper.GetLeftStr(parRange, "|");
            string propertyname = propertyname0.Trim().ToUpper();


            // Five characters are the minimum: four for the type and one for the layer search
            // class.
            if (quString.Length < 5) return replaceValue;//右字符截取不足的场合

            string quTypsString = quString.Substring(0, 4);//取得范围的前四位
            // For example, `LAYRABG|x` gives type `LAYR`, class `A` and search `BG`, while
            // `vItemString` holds the text after `|` for the fallback matches.
            string quItemString = quString.Substring(5);
            string vItemString = "";
            // A `|` at position 0 leaves the fallback text empty.
            if (parRange.IndexOf("|") > 0)
            {
                vItemString = StringOper.GetRightStr(parRange, "|");
            }
            // The layer lookup runs before the switch for every type, including `HEAD` and `FILE`,
            // which do not use the node.
            XmlNode curLayerNode = getLayerNode(quString.Substring(4, 1), quItemString, vItemString);

            switch (quTypsString)
            {

                case "HEAD":
                    // `HEAD` reads the header attribute named by the property from `file_header`.
                    replaceValue = XMLHelper.GetXmlNodeTextByXPath(psdXmlFile, "gallaro_PSD_info/file_header/@" + propertyname);             
                    break;
                case "LAYR":
                    replaceValue = XMLHelper.GetTextAttrByNameAndNode(curLayerNode, propertyname);
                    break;
                case "PONT":
                    // `PONT` reads the named attribute of the layer's `Point` child.
                    replaceValue = XMLHelper.GetTextChildNodeAttr(curLayerNode, "Point", propertyname);
                    break;
                case "DRSH":
                    // Each of these cases passes a fixed effect element name, with its original
                    // case, to `GetPsdBlendingOptions`.
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "DrSh", propertyname);//DrSh
                    break;
                case "IRSH":
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "IrSh", propertyname);//Irsh
                    break;
                case "ORGL":
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "OrGl", propertyname);
                    break;
                case "IRGL":
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "IrGl", propertyname);
                    break;

                case "EBBL":
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "ebbl", propertyname);
                    break;
                case "CHFX":
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "ChFX", propertyname);
                    break;
                case "SOFI":
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "SoFi", propertyname);
                    break;
                case "GRFL":
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "GrFl", propertyname);
                    break;
                case "PATT":
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "patternFill", propertyname);
                    break;
                case "FRFX":
                    replaceValue = GetPsdBlendingOptions(curLayerNode, "FrFX", propertyname);
                    break;

                case "TYSH":
                    // `TYSH` returns `NOTYSH` for non-text layers; otherwise it returns the `Font`
                    // child named by the property.
                    if (XMLHelper.GetTextAttrByNameAndNode(curLayerNode, "ISTX") == "False")
                    {
                        replaceValue = "NOTYSH";
                    }
                    else
                    {
                        replaceValue = XMLHelper.GetSonStringByXpath(curLayerNode, "Font/" + propertyname);
                    }
                    break;
                case "FILE":
                    {
                        string dir = System.IO.Path.GetDirectoryName(psdXmlFile);
                        // The file path is taken relative to the XML's folder, using the
                        // original-case range from index 4 onward. For example, `FILEdata.ini`
                        // points to `data.ini` beside the XML.
                        string filepath = dir + "\\" + parRange0.Substring(4);
                        Models.PingFenItem pitem = new Models.PingFenItem();
                        replaceValue = pitem.GetFileInitValue(filepath, propertyname);
                    }
                    break;
                default: break;

            }


            // The value comes back unchanged, whether it is a real attribute, `NONE`, or a marker
            // from a helper.
            return replaceValue;
        }
        #endregion

        /// <summary>
        /// 层的混合样式解析
        /// </summary>
        /// <param name="curLayerNode"></param>
        private string GetPsdBlendingOptions(XmlNode curLayerNode, string blendStyle, string propertyname)
        {
            // Returned when the property code matches no case below.
            string getRttName = "NOLayerInfo*";
            //这个是阴影
            XmlNode tmpNode = XMLHelper.GetSonNodeByXpath(curLayerNode, "BlendingOptions/Resources/lfx2/" + blendStyle);
            if (tmpNode == null) return "No" + blendStyle;
            string rttColor = "";
            switch (propertyname)
            {
                case "ENAB": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "enab"); break;
                case "BLMD": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Md/Value"); break;
                // Each channel is rounded with `Math.Round`, which rounds halves to even (127.5
                // becomes 128 and 128.5 also becomes 128), then turned into hex with width 2. The
                // three channels are concatenated in red, green, blue order.
                case "CLOR"://颜色
                    {
                        getRttName = "";
                        rttColor = XMLHelper.GetSonStringByXpath(tmpNode, "Clr/Rd");
                        getRttName = getRttName + BinConversion.Dec2Hex(System.Convert.ToInt32(Math.Round(StringOper.ObjectToNum(rttColor), 0)), 2);
                        rttColor = XMLHelper.GetSonStringByXpath(tmpNode, "Clr/Grn");
                        getRttName = getRttName + BinConversion.Dec2Hex(System.Convert.ToInt32(Math.Round(StringOper.ObjectToNum(rttColor), 0)), 2);
                        rttColor = XMLHelper.GetSonStringByXpath(tmpNode, "Clr/Bl");
                        getRttName = getRttName + BinConversion.Dec2Hex(System.Convert.ToInt32(Math.Round(StringOper.ObjectToNum(rttColor), 0)), 2);
                    }
                    break;
                // The remaining codes each map to one child path, read as the node text, its
                // `Value` child or its `Nm` child.
                case "OPCT": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Opct/Value"); break;
                case "LAGL": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "lagl/Value"); break;
                case "UGLG": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "uglg"); break;
                case "DSTN": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Dstn/Value"); break;
                case "BLUR": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "blur/Value"); break;
                case "CKMT": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Ckmt/Value"); break;
                case "NOSE": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Nose/Value"); break;
                case "ANTA": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "AntA"); break;
                case "TRNS": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "TrnS/Nm"); break;
                case "CONC": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "layerConceals"); break;
                case "GLWT": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "GlwT/Value"); break;
                case "SHDN": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "ShdN/Value"); break;
                case "INPR": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Inpr/Value"); break;
                case "GLWS": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "glwS/Value"); break;
                case "BVLS": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "bvlS/Value"); break;
                case "BVLT": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "bvlT/Value"); break;
                case "SRGR": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "srgR/Value"); break;
                case "BVLD": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "bvlD/Value"); break;
                case "SFTN": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Sftn/Value"); break;
                case "LALD": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Lald/Value"); break;
                case "GLOS": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "antialiasGloss"); break;
                case "HGLM": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "hglM/Value"); break;
                case "HGLO": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "hglO/Value"); break;
                // `HGLC` builds the same red, green, blue hex string from the `hglC` colour.
                case "HGLC":
                    {
                        getRttName = "";
                        rttColor = XMLHelper.GetSonStringByXpath(tmpNode, "hglC/Rd");
                        getRttName = getRttName + BinConversion.Dec2Hex(System.Convert.ToInt32(Math.Round(StringOper.ObjectToNum(rttColor), 0)), 2);
                        rttColor = XMLHelper.GetSonStringByXpath(tmpNode, "hglC/Grn");
                        getRttName = getRttName + BinConversion.Dec2Hex(System.Convert.ToInt32(Math.Round(StringOper.ObjectToNum(rttColor), 0)), 2);
                        rttColor = XMLHelper.GetSonStringByXpath(tmpNode, "hglC/Bl");
                        getRttName = getRttName + BinConversion.Dec2Hex(System.Convert.ToInt32(Math.Round(StringOper.ObjectToNum(rttColor), 0)), 2);
                    }
                    break;
                case "SDWM": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "sdwM/Value"); break;
                case "SDWO": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "sdwO/Value"); break;
                // `SDWC` does the same for the `sdwC` colour.
                case "SDWC":
                    {
                        getRttName = "";
                        rttColor = XMLHelper.GetSonStringByXpath(tmpNode, "sdwC/Rd");
                        getRttName = getRttName + BinConversion.Dec2Hex(System.Convert.ToInt32(Math.Round(StringOper.ObjectToNum(rttColor), 0)), 2);
                        rttColor = XMLHelper.GetSonStringByXpath(tmpNode, "sdwC/Grn");
                        getRttName = getRttName + BinConversion.Dec2Hex(System.Convert.ToInt32(Math.Round(StringOper.ObjectToNum(rttColor), 0)), 2);
                        rttColor = XMLHelper.GetSonStringByXpath(tmpNode, "sdwC/Bl");
                        getRttName = getRttName + BinConversion.Dec2Hex(System.Convert.ToInt32(Math.Round(StringOper.ObjectToNum(rttColor), 0)), 2);
                    }
                    break;
                case "MPGS": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "MpgS/Nm"); break;
                case "TXTR": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "useTexture"); break;
                case "INVT": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "InvT"); break;
                case "ALGN": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Algn"); break;
                case "TSCL": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Scl/Value"); break;
                case "TDEP": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "textureDepth/Value"); break;
                case "PTRN": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Ptrn/Nm"); break;
                case "INVR": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Invr"); break;
                case "GRAD": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Grad/Nm"); break;
                case "ANGL": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Angl/Value"); break;
                case "TYPE": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Type/Value"); break;
                case "RVRS": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Rvrs"); break;
                case "FRSZ": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Sz/Value"); break;
                case "STYL": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "Styl/Value"); break;
                case "PNCT": getRttName = XMLHelper.GetSonStringByXpath(tmpNode, "PntT/Value"); break;
                default: break;
            }

            // For a recognised code whose child is missing, the result is whatever
            // `GetSonStringByXpath` returns.
            return getRttName;
        }

        /// <summary>
        /// 解析PSD文件全文测试
        /// </summary>
        /// <param name="p_FileFullPath">psd文件名</param>
        /// <param name="paraPingItemList">如果需要，可以只是指定页面的图层信息</param>
        private string FileOpen(string p_FileFullPath,List< Models.PingFenItem> paraPingItemList)
        {
            // Both names append to the full path, so `a.psd` gives `a.psd.txt` and `a.psd.xml`.
            string strPointFile = p_FileFullPath + ".txt";
            psdXmlFile = p_FileFullPath + ".xml";
            StringBuilder sbPoint = new StringBuilder();
            #region  准备点数据取得飞点文件////////////////////


            // This sentinel stands for "no previous layer", so the first group is not preceded by
            // a line break.
            string preLayerName = "###这是图层名称###";
            //得到这个图层的坐标信息
           string layerNodeName = "新取的图层名称";//当前图层的名称
                string layerNodeStr = "点的坐标";//当前图层的坐标
            //存点信息
            if (paraPingItemList != null)
            {
                foreach (Models.PingFenItem curItem in paraPingItemList)
                {
                    // Only items whose property contains `LST` and whose range contains `PONT`
                    // contribute point data.
                    if(curItem.pProperty.IndexOf("LST")>=0)
                    {
                        if (curItem.pRange.IndexOf("PONT") >= 0)
                        {
                            // Consecutive items for the same layer are appended to one line with
                            // no separator, and a new layer starts a new `name|points` line. For
                            // example, ranges `PONTA L1|p1`, `PONTA L1|p2` and `PONTA L2|p3` give
                            // `L1|p1p2`, then `L2|p3` on the next line.
                            layerNodeName = StringOper.DelSpace(StringOper.GetMidStr(curItem.pRange, "PONTA", "|"));
                            layerNodeStr = StringOper.GetRightStr(curItem.pRange, "|");
                            if (preLayerName == layerNodeName)
                            {
                                sbPoint.Append(layerNodeStr);
                            }
                            else
                            {
                                if (preLayerName != "###这是图层名称###")
                                {
                                    sbPoint.Append("\r\n");
                                }
                                sbPoint.Append(layerNodeName);
                                sbPoint.Append(@"|");
                                sbPoint.Append(layerNodeStr);
                            }
                            preLayerName = layerNodeName;
                        }
                    }

                }
            }
            #endregion
            // The point file is written in GB2312, even when it is empty.
            FileSystemOperation.WriteFile(strPointFile, sbPoint.ToString(),"GB2312");


            gallaroPsd.Main2Xml.PsdToXml(p_FileFullPath, psdXmlFile, strPointFile);




            //测试5次
            int tries = 0;
            // Up to four extra conversions run while the XML is absent, each followed by a
            // one-second sleep. That makes at most five conversion calls and about four seconds of
            // waiting.
            while (!System.IO.File.Exists(psdXmlFile) && tries < 4)
            {


                gallaroPsd.Main2Xml.PsdToXml(p_FileFullPath, psdXmlFile, strPointFile);

                System.Threading.Thread.Sleep(1000);
                tries = tries + 1;
            }
            // The point file is deleted whether or not the conversion succeeded.
            FileSystemOperation.DeleteFile(strPointFile);

            // Callers compare against these exact strings, `NoExistsFile` and `OK`.
            if (!System.IO.File.Exists(psdXmlFile))
            {//指定的文件中不存在的场合
                return "NoExistsFile";
            }
            else return "OK";
        }//
        /// <summary>
        /// Deleting the XML ends the open period; any later lookup has no file to read.
        /// </summary>
        private void FileClose()
        {

            FileSystemOperation.DeleteFile(psdXmlFile);
        }

        #region 以下几个方法取得图层信息
        /// <summary>
        /// 取得PSD图层的详细信息
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string GetPsdLayers(string path)
        {

            StringBuilder psdReturnSrting = new StringBuilder();
            string getPathOK = this.FileOpen(path, null);
            // An empty string signals that no XML could be produced.
            if (getPathOK == "NoExistsFile") return "";


            string tab = "\t";
            string wordString = "";
            int k = 0;

            //首行hengxiangxinxi
           
                psdReturnSrting.Append("No");
                psdReturnSrting.Append(tab);

                psdReturnSrting.Append("AName");
                psdReturnSrting.Append(tab);

                psdReturnSrting.Append("BBBID");
                psdReturnSrting.Append(tab);
                psdReturnSrting.Append("可见");
                psdReturnSrting.Append(tab);
            
                psdReturnSrting.Append("E文字");
                psdReturnSrting.Append("\r\n");

          
                XmlNodeList layerNodeList;
                layerNodeList = XMLHelper.GetXmlNodeListByXpath(psdXmlFile, "gallaro_PSD_info/PSD_LAYERS/Psd_layer");//图层结点
                foreach (XmlNode layerNode in layerNodeList)//
                {

                    #region 开始取基本信息，每行一个结点
                    // The row number `k` counts from 0 in document order, unlike the `LYNO`
                    // attribute used by the default search class.
                    psdReturnSrting.Append(k); psdReturnSrting.Append(tab); k++;

                    // The name is shown uppercased and without spaces, the same form class A
                    // compares against.
                    wordString = StringOper.DelSpace(XMLHelper.GetTextAttrByNameAndNode(layerNode, "NAME").ToUpper());
                    psdReturnSrting.Append(wordString); psdReturnSrting.Append(tab);

                    wordString = XMLHelper.GetTextAttrByNameAndNode(layerNode, "LYID");
                    psdReturnSrting.Append(wordString + tab);

                    wordString = XMLHelper.GetTextAttrByNameAndNode(layerNode, "VISB");
                    psdReturnSrting.Append(wordString + tab);

                    wordString = XMLHelper.GetTextAttrByNameAndNode(layerNode, "ISTX");
                    // For non-text layers, the column holds the `ISTX` value itself, such as
                    // `False`.
                    if (wordString == "True")
                    {
                        wordString = XMLHelper.GetSonStringByXpath(layerNode, "Font/TEXT");
                    }
                    psdReturnSrting.Append(wordString);
                    psdReturnSrting.Append("\r\n");
                    #endregion

                }

                string frompath = "c:\\ksdata\\pddd.xml";
                // The XML is copied to a fixed path before `FileClose` deletes it.
                FileSystemOperation.FileCopy(psdXmlFile, frompath);
                FileClose();

            return psdReturnSrting.ToString();
            
        }

        /// <summary>
        /// 取得PSD图层的备注
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string GetMemo(string path,string pRange,string pProperty)
        {
            // A single item is built from the arguments so `FileOpen` can include its point data
            // when it qualifies.
            List<Models.PingFenItem> paraPingItemList =new List<Models.PingFenItem>();
            Models.PingFenItem ite = new Models.PingFenItem();
            ite.pAnswer = "";
            ite.pCompareType= "";
            ite.pDescribe= "";
            ite.pNo = "";
            ite.pProperty = pProperty; ite.pRange = pRange; ite.pValue = 1;
            paraPingItemList.Add(ite );
            string getPathOK = this.FileOpen(path, paraPingItemList);

            // `noxmlfile` is returned when conversion fails.
            if (getPathOK == "OK")
            {
                string curvalue=GetUserValue(pRange,pProperty);
                this.FileClose();
                return curvalue;
            }
            return "noxmlfile";
        }



     
        /// <summary>
        /// 取得评分产品的用户数据
        /// </summary>
        /// <param name="paraPingItemList">被评分项目清单</param>
        /// <param name="path">用户文件名</param>
        /// <returns>用户评分文件中的数据</returns>
         private List<string> GetUserDataList(List<Models.PingFenItem> paraPingItemList, string path)
        {
            // The PSD is converted once for all items.
            string getPathOK = this.FileOpen(path, paraPingItemList);
            List<string> replyList = new List<string>();
            string getDataString;
            foreach (Models.PingFenItem curPingItem in paraPingItemList)
            {
                // On failure, every entry becomes `NoExistsFile`, so the reply list still has one
                // entry per item.
                if (getPathOK == "OK")
              {
               getDataString = this.GetUserValue(curPingItem.pRange, curPingItem.pProperty);//得到相应的数据
               
              }
              else
              {
               getDataString = getPathOK;
              }
               replyList.Add(getDataString);
            }

            this.FileClose();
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

            // Items are parsed with `split` and evaluated in one open and close of the XML.
            List<Models.PingFenItem> paraPingItemList = Models.PingFenItem.GetPingItemListByStr(pingItemString, split);
            List<string> Mylist = this.GetUserDataList(paraPingItemList, path);
            this.FileClose();
            return Mylist;
         }
        #endregion

    }
}
