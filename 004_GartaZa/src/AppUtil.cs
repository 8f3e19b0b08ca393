/*
 * Decodes escapes in a text value: %XX becomes one byte read with code page 28591, and a backslash
 * followed by XXXX becomes one big-endian UTF-16 character; other characters are copied.
 */
using Nice.Com;
using System.Text;

namespace GartaZa
{
    /// <summary>
    /// 앱 공통 유틸
    /// </summary>
    public static class AppUtil
    {
        public static string ConvertMultiLanguage(object uniName)
        {
            var str = Util.ToString(uniName);
            var sb = new StringBuilder();

            for (int i = 0; i < str.Length; )
            {
                // An escape is decoded only when all of its hex digits fit in the string, so "%41"
                // becomes "A" while a trailing "%4" is copied as is.
                if (str[i] == '%' && i + 2 < str.Length)
                {
                    var utf8 = Util.HexStringToBytes(str.Substring(i + 1, 2));
                    sb.Append(Util.BytesToString(utf8, Encoding.GetEncoding(28591)));
                    i += 3;
                }
                else if (str[i] == '\\' && i + 4 < str.Length)
                {
                    var utf8 = Util.HexStringToBytes(str.Substring(i + 1, 4));
                    sb.Append(Util.BytesToString(utf8, Encoding.BigEndianUnicode));
                    i += 5;
                }
                else
                {
                    sb.Append(str[i]);
                    ++i;
                }
            }

            return sb.ToString();
        }
    }
}
