/*
 * Converts a version-1 PSD file, read big-endian, into an XML tree and writes it as UTF-8 without
 * a byte-order mark. PsdToXml opens the file, and ReadPsd builds the root from the header, the
 * resolution resource and the layer records. ReadLayer and ReadLayerBlock walk each layer's tagged
 * blocks, and ReadDescriptor and ReadItem recurse through descriptor data. WriteFont pulls font,
 * size and colour from a text layer's engine data, and AddPoints then appends point-file lines to
 * layers with matching names. Multi-byte reads go through length-checked helpers, so truncated
 * input throws, and PsdToXml swallows the exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Common;

namespace gallaroPsd
{
    /// <summary>
    /// PSD文件（版本1，大端字节序）转成XML：文件头、图层记录、文字图层、图层样式（lfx2）和点文件
    /// Converts a Photoshop .psd file into the gallaro_PSD_info XML that ReadPsdx reads.
    /// </summary>
    public class Main2Xml
    {
        /// <summary>
        /// Invariant culture keeps '.' as the decimal point in output and parsing whatever the
        /// machine locale.
        /// </summary>
        private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// 把PSD文件转成XML文件；不是PSD文件或读取出错时不写XML文件，从不抛出异常
        /// </summary>
        /// <param name="psdFile">PSD文件名</param>
        /// <param name="xmlFile">要写的XML文件名</param>
        /// <param name="pointFile">点文件（每行 图层名|点），GB2312</param>
        public static void PsdToXml(string psdFile, string xmlFile, string pointFile)
        {
            // Any exception before the final write is swallowed, so bad input produces no output
            // file.
            try
            {
                XmlDocument doc = new XmlDocument();
                using (FileStream fs = FileSystemOperation.OpenShared(psdFile))
                {
                    // The PSD stream is closed before the point file is read; a false result means
                    // the file is not a PSD and nothing is written.
                    if (!ReadPsd(new BinaryReader(fs), doc)) return;
                }
                AddPoints(doc, pointFile);
                // Serializing into memory first means the target file is written only after the
                // whole document has saved.
                MemoryStream ms = new MemoryStream();
                XmlWriterSettings set = new XmlWriterSettings();
                set.Indent = true;
                set.Encoding = new UTF8Encoding(false);
                using (XmlWriter w = XmlWriter.Create(ms, set)) doc.Save(w);
                File.WriteAllBytes(FileSystemOperation.GetLocalPath(xmlFile), ms.ToArray());
            }
            catch (Exception) { }
        }

        #region 文件结构
        /// <summary>
        /// 读文件头、图像资源和图层记录，写入doc；不是PSD返回false
        /// </summary>
        private static bool ReadPsd(BinaryReader r, XmlDocument doc)
        {
            // Needs at least the 26-byte fixed header, the "8BPS" signature and version 1; the six
            // bytes after the version are skipped.
            if (r.BaseStream.Length < 26 || Key(r) != "8BPS" || U16(r) != 1) return false;
            Skip(r, 6);
            XmlElement root = doc.CreateElement("gallaro_PSD_info");
            doc.AppendChild(root);
            XmlElement head = Child(root, "file_header");
            head.SetAttribute("SIGNATURE", "8BPS");
            head.SetAttribute("VERSION", "1");
            head.SetAttribute("CHANNELS", U16(r).ToString());
            head.SetAttribute("HEIGHT", U32(r).ToString());
            head.SetAttribute("WIDTH", U32(r).ToString());
            head.SetAttribute("DEPTH", U16(r).ToString());
            head.SetAttribute("COLORMODE", U16(r).ToString());
            Skip(r, U32(r));//颜色模式数据

            // U32 runs before Position is read, so resEnd is measured from just after the length
            // field.
            long resEnd = U32(r) + r.BaseStream.Position;//图像资源，只取分辨率 0x03ED
            // Twelve bytes is the smallest resource header read here; a non-"8BIM" signature also
            // ends the scan.
            while (r.BaseStream.Position + 12 <= resEnd && Key(r) == "8BIM")
            {
                int id = U16(r);
                int nameLen = r.ReadByte();
                // The name's length byte plus text is padded to an even total and the length byte
                // is already read: length 0 skips 1 byte, length 3 skips 3 bytes, 4 in all.
                Skip(r, (nameLen + 2) / 2 * 2 - 1);
                long size = U32(r);
                // Resource data is padded to even length: size 5 moves next 6 bytes on.
                long next = r.BaseStream.Position + (size + 1) / 2 * 2;
                if (id == 0x03ED && size >= 16)
                {
                    // Resolution is 16.16 fixed point: 4718592 / 65536 gives 72; the four bytes
                    // between the two values are skipped.
                    head.SetAttribute("HRES", Num(I32(r) / 65536.0));
                    Skip(r, 4);
                    head.SetAttribute("VRES", Num(I32(r) / 65536.0));
                }
                r.BaseStream.Position = next;
            }
            // Jumping to resEnd keeps the layer section aligned even if the loop stopped early on
            // a bad signature.
            r.BaseStream.Position = resEnd;

            XmlElement layers = Child(root, "PSD_LAYERS");
            int count = 0;
            // When the section length is under 4, the inner length is never read; an inner length
            // under 2 leaves room for no count.
            long lmLen = U32(r);
            if (lmLen >= 4 && U32(r) >= 2)
            {
                // Only the magnitude of the signed count is used, so -3 reads three layers.
                count = Math.Abs((int)I16(r));//负数表示第一个alpha通道是合成图的透明度
                for (int i = 0; i < count; i++) ReadLayer(r, Child(layers, "Psd_layer"), i);
            }
            // LAYERCOUNT is 0 when the layer section is empty or too short.
            head.SetAttribute("LAYERCOUNT", count.ToString());
            return true;
        }

        /// <summary>
        /// 读一个图层记录（图层与蒙版信息段里）
        /// </summary>
        private static void ReadLayer(BinaryReader r, XmlElement layer, int no)
        {
            // The rectangle comes in top, left, bottom, right order; left 10 and right 110 give
            // WIDTH 100.
            int top = I32(r), left = I32(r), bottom = I32(r), right = I32(r);
            int channels = U16(r);
            // Each channel entry is six bytes and is skipped whole.
            Skip(r, channels * 6L);
            // The first key is discarded; only the second, the blend mode key, is kept.
            Key(r);
            string blend = Key(r);
            int opacity = r.ReadByte(), clipping = r.ReadByte(), flags = r.ReadByte();
            r.ReadByte();
            // extraEnd bounds the mask, ranges, name and tagged blocks, and ReadLayer always ends
            // there.
            long extraEnd = U32(r) + r.BaseStream.Position;
            Skip(r, U32(r));//图层蒙版
            Skip(r, U32(r));//混合范围
            int nameLen = r.ReadByte();
            // Encoding.Default uses the machine's code page; a later "luni" block replaces this
            // name with the Unicode one.
            string name = Encoding.Default.GetString(Bytes(r, nameLen));
            // The length byte plus name is padded to a multiple of 4: length 5 skips 2 bytes for 8
            // in all.
            Skip(r, (nameLen + 4) / 4 * 4 - 1 - nameLen);

            layer.SetAttribute("LYNO", no.ToString());
            layer.SetAttribute("NAME", name);
            // A set 2 bit in the flags makes VISB "False".
            layer.SetAttribute("VISB", ((flags & 2) == 0) ? "True" : "False");
            // Every layer starts as non-text; WriteFont switches this to "True" when a TySh block
            // is read.
            layer.SetAttribute("ISTX", "False");
            layer.SetAttribute("TOP", top.ToString());
            layer.SetAttribute("LEFT", left.ToString());
            layer.SetAttribute("BOTTOM", bottom.ToString());
            layer.SetAttribute("RIGHT", right.ToString());
            layer.SetAttribute("WIDTH", (right - left).ToString());
            layer.SetAttribute("HEIGHT", (bottom - top).ToString());
            layer.SetAttribute("OPACITY", opacity.ToString());
            layer.SetAttribute("BLENDMODE", blend.Trim());
            layer.SetAttribute("CLIPPING", clipping.ToString());
            layer.SetAttribute("FLAGS", flags.ToString());
            layer.SetAttribute("CHANNELS", channels.ToString());

            while (r.BaseStream.Position + 12 <= extraEnd)//附加图层信息
            {
                long start = r.BaseStream.Position;
                string sig = Key(r);
                for (int k = 1; k < 4 && sig != "8BIM" && sig != "8B64"; k++)
                {//有的块长度不含补齐的字节，向后找签名
                    r.BaseStream.Position = start + k;
                    sig = Key(r);
                }
                // If none of the four tried offsets holds a signature, the remaining blocks of
                // this layer are skipped.
                if (sig != "8BIM" && sig != "8B64") break;
                string key = Key(r);
                long len = U32(r);
                // Block lengths are rounded up to even: 7 becomes 8.
                long blockEnd = r.BaseStream.Position + (len + 1) / 2 * 2;
                // A failing block is abandoned on its own and any elements it already added stay;
                // resetting to blockEnd lets the next block still be read.
                try { ReadLayerBlock(r, layer, key); }
                catch (Exception) { }
                r.BaseStream.Position = blockEnd;
            }
            r.BaseStream.Position = extraEnd;
        }

        /// <summary>
        /// 读一个附加图层信息块：luni、lyid、lsct、iOpa、TySh、lfx2
        /// </summary>
        private static void ReadLayerBlock(BinaryReader r, XmlElement layer, string key)
        {
            // Other keys fall through, and the caller skips their bytes by length.
            switch (key)
            {
                case "luni":
                    layer.SetAttribute("NAME", UniString(r));
                    break;
                case "lyid":
                    layer.SetAttribute("LYID", U32(r).ToString());
                    break;
                case "lsct":
                    layer.SetAttribute("SECTION", U32(r).ToString());
                    break;
                case "iOpa":
                    layer.SetAttribute("FILLOPACITY", r.ReadByte().ToString());
                    break;
                case "TySh":
                    {
                        // Six doubles sit between 2 skipped bytes and 6 skipped bytes before the
                        // descriptor.
                        Skip(r, 2);
                        double[] t = new double[6];
                        for (int i = 0; i < 6; i++) t[i] = F64(r);
                        Skip(r, 6);
                        // The descriptor element is never appended to the layer, so it serves only
                        // as a lookup tree for WriteFont and is absent from the output.
                        XmlElement desc = layer.OwnerDocument.CreateElement("TySh");
                        ReadDescriptor(r, desc, 0);
                        // The scale is the length of the vector (t[2], t[3]); 0 and 2 give 2,
                        // doubling a size of 12 to 24.
                        WriteFont(layer, desc, Math.Sqrt(t[2] * t[2] + t[3] * t[3]));
                    }
                    break;
                case "lfx2":
                    {
                        Skip(r, 8);
                        // Child always appends, so this builds a fresh
                        // BlendingOptions/Resources/lfx2 chain under the layer.
                        XmlElement lfx = Child(Child(Child(layer, "BlendingOptions"), "Resources"), "lfx2");
                        ReadDescriptor(r, lfx, 0);
                    }
                    break;
            }
        }
        #endregion

        #region 描述符（Photoshop action descriptor）
        /// <summary>
        /// 读一个描述符，每一项写成以键名（去掉尾部空格）命名的子元素
        /// </summary>
        private static void ReadDescriptor(BinaryReader r, XmlElement parent, int depth)
        {
            // Depths 0 through 32 are allowed; deeper nesting throws, and ReadLayer's block catch
            // drops the block.
            if (depth > 32) throw new InvalidDataException();
            // The class name and id are read only to advance the stream.
            UniString(r);//类名
            Id(r);//类ID
            long n = U32(r);
            for (long i = 0; i < n; i++)
            {
                string key = Id(r);
                // Child encodes keys that are not valid XML names, and repeated keys become
                // sibling elements.
                ReadItem(r, Child(parent, key), Key(r), depth);
            }
        }

        /// <summary>
        /// 读描述符里的一个值：数值、布尔、文字写成文本；单位数值和枚举写成 Type、Value 子元素
        /// </summary>
        private static void ReadItem(BinaryReader r, XmlElement el, string type, int depth)
        {
            switch (type)
            {
                case "Objc":
                case "GlbO":
                    ReadDescriptor(r, el, depth + 1);
                    break;
                case "VlLs":
                    {
                        long n = U32(r);
                        // Each list entry becomes its own Item element, its type key read just
                        // before it.
                        for (long i = 0; i < n; i++) ReadItem(r, Child(el, "Item"), Key(r), depth + 1);
                    }
                    break;
                case "doub": el.InnerText = Num(F64(r)); break;
                case "UntF":
                    Child(el, "Type").InnerText = Key(r);
                    Child(el, "Value").InnerText = Num(F64(r));
                    break;
                case "UnFl":
                    {
                        Child(el, "Type").InnerText = Key(r);
                        long n = U32(r);
                        // Each value gets its own Value element under one Type.
                        for (long i = 0; i < n; i++) Child(el, "Value").InnerText = Num(F64(r));
                    }
                    break;
                case "TEXT": el.InnerText = UniString(r); break;
                case "enum":
                    Child(el, "Type").InnerText = Id(r);
                    Child(el, "Value").InnerText = Id(r);
                    break;
                case "long": el.InnerText = I32(r).ToString(); break;
                // The left read runs first, so it is the high half: 1 then 2 gives 4294967298.
                case "comp": el.InnerText = ((long)U32(r) << 32 | U32(r)).ToString(); break;
                case "bool": el.InnerText = (r.ReadByte() != 0) ? "True" : "False"; break;
                case "type":
                case "GlbC":
                    // The class name is dropped and only the class id is kept.
                    UniString(r);
                    el.InnerText = Id(r);
                    break;
                case "alis":
                case "Pth ":
                    Skip(r, U32(r));
                    break;
                case "tdta"://原始数据（如EngineData），用Base64保存
                    // Raw data is kept as Base64 so binary EngineData survives as XML text;
                    // WriteFont decodes it.
                    el.InnerText = Convert.ToBase64String(Bytes(r, U32(r)));
                    break;
                case "obj ":
                    {
                        long n = U32(r);
                        for (long i = 0; i < n; i++)
                        {
                            string form = Key(r);
                            XmlElement item = Child(el, form.Trim());
                            // Idnt and indx forms are a bare integer with no class fields.
                            if (form == "Idnt" || form == "indx") { item.InnerText = I32(r).ToString(); continue; }
                            UniString(r);
                            string cls = Id(r);
                            // For prop, Enmr, rele and name, the value after the class id is kept;
                            // any other form keeps the class id itself.
                            if (form == "prop") item.InnerText = Id(r);
                            else if (form == "Enmr") { Id(r); item.InnerText = Id(r); }
                            else if (form == "rele") item.InnerText = I32(r).ToString();
                            else if (form == "name") item.InnerText = UniString(r);
                            else item.InnerText = cls;
                        }
                    }
                    break;
                // An unknown type throws because its length cannot be known, which ends the whole
                // block.
                default: throw new InvalidDataException(type);
            }
        }
        #endregion

        #region 文字图层
        /// <summary>
        /// 文字图层：ISTX=True，Font 子元素放文字、字体、字号、颜色、方向和消除锯齿
        /// </summary>
        private static void WriteFont(XmlElement layer, XmlElement desc, double scale)
        {
            layer.SetAttribute("ISTX", "True");
            XmlElement font = Child(layer, "Font");
            Child(font, "TEXT").InnerText = Text(desc, "Txt");
            // Decoding byte-for-byte keeps string indexes equal to byte offsets, so PdfString can
            // cast characters back to bytes.
            string engine = Latin1(Convert.FromBase64String(Text(desc, "EngineData")));
            int run = engine.IndexOf("/StyleRun");
            // Without a /StyleRun, searches for font, size and colour start at the beginning.
            if (run < 0) run = 0;
            string fontNo = Token(engine, "/Font ", run);
            int set = engine.IndexOf("/FontSet");
            // An unparsable font number gives 0, and negatives are clamped to 0.
            int index = (int)Math.Max(0, Number(fontNo));
            // Walks the /Name entries after /FontSet and takes the one at index: index 2 takes the
            // third. With no /FontSet or too few names, no FONTNAME is written.
            for (int i = 0, p = set; set >= 0 && p >= 0; i++)
            {
                p = engine.IndexOf("/Name (", p + 1);
                if (p >= 0 && i == index) { Child(font, "FONTNAME").InnerText = PdfString(engine, p + 7); break; }
            }
            string size = Token(engine, "/FontSize ", run);
            // The size is multiplied by the transform scale and rounded to 2 places: 12 at scale
            // 1.5 gives 18. A non-positive scale counts as 1.
            if (size != "") Child(font, "FONTSIZE").InnerText = Num(Math.Round(Number(size) * (scale > 0 ? scale : 1), 2));
            int fill = engine.IndexOf("/FillColor", run);
            int values = (fill < 0) ? -1 : engine.IndexOf("/Values [", fill);
            if (values >= 0)
            {
                // Up to 80 characters after "/Values [" are split into numbers, the first being
                // alpha and the next three red, green and blue.
                string[] argb = engine.Substring(values + 9, Math.Min(80, engine.Length - values - 9)).Split(new char[] { ' ', ']', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string color = "";
                // Components from 0 to 1 become two hex digits each: [1 1 0 0] gives "FF0000";
                // fewer numbers give a shorter string.
                for (int i = 1; i < 4 && i < argb.Length; i++) color += ((int)Math.Round(Number(argb[i]) * 255)).ToString("X2");
                Child(font, "FONTCOLOR").InnerText = color;
            }
            // These paths read the Value child that ReadItem writes for enum items; a missing item
            // gives "".
            Child(font, "ORNT").InnerText = Text(desc, "Ornt/Value");
            Child(font, "ANTA").InnerText = Text(desc, "AntA/Value");
        }

        /// <summary>
        /// EngineData 里 name 后面的一个记号
        /// </summary>
        private static string Token(string engine, string name, int from)
        {
            int p = engine.IndexOf(name, from);
            if (p < 0) return "";
            p += name.Length;
            int e = p;
            while (e < engine.Length && " \r\n\t/>]".IndexOf(engine[e]) < 0) e++;
            return engine.Substring(p, e - p);
        }

        /// <summary>
        /// EngineData 里括号中的字符串（FE FF 开头为UTF-16BE）
        /// </summary>
        private static string PdfString(string engine, int p)
        {
            List<byte> b = new List<byte>();
            for (; p < engine.Length && engine[p] != ')'; p++)
            {
                // A backslash makes the next character literal, so "\)" does not end the string.
                if (engine[p] == '\\' && p + 1 < engine.Length) p++;
                b.Add((byte)engine[p]);
            }
            byte[] a = b.ToArray();
            // A leading FE FF selects UTF-16BE; otherwise each byte is one character.
            if (a.Length >= 2 && a[0] == 0xFE && a[1] == 0xFF) return Clean(Encoding.BigEndianUnicode.GetString(a, 2, a.Length - 2));
            return Clean(Latin1(a));
        }

        /// <summary>
        /// Evaluates an XPath relative to el and returns "" when nothing matches.
        /// </summary>
        private static string Text(XmlElement el, string path)
        {
            XmlNode n = el.SelectSingleNode(path);
            return (n == null) ? "" : n.InnerText;
        }
        #endregion

        #region 点文件
        /// <summary>
        /// 点文件每行“图层名|点”，写到同名图层（去空格、不分大小写）的 Point/@LST
        /// </summary>
        private static void AddPoints(XmlDocument doc, string pointFile)
        {
            // A missing point file is not an error; the XML is written without points.
            if (!File.Exists(FileSystemOperation.GetLocalPath(pointFile))) return;
            string text;
            using (StreamReader sr = FileSystemOperation.OpenText(pointFile, "GB2312")) text = sr.ReadToEnd();
            // Blank lines are dropped, and lines without '|' are ignored.
            foreach (string line in text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int bar = line.IndexOf('|');
                if (bar < 0) continue;
                // Names match without spaces, tabs or U+3000 and in any case, so "Layer 1" matches
                // "LAYER1".
                string name = NoSpace(line.Substring(0, bar)).ToUpper();
                // Every layer with a matching name receives the line, not just the first.
                foreach (XmlElement layer in doc.SelectNodes("gallaro_PSD_info/PSD_LAYERS/Psd_layer"))
                {
                    if (NoSpace(layer.GetAttribute("NAME")).ToUpper() != name) continue;
                    // An existing Point element is reused, and text is appended with no separator:
                    // "A|1,2" then "A|3,4" give LST "1,23,4".
                    XmlElement point = (XmlElement)layer.SelectSingleNode("Point") ?? Child(layer, "Point");
                    point.SetAttribute("LST", point.GetAttribute("LST") + line.Substring(bar + 1));
                }
            }
        }

        private static string NoSpace(string s)
        {
            return s.Replace(" ", "").Replace("\t", "").Replace("\u3000", "");
        }
        #endregion

        #region 大端读取
        private static byte[] Bytes(BinaryReader r, long n)
        {
            // The bounds check makes a bad length throw EndOfStreamException instead of returning
            // a short array.
            if (n < 0 || n > r.BaseStream.Length - r.BaseStream.Position) throw new EndOfStreamException();
            return r.ReadBytes((int)n);
        }

        private static void Skip(BinaryReader r, long n)
        {
            // Skip never moves past the end of the stream, and a negative count throws.
            if (n < 0 || n > r.BaseStream.Length - r.BaseStream.Position) throw new EndOfStreamException();
            r.BaseStream.Position += n;
        }

        private static uint U32(BinaryReader r)
        {
            byte[] b = Bytes(r, 4);
            // Big-endian assembly: bytes 00 00 01 00 give 256.
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }

        /// <summary>
        /// Reinterprets the bits: FF FF FF FF gives -1.
        /// </summary>
        private static int I32(BinaryReader r) { return (int)U32(r); }

        private static int U16(BinaryReader r)
        {
            byte[] b = Bytes(r, 2);
            return b[0] << 8 | b[1];
        }

        /// <summary>
        /// Keeps the low 16 bits as signed: 0xFFFE gives -2.
        /// </summary>
        private static short I16(BinaryReader r) { return (short)U16(r); }

        private static double F64(BinaryReader r)
        {
            byte[] b = Bytes(r, 8);
            // The file's big-endian bytes are reversed before BitConverter decodes them.
            Array.Reverse(b);
            return BitConverter.ToDouble(b, 0);
        }

        /// <summary>4字节签名或键</summary>
        private static string Key(BinaryReader r) { return Latin1(Bytes(r, 4)); }

        /// <summary>描述符的键或类ID：长度为0时是4字节键；去掉尾部空格</summary>
        private static string Id(BinaryReader r)
        {
            long n = U32(r);
            // A zero length means a 4-byte key follows; trimming turns "Txt " into "Txt", which
            // the XPath lookups in WriteFont rely on.
            return Latin1(Bytes(r, n == 0 ? 4 : n)).TrimEnd(' ');
        }

        /// <summary>Unicode字符串：4字节字符数+UTF-16BE</summary>
        private static string UniString(BinaryReader r)
        {
            long n = U32(r);
            // The count is in characters, so n characters take 2n bytes.
            return Clean(Encoding.BigEndianUnicode.GetString(Bytes(r, n * 2)));
        }

        private static string Latin1(byte[] b)
        {
            StringBuilder sb = new StringBuilder(b.Length);
            // Each byte maps to the character of the same value, whatever the code page.
            foreach (byte c in b) sb.Append((char)c);
            return sb.ToString();
        }

        /// <summary>去掉结尾的\0和XML中不允许的控制字符</summary>
        private static string Clean(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            // Any NUL or other control character is removed wherever it sits, not only at the end.
            foreach (char c in s) if (c >= ' ' || c == '\r' || c == '\n' || c == '\t') sb.Append(c);
            return sb.ToString();
        }

        /// <summary>
        /// "R" gives a string that parses back to the same double.
        /// </summary>
        private static string Num(double d) { return d.ToString("R", inv); }

        private static double Number(string s)
        {
            double d;
            // Unparsable text counts as 0.
            return double.TryParse(s, NumberStyles.Float, inv, out d) ? d : 0;
        }

        /// <summary>新建子元素，名字不合XML规则时编码</summary>
        private static XmlElement Child(XmlElement parent, string name)
        {
            // A name not valid in XML is escaped: "3D" becomes "_x0033_D". Every call appends a
            // new element.
            XmlElement el = parent.OwnerDocument.CreateElement(XmlConvert.EncodeLocalName(name));
            parent.AppendChild(el);
            return el;
        }
        #endregion
    }
}
