/*
 * Formats an int as uppercase hexadecimal, padded on the left with zeros to at least width digits;
 * wider values are not cut, so (4095, 2) gives "FFF".
 */
using System;

namespace Common
{
    /// <summary>
    /// 进制转换
    /// </summary>
    public class BinConversion
    {
        /// <summary>
        /// 十进制转十六进制（大写），左边补'0'到width位，如(255,2)得"FF"
        /// </summary>
        public static string Dec2Hex(int value, int width)
        {
            return value.ToString("X").PadLeft(width, '0');
        }
    }
}
