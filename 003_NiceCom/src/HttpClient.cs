using System;
using System.IO;
using System.Net;
using System.Text;

namespace Nice.Com
{
    /// <summary>
    /// HttpWebRequest 기반 HTTP 요청. errMsg가 ""이면 성공, HTTP 오류면 errMsg = 응답 본문 (없으면 오류 내용).
    /// </summary>
    public static class HttpClient
    {
        public static string PostRequest(string url, string data, Encoding enc, int timeoutMs, out string errMsg)
        {
            return Request("POST", url, null, data, enc, timeoutMs, out errMsg);
        }

        public static string GetRequest(string url, string data, Encoding enc, int timeoutMs, out string errMsg)
        {
            return Request("GET", url, null, data, enc, timeoutMs, out errMsg);
        }

        public static string PostRobotRequest(string url, WebHeaderCollection headers, string data, Encoding enc, int timeoutMs, out string errMsg)
        {
            return Request("POST", url, headers, data, enc, timeoutMs, out errMsg);
        }

        public static string GetRobotRequest(string url, WebHeaderCollection headers, string data, Encoding enc, int timeoutMs, out string errMsg)
        {
            return Request("GET", url, headers, data, enc, timeoutMs, out errMsg);
        }

        public static string PutRobotRequest(string url, WebHeaderCollection headers, string data, Encoding enc, int timeoutMs, out string errMsg)
        {
            return Request("PUT", url, headers, data, enc, timeoutMs, out errMsg);
        }

        /// <summary>
        /// url의 파일을 path에 저장.
        /// </summary>
        public static bool FileDownload(string url, string path, int timeoutMs, out string errMsg)
        {
            errMsg = "";
            try
            {
                using (HttpWebResponse res = (HttpWebResponse)CreateRequest("GET", url, null, "", timeoutMs).GetResponse())
                using (Stream rs = res.GetResponseStream())
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                    rs.CopyTo(fs);
                return true;
            }
            catch (WebException ex) { errMsg = ReadError(ex, Encoding.UTF8); }
            catch (Exception ex) { errMsg = ex.Message; }
            return false;
        }

        private static HttpWebRequest CreateRequest(string method, string url, WebHeaderCollection headers, string data, int timeoutMs)
        {
            // "http://"나 "https://"가 없으면 "http://"를 붙인다. GET의 data는 쿼리 문자열.
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                url = "http://" + url;
            if (method == "GET" && !String.IsNullOrEmpty(data))
                url += (url.Contains("?") ? "&" : "?") + data;

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = method;
            req.Timeout = timeoutMs;
            req.ReadWriteTimeout = timeoutMs;
            if (headers != null) req.Headers.Add(headers);
            return req;
        }

        private static string Request(string method, string url, WebHeaderCollection headers, string data, Encoding enc, int timeoutMs, out string errMsg)
        {
            errMsg = "";
            try
            {
                HttpWebRequest req = CreateRequest(method, url, headers, data, timeoutMs);
                if (method != "GET")
                {
                    byte[] body = enc.GetBytes(data ?? "");
                    req.ContentType = ((data ?? "").TrimStart().StartsWith("<") ? "text/xml" : "application/json") + "; charset=" + enc.WebName;
                    req.ContentLength = body.Length;
                    using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                }

                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                using (StreamReader sr = new StreamReader(res.GetResponseStream(), enc))
                    return sr.ReadToEnd();
            }
            catch (WebException ex) { errMsg = ReadError(ex, enc); }
            catch (Exception ex) { errMsg = ex.Message; }
            return "";
        }

        private static string ReadError(WebException ex, Encoding enc)
        {
            string body = "";
            try
            {
                if (ex.Response != null)
                    using (StreamReader sr = new StreamReader(ex.Response.GetResponseStream(), enc))
                        body = sr.ReadToEnd();
            }
            catch { }
            return (body != "") ? body : ex.Message;
        }
    }
}
