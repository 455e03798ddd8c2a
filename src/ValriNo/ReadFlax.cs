/*
 * Answers queries about an FLA document by getting its DOMDocument.xml into a temporary folder and
 * reading it with XPath, every path using the "f" prefix. FileOpen makes that XML in one of two
 * ways: it unzips the FLA, or it runs a given executable with a generated JSFL script. It then
 * caches the timeline layers in Layers, and FileClose tidies up afterwards. Each query is a range
 * code plus a property code handed to GetUserValue, which resolves a layer and a frame, then reads
 * document, layer, frame, shape, instance, text, library or external-file values and returns them
 * as strings, marker texts included. The public methods reset isSecond before each query and must
 * wrap GetUserValue between FileOpen and FileClose.
 */
using Common;
using Models;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace ValriNo
{
     //Flax
     public class ReadFlax
     {
         /// <summary>
         /// One DOMLayer as read by GetLayers: its XML node for later frame and attribute lookups,
         /// its position, and attribute texts. layType holds the layerType attribute or a value
         /// GetLayers derives from the parent layer, so it can hold "guided" or "masked" as well as
         /// the stored types.
         /// </summary>
         class Layer
         {
             /// <summary>
             /// Later frame and attribute XPath queries run relative to this node, so it must stay
             /// the node from the currently loaded XML.
             /// </summary>
             public XmlNode layNode { get; set; }
             /// <summary>
             /// Zero-based position in document order. GetUserValue's M and N range modes index
             /// Layers with layNo - 1 and layNo + 1, so this value must equal the array index.
             /// </summary>
             public int layNo { get; set; }
             public string layName { get; set; }
             public string layColor { get; set; }
             public string layLocked { get; set; }
             public string layAutoNamed { get; set; }
             public string layType { get; set; }
             public string layAnimationType { get; set; }
             public string layFile { get; set; }
         }
         /// <summary>
         /// One DOMFrame of a layer, covering frames fmIndex to fmIndex + fmDuration - 1. fmArrId
         /// is its position among the layer's frame elements, which differs from fmIndex as soon as
         /// an earlier element spans more than one frame.
         /// </summary>
         class Frame
         {
             public int fmArrId { get; set; }
             public int fmIndex { get; set; }
             /// <summary>
             /// Never below 1, because GetFrames raises zero or negative values to 1, so every
             /// element covers at least its own index.
             /// </summary>
             public int fmDuration { get; set; }
             public XmlNode fmNode { get; set; }
         }

         /// <summary>
         /// Namespace bound to the prefix "f" in every query. XPath 1.0 can't match namespaced
         /// elements by bare names, so every path step carries "f:".
         /// </summary>
         private const string xmlNsDef = "http://ns.adobe.com/xfl/2008/";

         /// <summary>
         /// Temporary folder for the current document, with forward slashes and a trailing "/".
         /// DOMDocument.xml, the generated script and LIBRARY files are all resolved by appending
         /// to it.
         /// </summary>
         private string zipFilePath = "";
         private string flashXmlFile = "";
         /// <summary>
         /// Layers of every DOMTimeline in the loaded XML, or null after a failed open or when none
         /// were found. GetUserValue answers "NoLayers" while it is null.
         /// </summary>
         private Layer[] Layers = null;
         /// <summary>
         /// True after the unzip route, false after the script route. Shape, instance and text
         /// position and size queries read matrix and edge data when true, and plain
         /// left/top/width/height style attributes when false.
         /// </summary>
         private bool isXmlFlash = true;
         /// <summary>
         /// Allows one fallback hop between partner properties per query, for example ALPH to ALPS.
         /// The public methods clear it before every query, and each fallback branch sets it before
         /// recursing, so the partner can't bounce back.
         /// </summary>
         private bool isSecond = false;

         /// <summary>
         /// Makes DOMDocument.xml available under a fresh temporary folder and loads Layers from
         /// it. Returns false when the XML never appears or any step throws, and true otherwise,
         /// even if no layers were found.
         /// </summary>
         private bool FileOpen(string flaFileName, string flashExe = "")
         { try
            {
                Layers = null; //打不开时不留上一个文件的层
                //解压缩FLA
                zipFilePath = System.IO.Path.GetDirectoryName(flaFileName);
                // Builds the name from "FLAX", the current minutes and seconds, and
                // InitRandNum(15), in the folder beside the FLA. For example, C:\work\a.fla at
                // 10:05:12 gives C:/work/FLAX0512 followed by the random part and "/". Later
                // concatenations rely on the trailing slash.
                zipFilePath = zipFilePath.Replace("\\", "/") + "/FLAX" + DateTime.Now.ToString("mmss") + StringOper.InitRandNum(15)+"/";
                flashXmlFile = zipFilePath + "DOMDocument.xml";
                // An empty flashExe selects the unzip route. Any other value is treated as the
                // executable path for the script route.
                if (flashExe == "")
                {
                    FileSystemOperation fo = new FileSystemOperation();
                    // Opens the FLA as a zip archive into zipFilePath. The check after both routes
                    // fails unless the archive holds DOMDocument.xml at its root.
                    fo.UnZipFile(flaFileName, zipFilePath);
                    isXmlFlash = true;
                }
                else
                {
                    isXmlFlash = false;
                    FileSystemOperation.CreateFolderIfNotExist(zipFilePath);
                    string jsflFile = zipFilePath + "/fls2xml.jsfl";
                    // Template script body, read line by line as GB2312 text from the data folder.
                    string jsflTempFile = CommonData.dataPath + "\\zxrditdata\\370089.rar";
                    StringBuilder sb = new StringBuilder();
                    // The script has three parts: a line opening the FLA through its file URI, the
                    // template lines, and a call saving the output panel to flashXmlFile. Whatever
                    // the template prints therefore becomes DOMDocument.xml.
                    sb.Append("fl.openDocument('");
                    sb.Append(WinFileName2JsflFile(flaFileName));
                    sb.Append("'); ");
                    sb.Append("\r\n");
                    List<string> tempList = FileSystemOperation.ReadMultiFileToList(jsflTempFile, "GB2312");
                    // The Count - 1 bound leaves out the template's last line.
                    for (int i = 0; i < tempList.Count - 1; i++)
                    {
                        sb.Append(tempList[i]);
                        sb.Append("\r\n");
                    }
                    sb.Append("fl.outputPanel.save('");
                    sb.Append(WinFileName2JsflFile(flashXmlFile));
                    sb.Append("'); ");
                    FileSystemOperation.WriteFile(jsflFile, sb.ToString(), "GB2312");
                    // AdminRun returns without waiting for the process, so the only sign of
                    // completion is the output file the loop below polls for.
                    AdminRun(flashExe, jsflFile);
                    // Polls once a second, at most 20 times, so export gets about 20 seconds. A
                    // further second follows either way, so reading begins at least a second after
                    // the file is first seen or after the last try.
                    int x = 0;
                    while (!File.Exists(flashXmlFile) && x < 20)
                    {
                        System.Threading.Thread.Sleep(1000);
                        x = x + 1;
                    }
                    System.Threading.Thread.Sleep(1000);
                }
                // Both routes meet here. A missing DOMDocument.xml means failure and leaves Layers
                // null, as set at the start.
                if (!File.Exists(flashXmlFile)) return false;
                Layers = GetLayers();
                return true;
            }
            catch { }
            return false;
         }
         private static string WinFileName2JsflFile(string winFile)
         {
             return "file:///" + winFile.Replace(":", "|").Replace("\\", "/");
         }
         /// <summary>
         /// Starts appExe with optional arguments and returns at once. A failure to start is shown
         /// in a message box rather than thrown, so FileOpen only notices it through the missing
         /// output file.
         /// </summary>
         private static void AdminRun(string appExe, string args = "")
         {
             System.Diagnostics.Process p = new System.Diagnostics.Process();
             //设置要启动的应用程序
             try
             {
                 p.StartInfo.FileName = appExe;
                 if (args != "")
                 {
                     p.StartInfo.Arguments = args;  //打开文件
                 }
                 //启动应用程序
                 p.Start();
             }
             catch(System.Exception ex)
             {
               MessageBox.Show(ex.Message);
             }
             p.Dispose(); //程序照常运行，只放开句柄
         }
    
         /// <summary>
         /// noDel 0 deletes the whole temporary folder and any other value keeps it.
         /// CloseRunApp("flash") runs in both cases. GetFlaLayers and GetMemo pass 1, and
         /// GetUserDataList uses the default 0.
         /// </summary>
         private void FileClose(int noDel = 0)
         {
             if (noDel == 0)
             {
                 FileSystemOperation.DeleteFile(zipFilePath);
             }
              FileSystemOperation.CloseRunApp("flash");
         }

         //得到每层
         private Layer[] GetLayers()
         {
             // Matches DOMLayer elements under every DOMTimeline of f:timelines, in document
             // order, so several timelines are joined into one list. Only flashXmlFile is queried,
             // so layers inside LIBRARY symbol files are not read.
             string xPath = "f:DOMDocument/f:timelines/f:DOMTimeline/f:layers/f:DOMLayer";
             XmlNodeList layers = XMLHelper.GetXmlNodeListByXpath(
                 flashXmlFile, xPath, "f", xmlNsDef);
             // A null list from the helper and an empty list both end in a null return. Callers
             // therefore see either a non-empty array or null.
             if (layers == null) return null;
             Layer[] layerArr = new Layer[layers.Count];
             // Holds the previous layer's type, or the parent's type found below. It carries over
             // between iterations, so a layer whose parent index is numeric but not an earlier
             // layer is judged by the previous layer's type.
             string lastType = "normal";
             for (int i = 0; i < layers.Count; i++)
             {
                 layerArr[i] = new Layer();
                 layerArr[i].layNode = layers[i];
                 layerArr[i].layNo = i;
                 layerArr[i].layName = XMLHelper.GetTextAttrByNameAndNode(layers[i], "name");
                 layerArr[i].layColor = XMLHelper.GetTextAttrByNameAndNode(layers[i], "color");
                 layerArr[i].layLocked = XMLHelper.GetTextAttrByNameAndNode(layers[i], "locked");
                 // A missing locked attribute is reported as "false".
                 if (XMLHelper.ResultIsNULL(layerArr[i].layLocked)) layerArr[i].layLocked = "false";
                 layerArr[i].layAutoNamed = XMLHelper.GetTextAttrByNameAndNode(layers[i], "autoNamed");
                 layerArr[i].layType = XMLHelper.GetTextAttrByNameAndNode(layers[i], "layerType");
                 // Without layerType the layer is "normal", unless parentLayerIndex leads to a
                 // guide or mask type. For example, layer 0 with layerType "mask" and layer 1 with
                 // no layerType but parentLayerIndex "0" make layer 1 "masked".
                 if (XMLHelper.ResultIsNULL(layerArr[i].layType))
                 {
                     string tmpstr = XMLHelper.GetTextAttrByNameAndNode(layers[i], "parentLayerIndex");
                     layerArr[i].layType = "normal";
                     int parentNo = StringOper.ObjectToInt(tmpstr); //父层：一个引导层、遮罩层下可有几层
                     // The round-trip test tmpstr == parentNo.ToString() accepts only canonical
                     // integers, so texts such as "03" or "" never act as a parent index. parentNo
                     // < i limits the lookup to layers already filled in this loop.
                     if (parentNo >= 0 && parentNo < i && tmpstr == parentNo.ToString()) lastType = layerArr[parentNo].layType;
                     if (lastType == "guide" && tmpstr == parentNo.ToString())
                         layerArr[i].layType = "guided";
                     if (lastType == "mask" && tmpstr == parentNo.ToString())
                         layerArr[i].layType = "masked";
                 }
                 // Recorded after any derivation. A following child therefore sees "guided" or
                 // "masked", which matches neither the guide nor the mask test.
                 lastType = layerArr[i].layType;

                 layerArr[i].layAnimationType = XMLHelper.GetTextAttrByNameAndNode(layers[i], "animationType");
             }
             if (layers.Count == 0)
             {
                 return null;
             }
             return layerArr; 
         }
         //层号获取层名称
         private Layer GetLayerByName(string lyName0)
         {
             string lyName = StringOper.DelSpace(lyName0);
             foreach (Layer tmpLayer in Layers)
             {
                 if (StringOper.DelSpace(tmpLayer.layName) == lyName)
                     return tmpLayer;
             }
             return null;
         }
         //取各个帧
         private Frame[] GetFrames(Layer tmpLayer)
         {
             if (tmpLayer == null) return null;
             // The path is relative to the layer node, so only this layer's frames come back.
             XmlNodeList frames = XMLHelper.GetSonNodeListByXpath(tmpLayer.layNode, "f:frames/f:DOMFrame", "f", xmlNsDef);
             if (frames == null) return null;
             Frame[] frameArr = new Frame[frames.Count];
                 for (int j = 0; j < frames.Count; j++)
                 {
                     frameArr[j] = new Frame();
                     frameArr[j].fmNode = frames[j];
                     frameArr[j].fmArrId = j;
                     frameArr[j].fmIndex = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(frames[j], "index"));
                 frameArr[j].fmDuration = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(frames[j], "duration"));
                     if (frameArr[j].fmDuration <= 0) frameArr[j].fmDuration = 1;
                 }
             return frameArr;
         }
         //取帧值
         private Frame GetFrameByNo(int fmNo, Layer tmpLayer)
         {
             return GetFrameByNo(fmNo, this.GetFrames(tmpLayer));
         }
         /// <summary>
         /// Returns the first element whose span holds fmNo, that is fmIndex &lt;= fmNo &lt;
         /// fmIndex + fmDuration. With elements (0, duration 10) and (10, duration 5), fmNo 12
         /// gives the second, while fmNo 15 gives null.
         /// </summary>
         private Frame GetFrameByNo(int fmNo, Frame[] frames)
         {
             if (frames == null) return null;
             foreach (Frame frm in frames)
             {
                 if (fmNo >= frm.fmIndex && fmNo < (frm.fmIndex + frm.fmDuration)) return frm;
             }
             return null;
         }

         /// <summary>
         /// Resolves one query. parRange holds a four-letter part code, a layer field at positions
         /// 4-5 and a frame field at 6-7, optionally a layer name from position 8, and optionally
         /// "|" plus an extra argument. propertyname0 is a property code of at least four
         /// characters. Unknown codes leave "NONE", and failed lookups return marker texts such as
         /// "NoFrame" instead of throwing. Several properties recurse into this method with the
         /// same or a rewritten range.
         /// </summary>
         private string GetUserValue(string parRange, string propertyname0)
         {
             // Result for unknown part or property codes and for cases that find nothing to set.
             string valStr = "NONE"; 
             
             // Splits at "|": for example, "INST0102|R103" gives parRange1 "INST0102" and
             // parRange2 "R103". parRange2 serves as the path for TXML, while kflStr below carries
             // the same suffix upper-cased for INST.
             string parRange1 = StringOper.GetLeftStr(parRange.Trim(),"|");
             string parRange2 = StringOper.GetRightStrDel(parRange.Trim(), "|");
             string kflStr = "0"; //关键帧位置
             if (parRange.IndexOf("|") > 0)
             {
                 // kflStr stays "0" when there is no "|" after position 0. INST treats "0" like an
                 // R selector.
                 kflStr = StringOper.GetRightStr(parRange.Trim().ToUpper(), "|");
             }
             string part = parRange1.Length < 4 ? "" : parRange1.Substring(0, 4);   //四大对象HEAD/LAYR/FRAM/SHAP/INST
             string property = propertyname0.Trim().ToUpper();
             // The checks run in this order. A property code under four characters gives "NONE"
             // even with no document open, and any other query on an unopened document gives
             // "NoLayers".
             if (property.Length < 4) return valStr;
             if (this.Layers == null) return "NoLayers";
             if (parRange1.Length < 4) return valStr;
             int lyNo = 0; //层号
             int frmNo = 0;  //帧号

             // Layer field: characters 4-5 are parsed as a number once the range is at least six
             // characters long, otherwise layer 0 is used. For example, "LAYR03" selects
             // Layers[3], and "LAYR09" on a five-layer document returns "NOLayer*9".
             if (parRange1.Length > 5)
             {
                 lyNo = StringOper.ObjectToInt(parRange1.Substring(4,2));
                 if (lyNo >= Layers.Length) return "NOLayer*"+lyNo ;
             }
            // Layer chosen by number; the name modes below may replace it.
            Layer tmpLayer = Layers[lyNo];
             // Name modes apply when character 4 is A, M or N and the range has at least eight
             // characters. The name runs from position 8, while the frame field stays at 6-7. For
             // example, "FRAMA005Sky" means the layer named Sky, frame 5.
             if (parRange1.Length > 7 && parRange1.Substring(4, 1) == "A")//按名称得层
            {
                string lyName = parRange1.Trim().Substring(8);
                 tmpLayer  = GetLayerByName(lyName);
                 if (tmpLayer== null) return "NOLayerByName";
                 lyNo = tmpLayer.layNo;
            }
             // M takes the layer just before the named one in document order; N below takes the
             // one just after it.
             if (parRange1.Length > 7 && parRange1.Substring(4, 1) == "M")//按名称得前层
             {
                 string lyName = parRange1.Trim().Substring(8);
                 tmpLayer = GetLayerByName(lyName);
                 if (tmpLayer == null) return "NOLayerByName";
                 // M fails with "NOLayerByNameM" when the named layer is the first. N fails with
                 // "NOLayerByNameN" when it is the last.
                 lyNo = tmpLayer.layNo-1 ; if (lyNo < 0) return "NOLayerByNameM";
                 tmpLayer = Layers[lyNo];
             }
             if (parRange1.Length > 7 && parRange1.Substring(4, 1) == "N")//按名称得后层
             {
                 string lyName = parRange1.Trim().Substring(8);
                 tmpLayer = GetLayerByName(lyName);
                 if (tmpLayer == null) return "NOLayerByName";
                 lyNo = tmpLayer.layNo + 1; if (lyNo >= Layers.Length) return "NOLayerByNameN";
                  tmpLayer = Layers[lyNo];
             }

             // Frame field: characters 6-7 give a one-based frame number, at most 99 in digits. A
             // letter A to N at position 6 gives 100 + letter offset * 10 + digit 7. For example,
             // "05" gives 5, "B5" gives 100 + 10 + 5 = 115, and "N9" gives 239.
             if (parRange1.Length > 7)
             {
                 frmNo = StringOper.ObjectToInt(parRange1.Substring(6, 2));
                 int aPos ="ABCDEFGHIJKLMN".IndexOf(parRange1.Substring(6, 1)); //按逆数第几帧
                 if (aPos>= 0)
                 {
                     frmNo = 100 + aPos * 10 + StringOper.ObjectToInt(parRange1.Substring(7, 1));
                 }
             }
             if (lyNo < 0)  lyNo = 0;
             // Converts to the zero-based value GetFrameByNo compares with fmIndex. A missing
             // frame field (0) and frame 1 both end at index 0.
             frmNo = frmNo - 1 ; //从0开始
             if (frmNo < 0) frmNo = 0;  
            // Looked up for every part, even those that ignore it. FRAM, SHAP, INST and TEXT
            // return their "NoFrame" marker when it is null.
            Frame tmpFrame = GetFrameByNo(frmNo, tmpLayer);
            //取得具体值
            string matProps = "";
            XmlNode parNode = null;
            XmlNode tmpNode = null;
            string xPath = "";
            // The part code picks which node the property is read from. LAYR and SHAP return from
            // inside their cases, and an unknown part returns "NONE" from the default.
            switch (part)
             {
                 // HEAD reads document-wide values from the root element. Missing height, width,
                 // background colour and frame rate fall back to 400, 550, "#FFFFFF" and 24.
                 case "HEAD":
                    xPath = "f:DOMDocument";
                    parNode = XMLHelper.GetXmlNodeByXpath(
                            flashXmlFile, xPath, "f", xmlNsDef);
                     switch (property)
                     {
                         // Lists library content in one string: each DOMBitmapItem name as "-M_" +
                         // name, then each symbol Include href as "-S_" + href. For example:
                         // "-M_bg.png-S_Ball.xml".
                         case "LIBR"://
                             #region
                             StringBuilder sb = new StringBuilder();
                             xPath = "f:DOMDocument/f:media/f:DOMBitmapItem";
                             XmlNodeList bitms = XMLHelper.GetXmlNodeListByXpath(
                                 flashXmlFile, xPath, "f", xmlNsDef);
                            foreach (XmlNode bitm in bitms)
                            {
                                sb.Append("-M_" + XMLHelper.GetTextAttrByNameAndNode(bitm, "name"));
                            }
                               xPath = "f:DOMDocument/f:symbols/f:Include";
                            XmlNodeList syms = XMLHelper.GetXmlNodeListByXpath(
                                 flashXmlFile, xPath, "f", xmlNsDef);
                            foreach (XmlNode sym in syms)
                            {
                                sb.Append("-S_" + XMLHelper.GetTextAttrByNameAndNode(sym, "href"));
                            }
                             valStr = sb.ToString();
                             #endregion
                             break;
                         // Passes the "|" suffix of the range to GetXmlOuterValue as a path
                         // relative to the root element.
                         case "TXML"://元素原始XML  所有标签ns
                             #region
                             valStr = GetXmlOuterValue(parNode, parRange2);
                             #endregion
                             break;
                         case "HIGT":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "height");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "400";
                             #endregion
                             break;
                         case "WITH":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "width");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "550";
                             #endregion
                             break;
                         case "CLOR":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "backgroundColor");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "#FFFFFF";
                             #endregion
                             break;
                         case "RATE":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "frameRate");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "24";
                             #endregion
                             break;
                         // LYCT and LAYS come from the cached Layers array, not from the XML. LAYS
                         // keeps a trailing "-", for example "Layer 1-Layer 2-".
                         case "LYCT":
                             #region
                             valStr = Layers.Length.ToString();
                             #endregion
                             break;
                         case "LAYS":
                             #region
                             valStr = "";
                             foreach (Layer lay in Layers)
                             {
                                 valStr = valStr + lay.layName + "-";
                             }
                             #endregion
                             break;

                         default: break;
                     }
                     break;
                 // Layer queries return from inside this case. A missing layer has already
                 // produced a marker earlier, so reaching EXIS means the layer was resolved.
                 case "LAYR"://层
                     switch (property)
                     {
                         case "EXIS":
                             #region
                             valStr = "EXIST";
                             #endregion
                             break; 
                         case "TYPE":
                             #region
                             valStr = tmpLayer.layType;
                             #endregion
                             break;
                         case "LYNO":
                             #region
                             valStr = tmpLayer.layNo.ToString();
                             #endregion
                             break;
                     case "VISB":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpLayer.layNode, "visible");
                        if (XMLHelper.ResultIsNULL(valStr))
                        {
                            valStr = "true";
                        }
                             #endregion
                             break;
                     // Frame count, taken as the end of the last frame element: fmIndex +
                     // fmDuration. For example, a last element at index 30 with duration 10 gives
                     // "40", and a layer with no frame elements gives "0".
                     case "FRCT":
                             #region
                             Frame[] frames = GetFrames(tmpLayer);
                             if (frames == null) return "0";
                             if (frames.Length < 1) return "0";
                             Frame lastFrm = frames[frames.Length - 1];
                             valStr = (lastFrm.fmIndex + lastFrm.fmDuration).ToString();
                             #endregion
                             break;
                     // Compares this layer's FRCT with another layer's. The other layer number
                     // comes from characters 6-7 of parRange, or 01 for ranges of six characters
                     // or fewer. For example, "LAYR0203" compares layer 2 with layer 3 and gives
                     // "1", "-1" or "0" as the first is longer, shorter or equal.
                     case "COCT":
                             #region
                             string lyRange = parRange.Substring(0, 4) + "01";
                             if (parRange.Length > 6)
                             {
                                 lyRange = parRange.Substring(0, 4) + parRange.Substring(6, 2);
                             }
                             int frm_jin = StringOper.ObjectToInt(this.GetUserValue(parRange, "FRCT"));
                             int cnt_hou = StringOper.ObjectToInt(this.GetUserValue(lyRange, "FRCT"));
                             if (frm_jin > cnt_hou)
                             {
                                 valStr = "1";
                             }
                             else if (frm_jin < cnt_hou)
                             {
                                 valStr = "-1";
                             }
                             else
                             {
                                 valStr = "0";
                             }
                             #endregion
                             break;
                    case "NAME":
                             #region
                             valStr = tmpLayer.layName;
                             #endregion
                            break;
                    case "LOCK":
                             #region
                             valStr = tmpLayer.layLocked;
                             #endregion
                            break;
                    case "CLOR":
                             #region
                             valStr = tmpLayer.layColor;
                             #endregion
                            break;
                     case "PLNO":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpLayer.layNode, "parentLayerIndex");
                             #endregion
                             break;
                    case "ANIM":
                             #region
                             valStr = tmpLayer.layAnimationType;
                             #endregion
                             break;
                     // Counts f:Keyframe elements directly under the layer node; FRCT uses the
                     // DOMFrame list instead.
                     case "KCNT":
                             #region
                             XmlNodeList kfLays = XMLHelper.GetSonNodeListByXpath(tmpLayer.layNode,
                                    "f:Keyframe", "f", xmlNsDef);
                             valStr = kfLays.Count.ToString();
                             #endregion
                             break;
                     case "TXML":
                             #region
                             valStr = GetXmlOuterValue(tmpLayer.layNode, parRange2);
                             #endregion
                             break;
                         default:  break;
                     }
                     return valStr;
                 case "FRAM"://关键帧和中间帧
                     // Works on the element covering the requested frame. A frame inside a span
                     // therefore reports that span's element: ANST, for example, gives its
                     // fmIndex, not the requested number.
                     if (tmpFrame == null) return "NoFrame";
                     switch (property)
                     {
                         case "INFO":   //帧名称
                             #region
                             valStr = "帧名称" + tmpFrame.fmArrId + "," + tmpFrame.fmIndex;
                             #endregion
                            break;
                         case "TYPE":
                             #region
                             valStr = tmpLayer.layType;
                             #endregion
                            break;
                         // Sound properties return the frame element's attributes as stored. Only
                         // SDLP gets a default, "false".
                         case "SDNA":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"soundName");
                             #endregion
                            break;
                         case "SDEF":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"soundEffect");
                             #endregion
                            break;
                         case "SDSY":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"soundSync");
                             #endregion
                            break;
                         case "SDLM":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"soundLoopMode");
                             #endregion
                            break;
                         case "SDLP":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"soundLoop");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "false";
                             #endregion
                            break;
                     case "ARNO":
                             #region
                             valStr = tmpFrame.fmArrId.ToString();
                             #endregion
                             break;
                         case "SCPT":   //动作脚本
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode, "actionScript");
                             #endregion
                            break;
                         case "ANTP":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"tweenType");
                             #endregion
                            break;
                         // Normalises acceleration to "True" or "False". Missing, "0" or any
                         // casing of "false" count as False; every other value, negative ones
                         // included, counts as True.
                         case "CUEA":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"acceleration");
                             if (XMLHelper.ResultIsNULL(valStr) || valStr == "0" || valStr.ToLower()=="false")
                             {
                                 valStr = "False";
                             }
                             else
                             {  valStr = "True"; }
                             #endregion
                             break;
                         // Returns the acceleration negated as an integer. For example, "30" gives
                         // "-30" and "-40" gives "40".
                         case "TWEA":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode, "acceleration");
                             valStr = (0 - StringOper.ObjectToInt(valStr)).ToString();
                             #endregion
                             break;
                         case "STBL":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"shapeTweenBlend");
                             #endregion
                            break;
                         case "ROTA":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"motionTweenRotate");
                             #endregion
                            break;
                         case "ROTM":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"motionTweenRotateTimes");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "0";
                             #endregion
                             break;
                         case "MTSC":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"motionTweenScale");
                             #endregion
                            break;
                         case "TOTP":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"motionTweenOrientToPath");
                             #endregion
                            break;
                         case "SYNC":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"motionTweenSync");
                             #endregion
                            break;
                         case "MTSN":
                             #region
                             valStr =  XMLHelper.GetTextAttrByNameAndNode(tmpFrame.fmNode,"motionTweenSnap");
                             #endregion
                            break;
                     case "ANST":
                         #region
                             valStr = tmpFrame.fmIndex.ToString();
                         #endregion
                         break;
                     case "ANDU":
                         #region
                             valStr = tmpFrame.fmDuration.ToString();
                         #endregion
                         break;
                     case "TSTR":
                             #region
                             // The XPath ends in an attribute step, so the helper returns that
                             // attribute's text from the tween's TimeMap.
                             xPath = "f:motionObjectXML/f:AnimationCore/f:TimeMap/@strength";
                             valStr = XMLHelper.GetSonStringByXpath(tmpFrame.fmNode, xPath , "f", xmlNsDef);
                             #endregion
                             break;
                         case "CODE":   //帧脚本
                             #region
                             valStr = XMLHelper.GetSonStringByXpath(tmpFrame.fmNode,
                                 "f:Actionscript/f:script", "f", xmlNsDef);
                             valStr = StringOper.DelSpace(StringOper.DelSpecialChar (valStr));
                             #endregion
                            break;
                     // Summarises the frame's element children as "elementcount:" + count, then
                     // "-" and each tag name, for example
                     // "elementcount:2-DOMShape-DOMSymbolInstance". ELEM below appends each
                     // child's XML text instead of its name.
                     case "ELST":
                         #region
                         xPath = "f:elements";
                         XmlNode tempElement = XMLHelper.GetSonNodeByXpath(tmpFrame.fmNode, xPath, "f", xmlNsDef);
                         valStr = "elementcount:" + tempElement.ChildNodes.Count;
                         foreach (XmlNode tempElement2 in tempElement.ChildNodes)
                         {
                             valStr = valStr + "-" + tempElement2.Name;
                         }
                         #endregion
                         break;
                     case "ELEM": //帧内元素
                         #region
                         xPath = "f:elements";
                         tempElement = XMLHelper.GetSonNodeByXpath(tmpFrame.fmNode, xPath, "f", xmlNsDef);
                         valStr = "elementcount:" + tempElement.ChildNodes.Count;
                         foreach (XmlNode tempElement2 in tempElement.ChildNodes)
                         {
                             valStr = valStr + "-" + XMLHelper.GetXmlStringOutByNode(tempElement2);
                         }
                         #endregion
                        break;
                     case "TXML":  //帧XML
                             #region
                             valStr = GetXmlOuterValue(tmpFrame.fmNode, parRange2);
                             #endregion
                            break;
                         default:   break;
                     }
                     break;
                 // SHAP reads the first DOMShape among the frame's elements. It computes a
                 // bounding box from the first Edge's edges attribute before switching on the
                 // property.
                 case "SHAP"://形状
                     if (tmpFrame == null) return "NoFrame4";
                     xPath = "f:elements/f:DOMShape";
                     parNode = XMLHelper.GetSonNodeByXpath(tmpFrame.fmNode,
                            xPath, "f", xmlNsDef);
                     // A frame without a DOMShape returns "NoShape" before any bounds are
                     // computed.
                     if (parNode == null) return "NoShape";
                     double tempval = 0;
                     string tempXY = XMLHelper.GetSonStringByXpath(parNode,
                            "f:edges/f:Edge/@edges", "f", xmlNsDef);
                     // Turns the edge string into "|"-separated tokens. Doubled spaces collapse,
                     // "S2" is removed, and spaces and "!" both become separators. A string that
                     // begins with "!" leaves token 0 empty, and the scan below starts at token 1.
                     tempXY = tempXY.Replace("  " , " ");
                     tempXY = tempXY.Replace("S2" , "");
                     tempXY = tempXY.Replace(" ", "|");
                     tempXY = tempXY.Replace("!", "|");
                     string[] tempXYS = tempXY.Split('|');
                     int minx = 0; int maxx = 0; int miny = 0; int maxy = 0;
                     // Bounds are computed only from 15 or more tokens; otherwise all four stay 0.
                     // Tokens are read as x, y pairs from index 1: for example, "", 100, 40, 300,
                     // 40, 300, 140 give minx 100, maxx 300, miny 40, maxy 140. A trailing x
                     // without a y updates only the x bounds.
                     if (tempXYS.Length >= 15)
                     {
                         minx = StringOper.ObjectToInt(tempXYS[1]); maxx = minx;
                         miny = StringOper.ObjectToInt(tempXYS[2]); maxy = miny;
                         for (int i = 1; i < tempXYS.Length; i += 2)
                         {
                             int x = StringOper.ObjectToInt(tempXYS[i]);
                             if (x < minx) minx = x;
                             if (x > maxx) maxx = x;
                             if ((i + 1) < tempXYS.Length)
                             {
                                 x = StringOper.ObjectToInt(tempXYS[i + 1]);
                                 if (x < miny) miny = x;
                                 if (x > maxy) maxy = x;
                             }
                         }
                     }
                  #region
                  switch (property)
                     {
                         // CLOR and STRK return the XML text of the fills element and of the first
                         // StrokeStyle, not a single colour value.
                         case "CLOR":
                            xPath = "f:fills";
                            tmpNode = XMLHelper.GetSonNodeByXpath(parNode,
                                    xPath, "f", xmlNsDef);
                             valStr = XMLHelper.GetXmlStringOutByNode(tmpNode);
                             break;
                         case "STRK":
                            xPath = "f:strokes/f:StrokeStyle";
                            tmpNode = XMLHelper.GetSonNodeByXpath(parNode,
                                    xPath, "f", xmlNsDef);
                             valStr = XMLHelper.GetXmlStringOutByNode(tmpNode);
                             break;
                         case "MATX":
                         case "MATY":
                         case "MATA":
                         case "MATB":
                         case "MATC":
                         case "MATD":
                             #region
                             string matxy = "";
                             // MATX and MATY map to the lower-cased tail tx or ty; the other four
                             // map to a, b, c or d. A missing attribute gives "0", even for a and
                             // d, whereas WITH, HIGT and OWTH default the scale to 1.0.
                             if (property == "MATX" || property == "MATY")
                             {
                                 matxy = StringOper.GetRightStr(property, 2).ToLower();
                             }
                             else
                             {
                                 matxy = StringOper.GetRightStr(property, 1).ToLower();
                             }
                             valStr = XMLHelper.GetSonStringByXpath(parNode,
                                        "f:matrix/f:Matrix/@" + matxy,  "f", xmlNsDef);
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "0";
                             #endregion
                             break;
                         case "LEFT":
                             #region
                             // With more than 15 tokens and the unzip route, left is the matrix tx
                             // plus minx / 20. For example, tx 15 and minx 2000 give 115.
                             // Otherwise, including exactly 15 tokens, the shape's left attribute
                             // is used, and a missing result becomes "0".
                             if (tempXYS.Length > 15 && isXmlFlash )
                             {
                                 string tempx = XMLHelper.GetSonStringByXpath(parNode,
                                      "f:matrix/f:Matrix/@tx", "f", xmlNsDef);
                                 if (XMLHelper.ResultIsNULL(tempx))
                                 {
                                     tempval = 0;
                                 }
                                 else
                                     tempval = StringOper.ObjectToNum(tempx);
                                 tempval = minx / 20d + tempval;
                                 valStr = tempval.ToString();
                             }
                             else
                                 valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "left");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "0";
                             #endregion
                             break;
                         case "TOPP":
                             #region
                             // Same rule as LEFT along y, using ty and miny.
                             if (tempXYS.Length > 15 && isXmlFlash)
                             {
                                 string tempy = XMLHelper.GetSonStringByXpath(parNode,
                                      "f:matrix/f:Matrix/@ty", "f", xmlNsDef);
                                 if (XMLHelper.ResultIsNULL(tempy))
                                 {
                                     tempval = 0;
                                 }
                                 else
                                     tempval = StringOper.ObjectToNum(tempy);
                                 tempval = miny / 20d + tempval;
                                 valStr = tempval.ToString();
                             }
                             else
                                 valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "top");

                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "0";
                             #endregion
                             break;
                         // Centre is LEFT plus half of WITH, each from a recursive query on the
                         // same range and so for the same shape. For example, LEFT 115 and WITH 10
                         // give 120. CTOP pairs TOPP with HIGT.
                         case "CLFT":
                             #region
                             tempval = StringOper.ObjectToNum(this.GetUserValue(parRange, "LEFT")) + 
                                       StringOper.ObjectToNum(this.GetUserValue(parRange, "WITH"))/2;
                             valStr = tempval.ToString();
                             #endregion
                             break;
                         case "CTOP":
                             #region
                             tempval = StringOper.ObjectToNum(this.GetUserValue(parRange, "TOPP")) +
                                      StringOper.ObjectToNum(this.GetUserValue(parRange, "HIGT"))/2;
                             valStr = tempval.ToString();
                             #endregion
                             break;
                         case "WITH":
                             #region
                             // Width is the edge span scaled by the matrix a value, 1.0 when
                             // missing. For example, minx 100, maxx 300 and a 2 give (300 - 100) /
                             // 20 * 2 = 20. Outside that condition the width attribute is returned
                             // as read, with no default.
                             if (tempXYS.Length > 15 && isXmlFlash)
                             {
                                 valStr = XMLHelper.GetSonStringByXpath(parNode,
                                                    "f:matrix/f:Matrix/@a",  "f", xmlNsDef);
                                 if (XMLHelper.ResultIsNULL(valStr)) valStr = "1.0";
                                 tempval = StringOper.ObjectToNum(valStr);
                                 tempval = (maxx - minx) / 20d * tempval;
                                 valStr = tempval.ToString();
                             }
                             else
                                 valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "width");
                             #endregion
                             break;
                         case "HIGT":
                             #region
                             // Same as WITH along y, using miny, maxy and the d value.
                             if (tempXYS.Length > 15 && isXmlFlash)
                             {
                                 valStr = XMLHelper.GetSonStringByXpath(parNode,
                                                    "f:matrix/f:Matrix/@d", "f", xmlNsDef);
                                 if (XMLHelper.ResultIsNULL(valStr)) valStr = "1.0";
                                 tempval = StringOper.ObjectToNum(valStr);
                                 tempval = (maxy - miny) / 20d * tempval;
                                 valStr = tempval.ToString();
                             }
                             else
                                 valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "height");
                             #endregion
                             break;
                         case "TXML"://整块XML
                             #region
                             valStr = GetXmlOuterValue(parNode, parRange2);
                             #endregion
                             break; 
                         default: break;
                     }
                  #endregion
                     return valStr;
                 // INST picks one instance from the frame's elements according to kflStr. "0" or
                 // an R selector takes the union of symbol and bitmap instances, and "A" + name
                 // filters both by libraryItemName. Anything else becomes an XPath predicate:
                 // kflStr "2" gives DOMSymbolInstance[2] | DOMBitmapInstance[2]. GetSonNodeByXpath
                 // then returns the single node used.
                 case "INST"://实例
                    if (tmpFrame == null) return "NoFrame5";
                    if (kflStr == "0" || kflStr.Substring(0, 1) == "R" )
                    {
                        xPath = "f:elements/f:DOMSymbolInstance"+"|"+"f:elements/f:DOMBitmapInstance";
                    }
                    else if (kflStr.Substring(0, 1) == "A")
                    {
                        // Matches a libraryItemName exactly equal to the text after A in kflStr,
                        // which holds that text upper-cased.
                        xPath = "f:elements/f:DOMSymbolInstance[" + "@libraryItemName='" + kflStr.Substring(1) + "']" + "|"
                            + "f:elements/f:DOMBitmapInstance[" + "@libraryItemName='" + kflStr.Substring(1) + "']";
                    }
                    else
                    {
                        xPath = "f:elements/f:DOMSymbolInstance[" + kflStr + "]"
                            + "|" + "f:elements/f:DOMBitmapInstance[" + kflStr + "]";
                    }
                     tempval = 0;
                     parNode = XMLHelper.GetSonNodeByXpath(tmpFrame.fmNode,
                            xPath, "f", xmlNsDef);
                    string instName = XMLHelper.GetTextAttrByNameAndNode(parNode, "libraryItemName"); 
                     string otherProperty = "";
                     // No instance found ends here with "NoInstance5". instName was read before
                     // this check.
                     if (parNode == null) return "NoInstance5";
                     switch (property)
                     {
                         case "INFO":
                             #region
                             valStr = instName;
                             #endregion
                             break;
                         case "MATX":
                         case "MATY":
                         case "MATA":
                         case "MATB":
                         case "MATC":
                         case "MATD":
                             #region
                             // Same mapping as the shape matrix properties: tx or ty for MATX and
                             // MATY, a to d for the rest, and "0" when missing.
                             if (property == "MATX" || property == "MATY")
                             {
                                 matProps = StringOper.GetRightStr(property, 2).ToLower();
                             }
                             else
                             {
                                 matProps = StringOper.GetRightStr(property, 1).ToLower();
                             }
                              valStr = XMLHelper.GetSonStringByXpath(parNode,
                                        "f:matrix/f:Matrix/@" + matProps, "f", xmlNsDef);
                                if (XMLHelper.ResultIsNULL(valStr)) valStr = "0";
                             #endregion
                             break;
                         case "LEFT":
                     case "TOPP":
                             #region
                        // Position is the raw translation of the instance matrix: tx/ty for the
                        // unzip route, l/t for the script route, "0" when missing. Unlike SHAP, no
                        // edge offset is added.
                        if (isXmlFlash)
                        {
                            if (property == "LEFT") matProps = "tx";
                            else matProps = "ty";
                        }
                        else
                        {
                            if (property == "LEFT") matProps = "l";
                            else matProps = "t";
                        }
                        valStr = XMLHelper.GetSonStringByXpath(parNode,
                                  "f:matrix/f:Matrix/@" + matProps, "f", xmlNsDef);
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "0";
                             #endregion
                             break;
                         case "CLFT":
                     case "CTOP":
                             #region
                        // Same centre rule as for shapes, through recursive LEFT/TOPP and
                        // WITH/HIGT queries on the full range, so the same instance selector
                        // applies. tempXY is reused here to hold the second property name.
                        if (property == "CLFT")
                        { otherProperty = "LEFT"; tempXY = "WITH"; }
                        else
                        { otherProperty = "TOPP"; tempXY = "HIGT"; }
                        tempval = StringOper.ObjectToNum(this.GetUserValue(parRange, otherProperty)) + 
                                 StringOper.ObjectToNum(this.GetUserValue(parRange, tempXY))/2;
                             valStr = tempval.ToString();
                             #endregion
                             break;
                         case "WITH":
                     case "HIGT":
                             #region
                        // Unzip route: finds a media bitmap item whose name contains the
                        // instance's library name or the layer name. Size is frameRight (or
                        // frameBottom) × quality / 1000 × matrix scale, with quality 50 when below
                        // 1. For example, frameRight 4000, quality 50 and a 1.0 give 200. The
                        // script route returns the matrix w or h attribute.
                        if (isXmlFlash)
                        {
                            if (property == "WITH") { otherProperty = "frameRight"; matProps = "a"; }
                            else { otherProperty = "frameBottom"; matProps = "d"; }
                            valStr = XMLHelper.GetSonStringByXpath(parNode,
                                                  "f:matrix/f:Matrix/@" + matProps, "f", xmlNsDef);
                            if (XMLHelper.ResultIsNULL(valStr)) valStr = "1.0";
                            xPath = "f:DOMDocument/f:media/f:DOMBitmapItem[contains(@name,'" + instName + "') or contains(@name,'" + tmpLayer.layName + "')]";
                            tmpNode = XMLHelper.GetXmlNodeByXpath(flashXmlFile, xPath, "f", xmlNsDef);
                            int quality = StringOper.ObjectToInt(XMLHelper.GetTextAttrByNameAndNode(tmpNode, "quality"));
                            if (quality < 1) quality = 50;
                            tempval = StringOper.ObjectToNum(XMLHelper.GetTextAttrByNameAndNode(tmpNode, otherProperty));
                            tempval = tempval * quality / 1000 * StringOper.ObjectToNum(valStr);
                            valStr = StringOper.ObjectToString(tempval);
                        }
                        else
                        {
                            if (property == "WITH") matProps = "w"; else matProps = "h";
                        valStr = XMLHelper.GetSonStringByXpath(parNode,
                                              "f:matrix/f:Matrix/@" + matProps, "f", xmlNsDef);
                        }
                        #endregion
                             break;
                         case "OWTH":
                     case "OHGT":
                             #region
                     // Raw matrix scale a or d, 1.0 when missing. RWTH and RHGT divide two of
                     // these values.
                     if (property == "OWTH") matProps = "a";
                        else matProps = "d";
                        valStr = XMLHelper.GetSonStringByXpath(parNode,
                                              "f:matrix/f:Matrix/@" + matProps, "f", xmlNsDef);
                        if (XMLHelper.ResultIsNULL(valStr)) valStr = "1.0";
                             #endregion
                             break;
                         case "RWTH":
                     case "RHGT":
                             #region
                        // Ratio of this instance's scale to the scale at another position. The
                        // second range keeps characters 0-4 and 8 onward of parRange1, and puts
                        // the last three characters of kflStr after its first letter at 5-7. For
                        // example, "INST0102" with "R103" queries "INST0103", layer 1 frame 3.
                        // Both use parRange1 without the suffix, so the first instance; a zero
                        // divisor becomes 1.
                        if (property == "RWTH") matProps = "OWTH";
                        else matProps = "OHGT";
                        string tstr1 = this.GetUserValue(parRange1, matProps);
                        string matStr = StringOper.GetRightFixLength(kflStr.Substring(1), 3);
                        matStr = parRange1.Substring(0, 5) + matStr + parRange1.Substring(8);
                        string tstr2 = this.GetUserValue(matStr, matProps);
                        tempval = StringOper.ObjectToNum(tstr2);
                        if (tempval == 0) tempval = 1;
                        tempval = StringOper.ObjectToNum(tstr1) / tempval;
                             valStr = tempval.ToString();
                             #endregion
                             break;
                         case "TYPE"://类型
                             #region
                             // The element name of the chosen node, which tells a symbol instance
                             // from a bitmap instance.
                             valStr = parNode.Name ;
                             #endregion
                             break;
                         case "NAME"://实例名
                             #region
                             valStr = instName;
                             #endregion
                             break;
                         // Alpha as a percentage. A numeric alphaMultiplier is multiplied by 100
                         // and returned at once, so 0.5 gives "50". Otherwise colorAlphaPercent is
                         // returned as read. If that is not numeric either, the query's single hop
                         // goes to ALPS.
                         case "ALPH":
                             #region
                             xPath = "f:color/f:Color/@alphaMultiplier";
                             valStr = XMLHelper.GetSonStringByXpath(parNode,
                                                        xPath, "f", xmlNsDef);
                             if (DataValidate.IsNumber(valStr))
                             {
                                 tempval = StringOper.ObjectToNum(valStr) * 100;
                                 return tempval.ToString();
                             }
                             //处理转换加色率
                                 xPath = "f:color/f:Color/@colorAlphaPercent";
                                valStr = XMLHelper.GetSonStringByXpath(parNode,
                                                           xPath, "f", xmlNsDef);
                             if (!DataValidate.IsNumber(valStr) && !isSecond)
                             {
                                 isSecond = true;
                                 return this.GetUserValue(parRange, "ALPS");
                             }
                             #endregion
                             break;
                         case "OPCT":
                             #region
                             xPath = "f:color/f:Color/@alphaMultiplier";
                             valStr = XMLHelper.GetSonStringByXpath(parNode,
                                                        xPath, "f", xmlNsDef)+"-";
                             //处理转换加色率
                             xPath = "f:color/f:Color/@colorMode";
                            valStr += XMLHelper.GetSonStringByXpath(parNode,
                                                              xPath, "f", xmlNsDef) + "-";
                                xPath = "f:color/f:Color/@colorAlphaPercent";
                            valStr += XMLHelper.GetSonStringByXpath(parNode,
                                                           xPath, "f", xmlNsDef);
                             #endregion
                             break;
                         case "ALPR":
                     case "ALPG":
                     case "ALPB":
                             #region
                         if (property == "ALPR") matProps = "colorRedPercent";
                         else if (property == "ALPG") matProps = "colorGreenPercent";
                         else matProps = "colorBluePercent";
                         valStr =  XMLHelper.GetTextAttrByNameAndNode(parNode, matProps);
                             #endregion
                             break;
                         // Reads the alpha amount from the anchor of the tween's keyframe at time
                         // 0, with one fallback to ALPH. Together with ALPH's own fallback,
                         // isSecond stops an ALPH/ALPS exchange after one hop.
                         case "ALPS":
                             #region
                             xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer/f:PropertyContainer[@id='Colors']" +
                                 "/f:PropertyContainer[@id='Alpha_ColorXform']/f:Property[@id='Alpha_Amount']" +
                                 "/f:Keyframe[@timevalue=0]";
                             valStr = GetAnchorRight(tmpFrame.fmNode , xPath);
                             if (!DataValidate.IsNumber(valStr) && !isSecond)
                             {
                                 isSecond = true;
                                 return this.GetUserValue(parRange, "ALPH");
                             }
                             #endregion
                             break;
                         // Same alpha property at the first keyframe with a timevalue above 0. A
                         // non-numeric result is reported as "100".
                         case "ALPE":
                             #region
                             xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer/f:PropertyContainer[@id='Colors']" +
                                 "/f:PropertyContainer[@id='Alpha_ColorXform']/f:Property[@id='Alpha_Amount']" +
                                 "/f:Keyframe[@timevalue>0]";
                             valStr = GetAnchorRight(tmpFrame.fmNode , xPath);
                             if (!DataValidate.IsNumber(valStr))
                             {
                                 valStr = "100";
                             }
                             #endregion
                             break;
                     case "ALPZ": //中间帧
                             #region
                             // Works only with an R selector. R followed by n searches for an
                             // alpha keyframe with timevalue from (n - 3) * 1000 to (n + 3) *
                             // 1000, so R10 gives 7000 to 13000. Other selectors leave "NONE".
                             if (kflStr.Substring(0, 1) == "R")
                             {
                                 int midNo = StringOper.ObjectToInt(kflStr.Substring(1));
                                 int rangeLeft = (midNo - 3) * 1000;
                                 int rangeRight = (midNo + 3) * 1000;
                                 xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer/f:PropertyContainer[@id='Colors']" +
                                     "/f:PropertyContainer[@id='Alpha_ColorXform']/f:Property[@id='Alpha_Amount']" +
                                     "/f:Keyframe[@timevalue>='" + rangeLeft + "' and @timevalue<='" + rangeRight + "']";
                                 return GetAnchorRight(tmpFrame.fmNode, xPath);
                             }
                             #endregion
                             break;
                         case "CLAR":
                     case "CLAG":
                     case "CLAB":
                     case "CLAA":
                             #region
                             // These four read offset attributes on the instance element itself,
                             // not on its f:color child, and apply no default. ALPR, ALPG and ALPB
                             // above do the same with the percent attributes.
                             if (property == "CLAR") matProps = "colorRedAmount";
                             else if (property == "CLAG") matProps = "colorGreenAmount";
                             else if (property == "CLAB") matProps = "colorBlueAmount";
                             else matProps = "colorAlphaAmount";
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, matProps);
                             #endregion
                             break;
                         // BLMD, CBMP, FRAM, BTTR and LOOP return instance attributes as stored,
                         // with no default.
                         case "BLMD":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "blendMode");
                             #endregion
                             break;
                     case "CBMP":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "cacheAsBitmap");
                             #endregion
                             break;
                     case "FRAM":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "firstFrame");
                             #endregion
                             break;
                     case "BTTR":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "buttonTracking");
                             #endregion
                             break; 
                     case "LOOP":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "theElem.loop");
                             #endregion
                             break;
                     case "SLFT":
                     case "STOP":
                             // Start position: matrix tx (or ty) plus the anchor of the Motion_X
                             // (or Motion_Y) keyframe at time 0. If that anchor is not numeric,
                             // the single hop goes to LEFT/TOPP; a later miss gives "NoKeyframe".
                             // tstr2 is the variable declared in the RWTH case, because all switch
                             // sections share one scope.
                             if (property == "SLFT")
                             {
                                 matProps = "x"; otherProperty = "LEFT"; tempXY = "X";
                             }
                             else
                             {
                                 matProps = "y"; otherProperty = "TOPP"; tempXY = "Y";
                             }
                             xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer[@id='headContainer']"+
                                               "/f:PropertyContainer[@id='Basic_Motion']/f:Property[@id='Motion_"+tempXY+"']/"+
                                                      "f:Keyframe[@timevalue=0]";
                             tstr2 = GetAnchorRight(tmpFrame.fmNode, xPath);
                             if (DataValidate.IsNumber(tstr2))
                             {
                                                    tempval = StringOper.ObjectToNum(
                                                        XMLHelper.GetSonStringByXpath(parNode,
                                         "f:matrix/f:Matrix/@t" + matProps, "f", xmlNsDef)) +  StringOper.ObjectToNum(tstr2);
                                 valStr = tempval.ToString();
                             }
                             else if (!isSecond)
                             {
                                 isSecond = true;
                                 return this.GetUserValue(parRange, otherProperty);
                             }
                             else
                                 valStr = "NoKeyframe";
                             break;
                     case "ELFT":
                     case "ETOP":
                             // End position: the same sum using the first keyframe with a
                             // timevalue above 0. There is no fallback; a miss gives "NoKeyframe".
                             if (property == "ELFT")
                             {
                                 matProps = "x";  tempXY = "X";
                             }
                             else
                             {
                                 matProps = "y";   tempXY = "Y";
                             }
                             xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer[@id='headContainer']" +
                                               "/f:PropertyContainer[@id='Basic_Motion']/f:Property[@id='Motion_" + tempXY + "']/" +
                                                      "f:Keyframe[@timevalue>0]";
                             tstr2 = GetAnchorRight(tmpFrame.fmNode, xPath);
                             if (DataValidate.IsNumber(tstr2))
                             {
                                 tempval = StringOper.ObjectToNum(
                                                        XMLHelper.GetSonStringByXpath(parNode,
                                 "f:matrix/f:Matrix/@t" + matProps, "f", xmlNsDef)) + StringOper.ObjectToNum(tstr2);
                                 valStr = tempval.ToString();
                             }
                             else
                                 valStr = "NoKeyframe";
                             break;
                     case "ZLFT":
                     case "ZTOP":
                             #region
                             // Middle position, R selector only: tx plus the anchor of a Motion_X
                             // keyframe in the (n - 3) * 1000 to (n + 3) * 1000 window, divided by
                             // xformPtXOffsetPct (1 when not positive). For example, tx 100,
                             // anchor 50 and OffsetPct 2 give 125. A non-numeric result is
                             // replaced by a LEFT/TOPP query that ignores isSecond.
                             if (property == "ZLFT")
                             {
                                 matProps = "x"; otherProperty = "LEFT"; tempXY = "X";
                             }
                             else
                             {
                                 matProps = "y"; otherProperty = "TOPP"; tempXY = "Y";
                             }
                             if (kflStr.Substring(0, 1) == "R")
                             {
                                 int midNo = StringOper.ObjectToInt(kflStr.Substring(1));
                                 int rangeLeft = (midNo - 3) * 1000;
                                 int rangeRight = (midNo + 3) * 1000;
                                 xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer[@id='headContainer']" +
                                     "/f:PropertyContainer[@id='Basic_Motion']/f:Property[@id='Motion_" + tempXY + "']" +
                                     "/f:Keyframe[@timevalue>='" + rangeLeft + "' and @timevalue<='" + rangeRight + "']";
                                 tstr2 = GetAnchorRight(tmpFrame.fmNode, xPath);
                                 valStr = "NoNO";
                                 if (DataValidate.IsNumber(tstr2))
                                 {
                                     //获取转角信息
                                     xPath = "f:motionObjectXML/f:AnimationCore/f:metadata/f:Settings";
                                     tmpNode = XMLHelper.GetSonNodeByXpath(tmpFrame.fmNode, xPath, "f", xmlNsDef);
                                     double OffsetPct = StringOper.ObjectToNum(XMLHelper.GetTextAttrByNameAndNode(tmpNode, "xformPt" + tempXY + "OffsetPct"));
                                     if (OffsetPct <= 0) OffsetPct = 1;
                                     tempval = StringOper.ObjectToNum(
                                                            XMLHelper.GetSonStringByXpath(parNode,
                                     "f:matrix/f:Matrix/@t" + matProps, "f", xmlNsDef)) + StringOper.ObjectToNum(tstr2)/OffsetPct;
                                     valStr = tempval.ToString();
                                 }
                                 if (!DataValidate.IsNumber(valStr))
                                 {
                                     valStr = this.GetUserValue(parRange, otherProperty);
                                 }
                             }
                             #endregion
                             break; 
                     case "ZRWH":
                     case "ZRHT":
                             #region
                             // Scale ratio from the Transformation Scale_X/Scale_Y property. The
                             // keyframe in the R window, or for other selectors the first one
                             // after time 0, is divided by the time-0 keyframe, which counts as 1
                             // when not positive. For example, 150 over 100 gives 1.5.
                             if (property == "ZRWH" )
                             {
                                 tempXY = "X";
                             }
                             else
                             {
                                 tempXY  = "Y";
                             }
                             if (kflStr.Substring(0, 1) == "R")
                             {
                                 int midNo = StringOper.ObjectToInt(kflStr.Substring(1));
                                 int rangeLeft = (midNo - 3) * 1000;
                                 int rangeRight = (midNo + 3) * 1000;
                                 xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer[@id='headContainer']" +
                                     "/f:PropertyContainer[@id='Transformation']/f:Property[@id='Scale_" + tempXY + "']" +
                                     "/f:Keyframe[@timevalue>='" + rangeLeft + "' and @timevalue<='" + rangeRight + "']";
                             }
                             else
                             {
                                 xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer[@id='headContainer']" +
                                   "/f:PropertyContainer[@id='Transformation']/f:Property[@id='Scale_" + tempXY + "']" +
                                   "/f:Keyframe[@timevalue>0]";
                             }
                             double keyframeScale = StringOper.ObjectToNum(GetAnchorRight(tmpFrame.fmNode, xPath));
                             xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer[@id='headContainer']" +
                                 "/f:PropertyContainer[@id='Transformation']/f:Property[@id='Scale_" + tempXY + "']" +
                                 "/f:Keyframe[@timevalue=0]";
                             tempval = StringOper.ObjectToNum(GetAnchorRight(tmpFrame.fmNode, xPath));
                             if (tempval <= 0) tempval = 1;
                             tempval =  keyframeScale  / tempval;
                             valStr = tempval.ToString();
                             #endregion
                             break;
                     case "RANL":
                             #region
                             // Rotation_Z anchor at the first keyframe after time 0. RANZ below
                             // reads it inside the R window and stays "NONE" without an R
                             // selector.
                             xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer[@id='headContainer']/f:PropertyContainer[@id='Basic_Motion']" +
                             "/f:Property[@id='Rotation_Z']/f:Keyframe[@timevalue>0]";
                             valStr = GetAnchorRight(tmpFrame.fmNode, xPath);
                             #endregion
                             break;
                     case "RANZ":
                             #region
                             if (kflStr.Substring(0, 1) == "R")
                             {
                                 int midNo = StringOper.ObjectToInt(kflStr.Substring(1));
                                 int rangeLeft = (midNo - 3) * 1000;
                                 int rangeRight = (midNo + 3) * 1000;
                                 xPath = "f:motionObjectXML/f:AnimationCore/f:PropertyContainer[@id='headContainer']" +
                                 "/f:PropertyContainer[@id='Basic_Motion']/f:Property[@id='Rotation_Z']" +
                                 "/f:Keyframe[@timevalue>='" + rangeLeft + "' and @timevalue<='" + rangeRight + "']";
                                 valStr = GetAnchorRight(tmpFrame.fmNode, xPath);
                             }
                             #endregion
                             break;
                     case "CODE":   //实例控制代码
                             #region
                             // Reads the instance's script text and passes it through
                             // DelSpecialChar and then DelSpace, as the frame CODE property does.
                             valStr = XMLHelper.GetSonStringByXpath(parNode,
                                 "f:Actionscript/f:script", "f", xmlNsDef);
                             valStr = StringOper.DelSpace(StringOper.DelSpecialChar(valStr));
                             #endregion
                             break;
                         case "TXML"://元素原始XML  所有标签ns
                             #region
                             valStr = GetXmlOuterValue(parNode, parRange2);
                             #endregion
                             break; 
                         default: break;
                     }
                     break;
                 // TEXT uses the first DOMStaticText among the frame's elements, or else the first
                 // DOMTLFText. tmpNode is the first run's DOMTextAttrs, which the font and
                 // paragraph properties read.
                 case "TEXT"://文字TEXT
                    if (tmpFrame == null) return "NoFrame";
                     xPath = "f:elements/f:DOMStaticText";
                     parNode = XMLHelper.GetSonNodeByXpath(tmpFrame.fmNode,
                            xPath, "f", xmlNsDef);
                    if (parNode == null)
                    {
                         xPath = "f:elements/f:DOMTLFText";
                         parNode = XMLHelper.GetSonNodeByXpath(tmpFrame.fmNode ,
                                xPath, "f", xmlNsDef);
                    }
                    if (parNode == null) return "NOText";
                   xPath = "f:textRuns/f:DOMTextRun/f:textAttrs/f:DOMTextAttrs";
                    tmpNode = XMLHelper.GetSonNodeByXpath(parNode,
                           xPath, "f", xmlNsDef);
                switch (property)
                     {
                         case "01":
                             break;
                         case "MATX":
                         case "MATY":
                         case "MATA":
                         case "MATB":
                         case "MATC":
                         case "MATD":
                             #region
                             if (property == "MATX" || property == "MATY")
                             {
                                 matProps = StringOper.GetRightStr(property, 2).ToLower();
                             }
                             else
                             {
                                 matProps = StringOper.GetRightStr(property, 1).ToLower();
                             }
                             valStr = XMLHelper.GetSonStringByXpath(parNode,
                                                        "f:matrix/f:Matrix/@" + matProps,  "f", xmlNsDef);
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "0";
                             #endregion
                             break;
                         case "LEFT":
                     case "TOPP":
                             #region
                         // The unzip route reads the matrix tx/ty; the script route reads the
                         // left/top attributes. No default is applied.
                         if (isXmlFlash)
                         {
                             if (property == "LEFT") matProps = "tx";  else matProps = "ty";
                             xPath = "f:matrix/f:Matrix/@" + matProps;
                             valStr = XMLHelper.GetSonStringByXpath(parNode,
                                                        xPath, "f", xmlNsDef);
                         }
                         else
                         {
                             if (property == "LEFT") matProps = "left"; else matProps = "top";
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, matProps);
                         }
                             #endregion
                             break;
                         case "HIGT":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "height");
                             #endregion
                             break;
                         case "WITH":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "width");
                             #endregion
                             break; 
                         case "TEXT":
                             #region
                             // Joins what GetLayerTxtByXmlKeys extracts for "characters" and then
                             // for "span" from the text element's inner XML.
                             valStr = XMLHelper.GetLayerTxtByXmlKeys(parNode.InnerXml, "characters", true)
                                     + XMLHelper.GetLayerTxtByXmlKeys(parNode.InnerXml, "span", true);
                             #endregion
                             break;
                         case "TYPE":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "textType");
                             #endregion
                             break;
                         case "FONT":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "face");
                             #endregion
                             break;
                         case "SIZE":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "size");
                             #endregion
                             break;
                         case "CLOR":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "fillColor");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "#000000";
                             #endregion
                             break;
                         case "BOLD":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "bold");
                             #endregion
                             break;
                         case "ITAL":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "italic");
                             #endregion
                             break;
                         case "ALIG":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "alignment");
                             #endregion
                             break;
                         case "PFFI":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "indent");
                             #endregion
                             break;
                         case "LEAD":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "lineSpacing");
                             #endregion
                             break;
                         case "PFLI":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "leftMargin");
                             #endregion
                             break;
                         case "PFRI":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "rightMargin");
                             #endregion
                             break;
                         case "HOVE":
                             #region
                             // HOVE reads the text element itself, whereas the font and paragraph
                             // properties around it read the first run's attributes.
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode , "orientation");
                             #endregion
                             break;
                    case "ROTA":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "rotation");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "false";
                             #endregion
                             break; 
                     case "FTFJ":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(tmpNode, "letterSpacing");
                             #endregion
                             break; 
                     case "TXML":
                             #region
                             valStr = GetXmlOuterValue(parNode, parRange2);
                             #endregion
                             break;
                         default: break;
                     }
                     break;
                 case "SYMB"://根节点
                     xPath = "f:DOMDocument";
                     parNode = XMLHelper.GetXmlNodeByXpath(
                             flashXmlFile, xPath, "f", xmlNsDef);
                     switch (property)
                     {
                         case "01":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "height");
                             #endregion
                             break;
                         case "02":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "width");
                             #endregion
                             break;
                         case "03":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "backgroundColor");
                             if (XMLHelper.ResultIsNULL(valStr)) valStr = "#FFFFFF";
                             #endregion
                             break;
                         case "04":
                             #region
                             valStr = XMLHelper.GetTextAttrByNameAndNode(parNode, "frameRate");
                             #endregion
                             break;

                         default: break;
                     }
                     break;
                 case "LIBR"://根节点
                     if (parRange1.Length < 5) return "NoFile";
                     // Names a file under the unzipped LIBRARY folder using everything after the
                     // part code, "|" suffix included. TEXT returns the file as GB2312 text. Any
                     // other property is used as an XPath with its original case, since
                     // propertyname0 is only trimmed, and the matching node's XML is returned.
                     string filePath = zipFilePath + "LIBRARY/" + parRange.Substring(4)  ;
                    if (property == "TEXT")
                     {
                          valStr = FileSystemOperation.ReadMultiFileToStr(filePath, "GB2312", "");
                     }
                     else
                     {
                         xPath = propertyname0.Trim();
                         parNode = XMLHelper.GetXmlNodeByXpath(filePath , xPath, "f", xmlNsDef);
                         valStr = XMLHelper.GetXmlStringOutByNode(parNode);
                     }
                     break;
                 case "FILE":  //磁盘外部文件   
                     if (parRange1.Length < 5) return "NoFile";
                     // Strips zipFilePath twice with DelRightStr on '/', appends the rest of
                     // parRange, and lets PingFenItem.GetFileInitValue read the property from that
                     // file.
                     string filePath1 = Common.StringOper.DelRightStr(zipFilePath, '/');
                     filePath1 = Common.StringOper.DelRightStr(filePath1, '/') + "/" + parRange.Substring(4);
                     valStr = new PingFenItem().GetFileInitValue(filePath1, property);
                     break;
                 default:
                     return valStr;
             }
            return valStr;
         }

         /// <summary>
         /// Returns the text after the comma in the anchor attribute of the first node matched
         /// under fmNode; for example, anchor "0,75" gives "75". Callers test the result with
         /// DataValidate.IsNumber to decide whether a keyframe was found.
         /// </summary>
         private string GetAnchorRight(XmlNode fmNode, string xPath)
         {
             XmlNode tempNode = XMLHelper.GetSonNodeByXpath(fmNode, xPath, "f", xmlNsDef);
             string ankStr = XMLHelper.GetTextAttrByNameAndNode(tempNode, "anchor");
             return Common.StringOper.GetRightStr(ankStr, ",");
         }
         private string GetXmlOuterValue(XmlNode parNode, string longPath)
         {
             // Binds the "f" prefix to the document namespace for CheckFile.GetXmlOuterValue.
             // Callers pass the range's "|" suffix as the path.
             return CheckFile.GetXmlOuterValue(parNode, longPath, "f", xmlNsDef);
         }
         private string GetXmlValue(XmlNode parNode, string xPath)
         {
             string valStr = XMLHelper.GetSonStringByXpath(
                         parNode, xPath, "f", xmlNsDef);
             return valStr;
         }
 #region 遍历供调用
         /// <summary>
         /// Opens the document and writes a tab-separated table: a No/Name/Type/Color/Locked
         /// header, then one CRLF-ended row per layer, such as "0\tLayer
         /// 1\tnormal\t#FF0000\tfalse". A failed open returns "" without calling FileClose.
         /// </summary>
         public string GetFlaLayers(string path, string flashExe = "")
         { //返回层数列表
             StringBuilder sb = new StringBuilder();
             bool isOpen = this.FileOpen(path, flashExe);
             if (!isOpen) return "";
             string flag = "\t";
             sb.Append("No"); sb.Append(flag); sb.Append("Name");
             sb.Append(flag); sb.Append("Type");
             sb.Append(flag); sb.Append("Color");
             sb.Append(flag); sb.Append("Locked");
             sb.Append("\r\n");
             foreach (Layer tmpLayer in Layers)
             {
                 sb.Append(tmpLayer.layNo);
                 sb.Append(flag); sb.Append(tmpLayer.layName);
                 sb.Append(flag); sb.Append(tmpLayer.layType);
                 sb.Append(flag); sb.Append(tmpLayer.layColor);
                 sb.Append(flag); sb.Append(tmpLayer.layLocked );
                 sb.Append("\r\n");
             }
             // Keeps the temporary folder but still ends processes matched by "flash".
             this.FileClose(1);
             return sb.ToString();

         }
         /// <summary>
         /// Single-query entry point. After a failed open Layers is null, so the query answers
         /// "NoLayers", or "NONE" for a short property code. isSecond is cleared first so this
         /// query gets its own fallback hop.
         /// </summary>
         public string GetMemo(string path, string pRange, string pProperty, string flashExe = "")
         {
             //返回用户标注文件值
              this.FileOpen(path, flashExe);
             isSecond = false;
             string valStr;
             // finally makes FileClose(1), and with it CloseRunApp, run even when the query
             // throws.
             try { valStr = GetUserValue(pRange, pProperty); }
             finally { this.FileClose(1); }
             return valStr;
         }
         /// <summary>
         /// Opens the document once and answers each item's pRange and pProperty, so the result
         /// list matches the input in length and order. isSecond is cleared per item, so one item's
         /// fallback doesn't block the next. FileClose() in finally deletes the temporary folder.
         /// </summary>
         private List<string> GetUserDataList( List<PingFenItem> paraPingItemList, string path, string flashExe = "")
         {
             //返回用户标注文件值
             this.FileOpen(path, flashExe);
             List<string> returnList = new List<string>();
             string tmpStr;
             try
             {
                 foreach (PingFenItem tmpItem in paraPingItemList)
                 {
                     isSecond = false;
                     tmpStr = GetUserValue(tmpItem.pRange, tmpItem.pProperty);
                     returnList.Add(tmpStr);
                 }
             }
             finally { this.FileClose(); }
             return returnList;
         }
         /// <summary>
         /// 获取标注值-实参为分隔的评分项字符串
         /// </summary>
         public List<string> GetUserDataListByItemString(string path, string pingItemString, char split = '◎', string flashExe = "")
         {
             // Splits the item string on split, '◎' by default, with
             // PingFenItem.GetPingItemListByStr, then answers the items in their listed order
             // through GetUserDataList.
             List<PingFenItem> tempItemList = Models.PingFenItem.GetPingItemListByStr(pingItemString, split);
             return this.GetUserDataList(tempItemList , path, flashExe);
         }
        
 #endregion
    }
}
