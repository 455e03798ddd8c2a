// Stand-in for ZxrdCtrlAcc.exe, the maker's Access exporter: the real program drives Microsoft Access
// and writes the whole database as the "sydalin" XML that ValriNo.ReadAcc queries. Microsoft Access is
// not here, so this one reads the database with Debian's mdbtools (mdb-tables, mdb-schema, mdb-prop,
// mdb-export, mdb-queries) and writes the same XML.
// Usage (as ReadAcc starts it): ZxrdCtrlAcc.exe "<db>" "<db>.xml"
// Attribute values follow the OLE DB schema rowsets (Columns, Indexes, Foreign_Keys); booleans are "True"/"False".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace ZxrdCtrlAcc
{
    /// <summary>
    /// Access 数据库全息化为 xml（mdbtools 版） / Writes an Access database as the sydalin XML
    /// </summary>
    static class Program
    {
        static string db;
        static int lastExit; // 上一个 mdbtools 程序的退出码

        /// <summary>Access 类型名 → { OLE DB DATA_TYPE, NUMERIC_PRECISION }</summary>
        static readonly Dictionary<string, string[]> Types = new Dictionary<string, string[]>
        {
            { "Boolean", new[] { "11", "" } }, { "Byte", new[] { "17", "3" } }, { "Integer", new[] { "2", "5" } },
            { "Long Integer", new[] { "3", "10" } }, { "Currency", new[] { "6", "19" } }, { "Single", new[] { "4", "7" } },
            { "Double", new[] { "5", "15" } }, { "DateTime", new[] { "7", "" } }, { "Binary", new[] { "128", "" } },
            { "Text", new[] { "130", "" } }, { "OLE", new[] { "128", "" } }, { "Memo/Hyperlink", new[] { "130", "" } },
            { "Replication ID", new[] { "72", "" } }, { "Numeric", new[] { "131", "" } }
        };

        // mdb-schema (access): "\t[Name]\t\t\tText (50) NOT NULL, "
        static readonly Regex ColLine = new Regex(@"^\t\[(?<n>[^\]]+)\]\t+(?<t>[A-Za-z0-9 /]+?)(?: \((?<a>\d+)(?:, ?\d+)?\))?(?<nn> NOT NULL)?,?\s*$");
        // mdb-schema (mysql): "ALTER TABLE `T` ADD PRIMARY KEY (`a`, `b` DESC);" / "... ADD UNIQUE INDEX `n` (`a`);"
        static readonly Regex KeyLine = new Regex(@"^ALTER TABLE .* ADD (?:(?<pk>PRIMARY KEY)|(?<uq>UNIQUE )?INDEX `(?<n>[^`]*)`) \((?<c>.*)\);\s*$");

        static int Main(string[] args)
        {
            if (args.Length < 2 || !File.Exists(args[0])) return 1;
            db = args[0];
            string tmp = args[1] + ".tmp";
            try
            {
                var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
                var uniqueKeys = new Dictionary<string, string>(); // "table\ncolumn" → 主键/唯一索引名
                using (XmlWriter w = XmlWriter.Create(tmp, settings))
                {
                    string tables = Run("mdb-tables", "-1", db);
                    if (lastExit != 0) throw new Exception("mdbtools cannot open " + db); // 不是 Access 文件：不写 xml
                    w.WriteStartElement("sydalin");
                    foreach (string t in Lines(tables)) WriteTable(w, t, uniqueKeys);
                    WriteForeignKeys(w, uniqueKeys);
                    WriteQueries(w);
                    w.WriteEndElement();
                }
                if (File.Exists(args[1])) File.Delete(args[1]);
                File.Move(tmp, args[1]); // 先写临时文件再改名，ReadAcc 不会读到半个文件
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ZxrdCtrlAcc: " + e.Message);
                try { File.Delete(tmp); } catch (Exception) { }
                return 1;
            }
        }

        /// <summary>一个表：fields, keys, datas</summary>
        static void WriteTable(XmlWriter w, string table, Dictionary<string, string> uniqueKeys)
        {
            var cols = Lines(Run("mdb-schema", "-T", table, "--not-null", "--no-default-values", "--no-indexes",
                    "--no-relations", "--no-comments", "--no-drop-table", db, "access"))
                .Select(l => ColLine.Match(l)).Where(m => m.Success).ToList();
            var props = Props(Run("mdb-prop", db, table));
            var types = new Dictionary<string, string>();
            w.WriteStartElement("table");
            Attr(w, "name", table);

            w.WriteStartElement("fields");
            for (int i = 0; i < cols.Count; i++)
            {
                string name = cols[i].Groups["n"].Value, type = cols[i].Groups["t"].Value, size = cols[i].Groups["a"].Value;
                string[] ole = Types.ContainsKey(type) ? Types[type] : new[] { "0", "" };
                Dictionary<string, string> p = props.ContainsKey(name) ? props[name] : new Dictionary<string, string>();
                types[name] = type;
                w.WriteStartElement("field");
                Attr(w, "name", name);
                Attr(w, "datatype0", ole[0]);
                Attr(w, "datatype", type);
                Attr(w, "position", (i + 1).ToString());
                Attr(w, "isnull", cols[i].Groups["nn"].Success ? "False" : "True");
                Attr(w, "length", type == "Numeric" ? "" : size);
                Attr(w, "numpre", type == "Numeric" ? size : ole[1]);
                Attr(w, "default", p.ContainsKey("DefaultValue") ? p["DefaultValue"] : "");
                Attr(w, "description", p.ContainsKey("Description") ? p["Description"] : "");
                w.WriteEndElement();
            }
            w.WriteEndElement();

            // 索引：每个索引的每一列一个 key；主键索引名取 Access 默认的 PrimaryKey（mdbtools 不给出其名）
            w.WriteStartElement("keys");
            var keyLines = Lines(Run("mdb-schema", "-T", table, "--indexes", "--no-relations", db, "mysql"))
                .Select(l => KeyLine.Match(l)).Where(m => m.Success).OrderBy(m => m.Groups["pk"].Success ? 0 : 1); // 主键在前
            foreach (Match m in keyLines)
            {
                bool primary = m.Groups["pk"].Success, unique = primary || m.Groups["uq"].Success;
                string keyName = primary ? "PrimaryKey" : m.Groups["n"].Value;
                foreach (Match c in Regex.Matches(m.Groups["c"].Value, "`([^`]*)`( DESC)?"))
                {
                    string id = table + "\n" + c.Groups[1].Value;
                    if (unique && (primary || !uniqueKeys.ContainsKey(id))) uniqueKeys[id] = keyName;
                    w.WriteStartElement("key");
                    Attr(w, "name", keyName);
                    Attr(w, "column", c.Groups[1].Value);
                    Attr(w, "primary", primary ? "True" : "False");
                    Attr(w, "unique", unique ? "True" : "False");
                    Attr(w, "nulls", primary ? "1" : "0");       // DBPROPVAL_IN_DISALLOWNULL / ALLOWNULL
                    Attr(w, "clustered", "False");
                    Attr(w, "sort", c.Groups[2].Success ? "2" : "1"); // DB_COLLATION_DESC / ASC
                    w.WriteEndElement();
                }
            }
            w.WriteEndElement();

            // 数据：每行一个 data，每个字段一个属性（字段名按 XmlConvert.EncodeLocalName 编码，如 "Vit A" → "Vit_x0020_A"）
            w.WriteStartElement("datas");
            List<List<string>> rows = Csv(Run("mdb-export", "-b", "strip", "-D", "%Y-%m-%d", "-T", "%Y-%m-%d %H:%M:%S", db, table));
            for (int r = 1; r < rows.Count; r++)
            {
                w.WriteStartElement("data");
                for (int j = 0; j < rows[0].Count && j < rows[r].Count; j++)
                {
                    string field = rows[0][j], value = rows[r][j];
                    if (types.ContainsKey(field) && types[field] == "Boolean") value = value == "1" ? "True" : "False";
                    Attr(w, XmlConvert.EncodeLocalName(field), value);
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndElement();
        }

        /// <summary>关系（MSysRelationships）→ 根下的 foreign_key，每列一个</summary>
        static void WriteForeignKeys(XmlWriter w, Dictionary<string, string> uniqueKeys)
        {
            List<List<string>> rows = Csv(Run("mdb-export", "-b", "strip", db, "MSysRelationships"));
            if (rows.Count < 2) return;
            Func<List<string>, string, string> get = (row, col) =>
            {
                int k = rows[0].IndexOf(col);
                return k >= 0 && k < row.Count ? row[k] : "";
            };
            foreach (List<string> row in rows.Skip(1))
            {
                long grbit, icol;
                long.TryParse(get(row, "grbit"), out grbit);
                long.TryParse(get(row, "icolumn"), out icol);
                if ((grbit & 2) != 0) continue; // 不实施参照完整性的关系不算外键
                string pktbl = get(row, "szReferencedObject"), pkcol = get(row, "szReferencedColumn");
                string pkName;
                if (!uniqueKeys.TryGetValue(pktbl + "\n" + pkcol, out pkName)) pkName = "PrimaryKey";
                w.WriteStartElement("foreign_key");
                Attr(w, "pktbl", pktbl);
                Attr(w, "pkeyname", pkName);
                Attr(w, "pkcol", pkcol);
                Attr(w, "fktbl", get(row, "szObject"));
                Attr(w, "fkeyname", get(row, "szRelationship"));
                Attr(w, "fkcol", get(row, "szColumn"));
                Attr(w, "ordinal", (icol + 1).ToString());
                Attr(w, "uprule", (grbit & 0x100) != 0 ? "CASCADE" : "NO ACTION");
                Attr(w, "delrule", (grbit & 0x1000) != 0 ? "CASCADE" : "NO ACTION");
                w.WriteEndElement();
            }
        }

        /// <summary>查询：name, type（DAO QueryDef.Type，取自 MSysObjects.Flags）, def（SQL）；跳过 ~ 开头的内部查询</summary>
        static void WriteQueries(XmlWriter w)
        {
            var flags = new Dictionary<string, long>();
            List<List<string>> objs = Csv(Run("mdb-export", "-b", "strip", db, "MSysObjects"));
            if (objs.Count > 0)
            {
                int iName = objs[0].IndexOf("Name"), iType = objs[0].IndexOf("Type"), iFlags = objs[0].IndexOf("Flags");
                foreach (List<string> o in objs.Skip(1))
                {
                    long f;
                    if (iName >= 0 && iType >= 0 && iFlags >= 0 && o.Count > iFlags && o[iType] == "5" && long.TryParse(o[iFlags], out f))
                        flags[o[iName]] = f;
                }
            }
            w.WriteStartElement("querys");
            foreach (string q in Lines(Run("mdb-queries", "-1", db)).Where(n => !n.StartsWith("~")))
            {
                w.WriteStartElement("query");
                Attr(w, "name", q);
                Attr(w, "type", ((flags.ContainsKey(q) ? flags[q] : 0) & 0xF0).ToString());
                Attr(w, "def", Run("mdb-queries", db, q).Trim());
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        /// <summary>mdb-prop 输出 → 列名 → { 属性名 → 值 }</summary>
        static Dictionary<string, Dictionary<string, string>> Props(string text)
        {
            var all = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> cur = null;
            foreach (string line in text.Split('\n'))
            {
                string l = line.TrimEnd('\r');
                int k = l.IndexOf(": ");
                if (l.StartsWith("name: ")) all[l.Substring(6)] = cur = new Dictionary<string, string>();
                else if (cur != null && l.StartsWith("\t") && k > 0) cur[l.Substring(1, k - 1)] = l.Substring(k + 2);
            }
            return all;
        }

        /// <summary>mdb-export 的 CSV（文本带引号，引号重写两次）→ 行列表，第一行为列名</summary>
        static List<List<string>> Csv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
                else if (c == '\n') { row.Add(cell.ToString()); cell.Clear(); rows.Add(row); row = new List<string>(); }
                else if (c != '\r') cell.Append(c);
            }
            if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
            return rows;
        }

        static IEnumerable<string> Lines(string text)
        {
            return text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0);
        }

        /// <summary>写属性，去掉 XML 不允许的字符</summary>
        static void Attr(XmlWriter w, string name, string value)
        {
            w.WriteAttributeString(name, new string((value ?? "").Where(ch => XmlConvert.IsXmlChar(ch) || char.IsSurrogate(ch)).ToArray()));
        }

        /// <summary>运行一个 mdbtools 程序并返回其标准输出（UTF-8）</summary>
        static string Run(string exe, params string[] args)
        {
            var psi = new ProcessStartInfo(exe, string.Join(" ", args.Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            using (Process p = Process.Start(psi))
            {
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                lastExit = p.ExitCode;
                return text;
            }
        }
    }
}
