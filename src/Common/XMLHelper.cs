/*
 * Reads values out of XML, either from a file path or from a node already in memory. File lookups
 * parse the file again on every call through LoadDoc and evaluate the XPath with a namespace
 * manager built from up to four prefix/URI pairs. Node lookups deep-copy an element into a
 * document of its own, so absolute and "//" paths reach only that element and what lies below it.
 * Each hit is then mapped back to the original node by its child positions. Further helpers build
 * node paths, attribute strings and run text, and scan raw XML text for marked sections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Common
{
    /// <summary>
    /// XML 读取帮助类。所有成员都不抛出异常：
    /// 字符串取值在找不到（节点、属性、文件、匹配）或 XPath 错误时返回 "NULL"，
    /// 节点取值返回 null，列表取值无匹配时返回空列表、出错时返回 null。
    /// 命名空间参数成对给出 (前缀, URI)，"0" 表示未使用。
    /// </summary>
    public class XMLHelper
    {
        /// <summary>
        /// 找不到时返回的标记
        /// </summary>
        private const string NULLSTR = "NULL";

        /// <summary>
        /// 取 XML 文件中 XPath 第一个匹配的文本（属性即其值），找不到返回 "NULL"
        /// </summary>
        public static string GetXmlNodeTextByXPath(string xmlFile, string xpath,
            string ns1 = "0", string uri1 = "0", string ns2 = "0", string uri2 = "0",
            string ns3 = "0", string uri3 = "0", string ns4 = "0", string uri4 = "0")
        {
            // InnerText joins all text below an element without a separator, while an attribute
            // gives its value.
            XmlNode xn = GetXmlNodeByXpath(xmlFile, xpath, ns1, uri1, ns2, uri2, ns3, uri3, ns4, uri4);
            return xn == null ? NULLSTR : xn.InnerText;
        }

        /// <summary>
        /// 取 XML 文件中 XPath 的第一个匹配节点，找不到或出错返回 null
        /// </summary>
        public static XmlNode GetXmlNodeByXpath(string xmlFile, string xpath,
            string ns1 = "0", string uri1 = "0", string ns2 = "0", string uri2 = "0",
            string ns3 = "0", string uri3 = "0", string ns4 = "0", string uri4 = "0")
        {
            try
            {
                // The file is parsed again on each call, so repeated lookups on one file repeat
                // the parse.
                XmlDocument doc = LoadDoc(xmlFile);
                if (doc == null) return null;
                // Every prefix used in xpath must be passed as a pair; an unregistered prefix
                // throws, and the catch turns that into null.
                return doc.SelectSingleNode(xpath, NsManager(doc, ns1, uri1, ns2, uri2, ns3, uri3, ns4, uri4));
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// 取 XML 文件中 XPath 的全部匹配节点：无匹配为空列表，出错返回 null
        /// </summary>
        public static XmlNodeList GetXmlNodeListByXpath(string xmlFile, string xpath,
            string ns1 = "0", string uri1 = "0", string ns2 = "0", string uri2 = "0",
            string ns3 = "0", string uri3 = "0", string ns4 = "0", string uri4 = "0")
        {
            try
            {
                XmlDocument doc = LoadDoc(xmlFile);
                if (doc == null) return null;
                // An empty list means no match, which callers can tell apart from the null of a
                // missing file or a bad XPath.
                return doc.SelectNodes(xpath, NsManager(doc, ns1, uri1, ns2, uri2, ns3, uri3, ns4, uri4));
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// 取 XML 文件的根元素，出错返回 null
        /// </summary>
        public static XmlNode GetRootNodeByFile(string xmlFile)
        {
            try
            {
                XmlDocument doc = LoadDoc(xmlFile);
                // DocumentElement skips any declaration or comment before the root.
                return doc == null ? null : doc.DocumentElement;
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// 在节点内取 XPath 第一个匹配的文本（元素取 InnerText，属性取值），找不到返回 "NULL"。
        /// 相对路径从节点开始，"//" 只在节点及其下级中查找
        /// </summary>
        public static string GetSonStringByXpath(XmlNode node, string xpath,
            string ns1 = "0", string uri1 = "0", string ns2 = "0", string uri2 = "0",
            string ns3 = "0", string uri3 = "0", string ns4 = "0", string uri4 = "0")
        {
            XmlNode xn = GetSonNodeByXpath(node, xpath, ns1, uri1, ns2, uri2, ns3, uri3, ns4, uri4);
            return xn == null ? NULLSTR : xn.InnerText;
        }

        /// <summary>
        /// 在节点内取 XPath 的第一个匹配节点（原文档中的节点），找不到或出错返回 null
        /// </summary>
        public static XmlNode GetSonNodeByXpath(XmlNode node, string xpath,
            string ns1 = "0", string uri1 = "0", string ns2 = "0", string uri2 = "0",
            string ns3 = "0", string uri3 = "0", string ns4 = "0", string uri4 = "0")
        {
            List<XmlNode> list = SonSelect(node, xpath, true, ns1, uri1, ns2, uri2, ns3, uri3, ns4, uri4);
            // A failed selection gives a null list, which is returned as null just like no match.
            return (list == null || list.Count == 0) ? null : list[0];
        }

        /// <summary>
        /// 在节点内取 XPath 的全部匹配节点（原文档中的节点）：无匹配为空列表，节点为 null 或出错返回 null
        /// </summary>
        public static XmlNodeList GetSonNodeListByXpath(XmlNode node, string xpath,
            string ns1 = "0", string uri1 = "0", string ns2 = "0", string uri2 = "0",
            string ns3 = "0", string uri3 = "0", string ns4 = "0", string uri4 = "0")
        {
            List<XmlNode> list = SonSelect(node, xpath, false, ns1, uri1, ns2, uri2, ns3, uri3, ns4, uri4);
            // Wrapped in NodeList so callers get the same XmlNodeList type as from the file
            // lookup.
            return list == null ? null : new NodeList(list);
        }

        /// <summary>
        /// 把节点复制到新文档中求 XPath，再按子节点序号把结果映射回原节点
        /// </summary>
        private static List<XmlNode> SonSelect(XmlNode node, string xpath, bool firstOnly,
            string ns1, string uri1, string ns2, string uri2, string ns3, string uri3, string ns4, string uri4)
        {
            if (node == null) return null;
            try
            {
                // 元素复制为新文档的根；文档或其他节点直接在其上求值
                XmlNode ctx = node, root = null;
                // A document node is evaluated directly; other non-element nodes, such as
                // attributes, are evaluated on their owner document without a copy, so absolute
                // paths then search the whole document.
                XmlDocument doc = node as XmlDocument ?? node.OwnerDocument;
                if (node is XmlElement)
                {
                    doc = new XmlDocument();
                    // The copy resolves no external resources, the same as LoadDoc.
                    doc.XmlResolver = null;
                    // The deep import makes the element the copy's root, so "/x" and "//x" see
                    // only this element and its descendants.
                    ctx = root = doc.AppendChild(doc.ImportNode(node, true));
                }
                XmlNamespaceManager nsm = NsManager(doc, ns1, uri1, ns2, uri2, ns3, uri3, ns4, uri4);
                List<XmlNode> result = new List<XmlNode>();
                if (firstOnly)
                {
                    XmlNode hit = ctx.SelectSingleNode(xpath, nsm);
                    if (hit != null) result.Add(hit);
                }
                else
                {
                    // Every hit is collected first; mapping reads positions in the copy, which is
                    // not changed.
                    foreach (XmlNode hit in ctx.SelectNodes(xpath, nsm)) result.Add(hit);
                }
                if (root != null)
                {
                    // Only done when a copy was made; otherwise the hits already belong to the
                    // original document.
                    for (int i = 0; i < result.Count; i++) result[i] = MapBack(result[i], root, node);
                }
                return result;
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// 副本中的节点 → 原文档中对应的节点（按子节点序号，属性按位置）
        /// </summary>
        private static XmlNode MapBack(XmlNode hit, XmlNode copyRoot, XmlNode orig)
        {
            XmlAttribute attr = hit as XmlAttribute;
            // For an attribute, its owner element is traced first and the attribute is matched by
            // index at the end.
            XmlNode cur = attr != null ? attr.OwnerElement : hit;
            List<int> path = new List<int>();
            // Collects child indexes from the hit up to the copy's root, deepest first: the second
            // child of the root's third child gives [1, 2].
            while (cur != copyRoot)
            {
                XmlNode parent = cur == null ? null : cur.ParentNode;
                // Reached by a hit on the copy's document itself, as with xpath "/", which is
                // answered with the original element.
                if (parent == null) return orig;   // 副本的文档节点
                int i = 0;
                while (i < parent.ChildNodes.Count && parent.ChildNodes[i] != cur) i++;
                path.Add(i);
                cur = parent;
            }
            XmlNode o = orig;
            // The path is replayed from the root side downward through the original's children.
            for (int k = path.Count - 1; k >= 0; k--) o = o.ChildNodes[path[k]];
            if (attr == null) return o;
            int a = 0;
            while (a < attr.OwnerElement.Attributes.Count && attr.OwnerElement.Attributes[a] != attr) a++;
            // Attributes are matched by position; if the original has fewer attributes, the result
            // is null.
            return a < o.Attributes.Count ? o.Attributes[a] : null;
        }

        /// <summary>
        /// 以列表实现的 XmlNodeList
        /// </summary>
        private class NodeList : XmlNodeList
        {
            private readonly List<XmlNode> nodes;
            public NodeList(List<XmlNode> list) { nodes = list; }
            public override int Count { get { return nodes.Count; } }
            /// <summary>
            /// An index out of range gives null rather than throwing.
            /// </summary>
            public override XmlNode Item(int index) { return (index >= 0 && index < nodes.Count) ? nodes[index] : null; }
            public override IEnumerator GetEnumerator() { return nodes.GetEnumerator(); }
        }

        /// <summary>
        /// 取节点的属性值（按限定名，如 "r:id"）；属性为空返回 ""，节点或属性不存在返回 "NULL"
        /// </summary>
        public static string GetTextAttrByNameAndNode(XmlNode node, string attrName)
        {
            try
            {
                if (node == null || node.Attributes == null || attrName == null) return NULLSTR;
                // The lookup uses the qualified name as written, so "r:id" matches only where the
                // file uses the prefix r.
                XmlAttribute attr = node.Attributes[attrName];
                // An attribute that exists but is empty gives "", distinct from "NULL".
                return attr == null ? NULLSTR : attr.Value;
            }
            catch (Exception) { return NULLSTR; }
        }

        /// <summary>
        /// 取第一个本地名为 name 的直接子元素；name 以 * 结尾时按前缀匹配。找不到返回 null
        /// </summary>
        public static XmlNode GetChildNodeByName(XmlNode node, string name)
        {
            if (node == null || name == null) return null;
            // "sz*" matches both "sz" and "szCs"; the first matching child in document order is
            // returned.
            bool prefix = name.EndsWith("*");
            string key = prefix ? name.Substring(0, name.Length - 1) : name;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element) continue;
                // Only the local name is compared, ordinal and case-sensitive, so any namespace
                // prefix matches.
                if (prefix ? child.LocalName.StartsWith(key, StringComparison.Ordinal) : child.LocalName == key)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// 取子元素（本地名）的属性值，找不到返回 "NULL"
        /// </summary>
        public static string GetTextChildNodeAttr(XmlNode node, string childName, string attrName)
        {
            return GetTextAttrByNameAndNode(GetChildNodeByName(node, childName), attrName);
        }

        /// <summary>
        /// 取元素的第一个 Id 属性等于 id 的元素，找不到返回 null
        /// </summary>
        public static XmlNode GetElementById(XmlDocument doc, string id)
        {
            if (doc == null) return null;
            // "*" visits every element in document order; the attribute name "Id" is
            // case-sensitive, so "id" does not match.
            foreach (XmlNode n in doc.GetElementsByTagName("*"))
            {
                XmlAttribute attr = n.Attributes == null ? null : n.Attributes["Id"];
                if (attr != null && attr.Value == id) return n;
            }
            return null;
        }

        /// <summary>
        /// 节点的内部 XML（InnerXml），null 返回 "NULL"
        /// </summary>
        public static string GetXmlStringByNode(XmlNode node)
        {
            try { return node == null ? NULLSTR : node.InnerXml; }
            catch (Exception) { return NULLSTR; }
        }

        /// <summary>
        /// 节点的外部 XML（OuterXml），null 返回 "NULL"
        /// </summary>
        public static string GetXmlStringOutByNode(XmlNode node)
        {
            try { return node == null ? NULLSTR : node.OuterXml; }
            catch (Exception) { return NULLSTR; }
        }

        /// <summary>
        /// 节点的属性，写成 name="value" 并以空格分隔；null 返回 "NULL"
        /// </summary>
        public static string GetXmlStringAttrByNode(XmlNode node)
        {
            if (node == null) return NULLSTR;
            // Node types without attributes, such as text, give "" rather than "NULL".
            if (node.Attributes == null) return "";
            List<string> parts = new List<string>();
            // OuterXml escapes the values, giving for example w:val="1" r:id="rId3".
            foreach (XmlAttribute attr in node.Attributes) parts.Add(attr.OuterXml);
            return string.Join(" ", parts);
        }

        /// <summary>
        /// 节点的绝对路径，如 /w:document[1]/w:body[1]/w:p[7]（同名兄弟中的序号，从 1 开始）；null 返回 ""
        /// </summary>
        public static string getXpathByNode(XmlNode node)
        {
            if (node == null) return "";
            string path = "";
            XmlAttribute attr = node as XmlAttribute;
            if (attr != null)
            {
                // The qualified name is used, so an attribute ends the path as "/@w:val".
                path = "/@" + attr.Name;
                node = attr.OwnerElement;
            }
            while (node != null && node.NodeType != XmlNodeType.Document)
            {
                int index = 1;
                // Earlier siblings with the same node type and name are counted, so the seventh
                // w:p child gets index 7.
                for (XmlNode sib = node.PreviousSibling; sib != null; sib = sib.PreviousSibling)
                {
                    if (sib.NodeType == node.NodeType && sib.Name == node.Name) index++;
                }
                path = "/" + node.Name + "[" + index + "]" + path;
                node = node.ParentNode;
            }
            return path;
        }

        /// <summary>
        /// 节点下文本元素（w:t、a:t、t）的文字，按文档顺序，每段后加 sep；
        /// 换行（w:br、w:cr、a:br）记为 "&lt;br&gt;"，制表（w:tab）记为 "&lt;t&gt;"。null 返回 ""
        /// </summary>
        public static string ReadNodeText(XmlNode node, string sep)
        {
            if (node == null) return "";
            StringBuilder sb = new StringBuilder();
            try
            {
                // If an exception occurs, the text gathered up to that point is still returned.
                AppendText(node, sep ?? "", sb);
            }
            catch (Exception) { }
            return sb.ToString();
        }

        private static void AppendText(XmlNode node, string sep, StringBuilder sb)
        {
            // Only element children are visited; text lying directly inside non-t elements is
            // skipped.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element) continue;
                string name = child.LocalName;
                if (name == "Fallback" && child.NamespaceURI == "http://schemas.openxmlformats.org/markup-compatibility/2006") continue;   // mc:AlternateContent 只取 Choice（Fallback 重复同样的文字）
                // A t element with child elements is searched further instead of being taken
                // whole.
                if (name == "t" && !HasElementChild(child))
                {
                    // sep follows every text element, including the last: runs "ab" and "cd" with
                    // "|" give "ab|cd|".
                    sb.Append(child.InnerText).Append(sep);
                }
                else if (name == "br" || name == "cr")
                {
                    sb.Append("<br>");
                }
                else if (name == "tab" && child.ParentNode.LocalName == "r")
                {
                    sb.Append("<t>");   // w:tabs 中的制表位定义不算
                }
                else
                {
                    // Paragraph elements such as w:p and a:p add no mark of their own, so
                    // paragraphs are separated only by sep.
                    AppendText(child, sep, sb);
                }
            }
        }

        private static bool HasElementChild(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                // Only element children count; text and attributes do not.
                if (child.NodeType == XmlNodeType.Element) return true;
            }
            return false;
        }

        /// <summary>
        /// 文本中 startMark 之后、其后第一个 endMark 之前的内容；找不到返回 ""
        /// </summary>
        public static string ReadTextById(string text, string startMark, string endMark)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(startMark) || string.IsNullOrEmpty(endMark)) return "";
            int start = text.IndexOf(startMark, StringComparison.Ordinal);
            if (start < 0) return "";
            start += startMark.Length;
            // endMark is searched after startMark ends: ("<a>x</a>", "<a>", "</a>") gives "x".
            int end = text.IndexOf(endMark, start, StringComparison.Ordinal);
            return end < 0 ? "" : text.Substring(start, end - start);
        }

        /// <summary>
        /// 把 XML 文本中每个 &lt;key ...&gt;…&lt;/key&gt; 之间的内容依次连接起来；没有返回 ""
        /// </summary>
        public static string GetLayerTxtByXmlKeys(string xml, string key, bool allKeys)
        {
            if (string.IsNullOrEmpty(xml) || string.IsNullOrEmpty(key)) return "";
            StringBuilder sb = new StringBuilder();
            string open = "<" + key;
            string close = "</" + key + ">";
            int pos = 0;
            while (true)
            {
                int start = xml.IndexOf(open, pos, StringComparison.Ordinal);
                if (start < 0) break;
                int after = start + open.Length;
                if (after >= xml.Length) break;
                char c = xml[after];
                // With key "p", "<pPr>" is skipped because 'P' follows; only '>' or white space
                // may end the name.
                if (c != '>' && !char.IsWhiteSpace(c)) { pos = after; continue; }
                int gt = xml.IndexOf('>', after);
                if (gt < 0) break;
                // A self-closing tag has no content and is passed over.
                if (xml[gt - 1] == '/') { pos = gt + 1; continue; }   // <key ... />
                int end = xml.IndexOf(close, gt + 1, StringComparison.Ordinal);
                if (end < 0) break;
                // Content is copied raw, including any inner markup.
                sb.Append(xml, gt + 1, end - gt - 1);
                pos = end + close.Length;
                // With allKeys false, only the first block is returned.
                if (!allKeys) break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 结果为 null 或以 "NULL" 开头
        /// </summary>
        public static bool ResultIsNULL(string s)
        {
            // Text that begins with "NULL" followed by more characters also counts.
            return s == null || s.StartsWith(NULLSTR, StringComparison.Ordinal);
        }

        /// <summary>
        /// 结果为 null、以 "NULL" 开头、空或空白
        /// </summary>
        public static bool ResultIsNULLOrSpace(string s)
        {
            // Trim removes all white space, including the full-width space.
            return ResultIsNULL(s) || s.Trim() == "";
        }

        /// <summary>
        /// 读入 XML 文件（不解析外部实体）；文件不存在返回 null
        /// </summary>
        private static XmlDocument LoadDoc(string xmlFile)
        {
            if (string.IsNullOrEmpty(xmlFile)) return null;
            string file = FileSystemOperation.GetLocalPath(xmlFile);
            if (!File.Exists(file)) return null;
            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs and external entities are not fetched while loading.
            doc.XmlResolver = null;
            // A parse error is thrown to the callers, whose catch blocks return "NULL" or null.
            doc.Load(file);
            return doc;
        }

        /// <summary>
        /// 按 (前缀, URI) 对建立命名空间管理器；前缀或 URI 为 "0" 或空的对跳过
        /// </summary>
        private static XmlNamespaceManager NsManager(XmlDocument doc, params string[] pairs)
        {
            XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
            // Pairs are read two at a time, and an odd value left over is ignored.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                string prefix = pairs[i], uri = pairs[i + 1];
                if (string.IsNullOrEmpty(prefix) || prefix == "0" || string.IsNullOrEmpty(uri) || uri == "0") continue;
                // AddNamespace throws for reserved prefixes such as "xmlns", or "xml" bound to
                // another URI; such a pair is skipped.
                try { nsm.AddNamespace(prefix, uri); }
                catch (Exception) { }
            }
            return nsm;
        }
    }
}
