/*
 * String helpers for cutting at a separator or a fixed length, removing classes of characters, and
 * converting objects to numbers or strings. Others split and join lists, convert between a digit
 * or letter and 0–35, build random digit strings and hash with SHA-1. Many helpers turn a null
 * source string into "" or an empty list instead of throwing, and all number parsing uses the
 * invariant culture. Each character-removal helper passes a predicate to DelChars, which keeps
 * every character the predicate rejects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    /// <summary>
    /// 字符串操作
    /// </summary>
    public class StringOper
    {
        /// <summary>
        /// 共用的随机数发生器，连续调用也得到不同的值
        /// </summary>
        private static readonly Random rand = new Random();

        /// <summary>
        /// 取第一个分隔串左边的部分；没有分隔串时返回整个字符串
        /// </summary>
        public static string GetLeftStr(string s, string sep)
        {
            if (s == null) return "";
            // Ordinal matching: "a=b=c" with "=" gives "a", and an empty separator matches at 0,
            // giving "".
            int i = s.IndexOf(sep, StringComparison.Ordinal);
            return i < 0 ? s : s.Substring(0, i);
        }

        /// <summary>
        /// 取左边n个字符，不足n个时返回整个字符串
        /// </summary>
        public static string GetLeftStr(string s, int n)
        {
            // An n of zero or less gives "" instead of throwing.
            if (s == null || n <= 0) return "";
            return n >= s.Length ? s : s.Substring(0, n);
        }

        /// <summary>
        /// 取第一个分隔串右边的部分；没有分隔串时返回整个字符串
        /// </summary>
        public static string GetRightStr(string s, string sep)
        {
            if (s == null) return "";
            int i = s.IndexOf(sep, StringComparison.Ordinal);
            // Only the first separator splits, so "key=v=w" with "=" gives "v=w".
            return i < 0 ? s : s.Substring(i + sep.Length);
        }

        /// <summary>
        /// 取右边n个字符，不足n个时返回整个字符串
        /// </summary>
        public static string GetRightStr(string s, int n)
        {
            if (s == null || n <= 0) return "";
            return n >= s.Length ? s : s.Substring(s.Length - n);
        }

        /// <summary>
        /// 取第一个分隔串右边的部分；没有分隔串时返回""
        /// </summary>
        public static string GetRightStrDel(string s, string sep)
        {
            if (s == null) return "";
            int i = s.IndexOf(sep, StringComparison.Ordinal);
            // Differs from GetRightStr only when the separator is missing, giving "" instead of s.
            return i < 0 ? "" : s.Substring(i + sep.Length);
        }

        /// <summary>
        /// 取第一个a与其后第一个b之间的字符串（不含a、b）；找不到时返回""
        /// </summary>
        public static string GetMidStr(string s, string a, string b)
        {
            if (s == null || a == null || b == null) return "";
            int i = s.IndexOf(a, StringComparison.Ordinal);
            if (i < 0) return "";
            i += a.Length;
            // The search for b starts after a, so ("x[1]y[2]", "[", "]") gives "1".
            int j = s.IndexOf(b, i, StringComparison.Ordinal);
            return j < 0 ? "" : s.Substring(i, j - i);
        }

        /// <summary>
        /// 删除所有空格（半角、全角、不间断空格与制表符），回车换行保留
        /// </summary>
        public static string DelSpace(string s)
        {
            // Line breaks survive, so multi-line text keeps its lines.
            return DelChars(s, c => c == ' ' || c == '\t' || c == '\u3000' || c == '\u00A0');
        }

        /// <summary>
        /// 删除所有控制字符
        /// </summary>
        public static string DelCtrlChar(string s)
        {
            // char.IsControl also covers \r, \n and \t, so this joins lines as well.
            return DelChars(s, c => char.IsControl(c));
        }

        /// <summary>
        /// 删除特殊字符：控制字符与不可见的格式字符（如零宽字符、BOM）
        /// </summary>
        public static string DelSpecialChar(string s)
        {
            // Characters are tested one UTF-16 unit at a time, so a format character outside the
            // Basic Multilingual Plane shows up as two surrogates and is kept.
            return DelChars(s, c => char.IsControl(c) || char.GetUnicodeCategory(c) == UnicodeCategory.Format);
        }

        /// <summary>
        /// 删除回车与换行
        /// </summary>
        public static string DelEnterLine(string s)
        {
            return DelChars(s, c => c == '\r' || c == '\n');
        }

        /// <summary>
        /// 取简化字符串：删除所有空白字符与控制字符
        /// </summary>
        public static string GetSimpleString(string s)
        {
            return DelChars(s, c => char.IsWhiteSpace(c) || char.IsControl(c));
        }

        /// <summary>
        /// 取数字部分：只保留数字、小数点与负号
        /// </summary>
        public static string GetSimpleNum(string s)
        {
            // Signs and dots are kept wherever they appear, so "abc-1.2.3" gives "-1.2.3", which
            // does not parse as a number.
            return DelChars(s, c => !((c >= '0' && c <= '9') || c == '.' || c == '-'));
        }

        /// <summary>
        /// 删除字符串中满足条件的字符；null返回""
        /// </summary>
        private static string DelChars(string s, Func<char, bool> del)
        {
            if (s == null) return "";
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s) if (!del(c)) sb.Append(c);
            return sb.ToString();
        }

        /// <summary>
        /// 删除末尾的字符c
        /// </summary>
        public static string DelRightChar(string s, char c)
        {
            // TrimEnd removes every trailing copy, so ("1.500", '0') gives "1.5".
            return s == null ? "" : s.TrimEnd(c);
        }

        /// <summary>
        /// 删除开头的所有字符c
        /// </summary>
        public static string DelLeftChar(string s, char c)
        {
            return s == null ? "" : s.TrimStart(c);
        }

        /// <summary>
        /// 删除最后一个字符c及其后的内容；没有c时原样返回
        /// </summary>
        public static string DelRightStr(string s, char c)
        {
            if (s == null) return "";
            int i = s.LastIndexOf(c);
            // The last occurrence is used: ("a.b.c", '.') gives "a.b".
            return i < 0 ? s : s.Substring(0, i);
        }

        /// <summary>
        /// 取固定长度n：长则取右边n位，短则左边补'0'，如(5,2)得"05"
        /// </summary>
        public static string GetRightFixLength(int x, int n)
        {
            // Long values keep their right end: (1234, 2) gives "34".
            return GetRightFixLength(x.ToString(CultureInfo.InvariantCulture), n);
        }

        /// <summary>
        /// 取固定长度n：长则取右边n位，短则左边补'0'
        /// </summary>
        public static string GetRightFixLength(string x, int n)
        {
            if (x == null) x = "";
            if (n <= 0) return "";
            // ("7", 3) gives "007" and ("12345", 3) gives "345".
            return x.Length >= n ? x.Substring(x.Length - n) : x.PadLeft(n, '0');
        }

        /// <summary>
        /// 按分隔符把字符串拆成列表（保留空项，不去空格）；k目前只用0；null返回空列表
        /// </summary>
        public static List<string> StrToList(string s, int k, char sep)
        {
            if (s == null) return new List<string>();
            // Empty items are kept: "a,,b" gives three items, and "" gives one empty item.
            return new List<string>(s.Split(sep));
        }

        /// <summary>
        /// 用分隔符把列表连成字符串（末尾不加分隔符）；null返回""
        /// </summary>
        public static string ListToStr(List<string> list, char sep)
        {
            // Reverses StrToList: ["a", "", "b"] with ',' gives "a,,b".
            return list == null ? "" : string.Join(sep.ToString(), list);
        }

        /// <summary>
        /// 生成n个相同字符串s的列表
        /// </summary>
        public static List<string> InitListByStr(int n, string s)
        {
            List<string> list = new List<string>();
            // An n of zero or less gives an empty list.
            for (int i = 0; i < n; i++) list.Add(s ?? "");
            return list;
        }

        /// <summary>
        /// 生成n位随机数字串
        /// </summary>
        public static string InitRandNum(int n)
        {
            StringBuilder sb = new StringBuilder();
            // Random is not thread-safe, so the shared instance is locked while digits are drawn.
            lock (rand)
            {
                // Each digit is '0' plus 0–9, and leading zeros can occur, so the result must stay
                // a string.
                for (int i = 0; i < n; i++) sb.Append((char)('0' + rand.Next(10)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 转为整数（可带正负号）；不是整数时返回0
        /// </summary>
        public static int ObjectToInt(object v)
        {
            int r;
            if (v == null) return 0;
            // Inputs like "4.0" or values outside the int range give 0, the same as "0".
            return int.TryParse(v.ToString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : 0;
        }

        /// <summary>
        /// 转为数值；不是数值时返回0
        /// </summary>
        public static double ObjectToNum(object v)
        {
            double r;
            if (v == null) return 0;
            // An exponent is allowed, so "1e3" gives 1000, while "1,5" gives 0.
            if (!double.TryParse(v.ToString().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out r)) return 0;
            // An overflowing input such as "1e400" ends as 0, either because the parse fails or
            // through this infinity check.
            return double.IsNaN(r) || double.IsInfinity(r) ? 0 : r;
        }

        /// <summary>
        /// 转为字符串；null返回""
        /// </summary>
        public static string ObjectToString(object v)
        {
            return v == null ? "" : v.ToString();
        }

        /// <summary>
        /// 一位字符转数字：'0'-'9'为0-9，'A'-'Z'(不分大小写)为10-35，其它为0
        /// </summary>
        public static int OneString2Num(string ch)
        {
            if (string.IsNullOrEmpty(ch)) return 0;
            // Only the first character counts: "b7" gives 11.
            char c = char.ToUpperInvariant(ch[0]);
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'A' && c <= 'Z') return c - 'A' + 10;
            return 0;
        }

        /// <summary>
        /// 数字转一位字符：0-9为'0'-'9'，10-35为'A'-'Z'，超出范围为"0"
        /// </summary>
        public static string Num2OneString(int n)
        {
            if (n < 0 || n > 35) return "0";
            // 35 gives "Z"; for 0–35 this is the inverse of OneString2Num.
            return n < 10 ? ((char)('0' + n)).ToString() : ((char)('A' + n - 10)).ToString();
        }

        /// <summary>
        /// 取字符串(UTF-8)的SHA1值，40位大写十六进制；null按""计算
        /// </summary>
        public static string GetSHA1HashFromString(string s)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(s ?? ""));
                // BitConverter writes uppercase byte pairs joined by dashes, which are removed
                // here.
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        // 这是产品的注册校验（IsRightGallaroCode）。其规则和密钥都不属于本项目，
        // 所以它拒绝一切输入，总是返回0（未注册）。
        // This is the product's registration check; its rule and keys are not part of
        // this project, so it refuses every input and always returns 0 (not registered).
        /// <summary>
        /// 校验产品注册码：大于0为已注册，否则未注册
        /// </summary>
        public static int IsRightGallaroCode(string exeCode, string gallaroStr, bool isSerTeacher)
        {
            return 0;
        }
    }
}
