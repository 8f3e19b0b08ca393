using System;
using System.Collections.Specialized;
using System.Text;

namespace Nice.Com.http
{
    public static class HttpUtil
    {
        /// <summary>
        /// "이름=값&amp;이름=값" 형식의 쿼리 문자열 (예: pageIndex=0).
        /// </summary>
        public static string GetRawQueryString(NameValueCollection values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string key in values.AllKeys)
            {
                if (sb.Length > 0) sb.Append("&");
                sb.Append(Uri.EscapeDataString(key)).Append("=").Append(Uri.EscapeDataString(values[key] ?? ""));
            }
            return sb.ToString();
        }
    }
}
