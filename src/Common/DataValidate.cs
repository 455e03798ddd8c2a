/*
 * Checks whether a string parses as a finite double or as a 32-bit int, using the invariant
 * culture so that only '.' is a decimal point.
 */
using System;
using System.Globalization;

namespace Common
{
    /// <summary>
    /// 数据校验
    /// </summary>
    public class DataValidate
    {
        /// <summary>
        /// 是否数值（可带正负号与小数点）；null、空串、NaN、无穷大为false
        /// </summary>
        public static bool IsNumber(string s)
        {
            double r;
            if (s == null) return false;
            // NumberStyles.Float also allows surrounding white space and an exponent, so " 1e3 "
            // counts as a number but "1,5" does not.
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out r)) return false;
            return !double.IsNaN(r) && !double.IsInfinity(r);
        }

        /// <summary>
        /// 是否整数（可带正负号，在int范围内）
        /// </summary>
        public static bool IsInteger(string s)
        {
            int r;
            // Values outside the int range, such as "2147483648", fail, as do "3.0" and "1e3".
            return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out r);
        }
    }
}
