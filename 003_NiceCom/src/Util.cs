using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;
using Newtonsoft.Json.Linq;

using ICSharpCode.SharpZipLib.GZip;
using System.IO.Compression;

namespace Nice.Com
{
    public static class Util
    {
        public static short ToInt16(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            try { return Convert.ToInt16(value); }
            catch { return 0; }
        }

        public static long ToInt64(this object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            try { return Convert.ToInt64(value); }
            catch { return 0; }
        }

        public static int ToInt(this object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            try { return Convert.ToInt32(value); }
            catch { return 0; }
        }

        public static float ToSingle(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            try { return Convert.ToSingle(value); }
            catch { return 0; }
        }

        public static double ToDouble(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            try { return Convert.ToDouble(value); }
            catch { return 0; }
        }

        public static string ToString(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            try { return Convert.ToString(value); }
            catch { return ""; }
        }

        public static bool IsNumeric(string val)
        {
            if (String.IsNullOrEmpty(val)) return false;

            foreach (Char c in val) if (!Char.IsNumber(c)) return false;
            return true;
        }

        public static string[] Split(this string target, string sep)
        {
            if (String.IsNullOrEmpty(target)) return new string[] { "" };
            if (String.IsNullOrEmpty(sep)) return new string[] { target };

            int c = 0;
            int p = 0;
            int[] iPos = new int[target.Length + 1];

            while (p < target.Length)
            {
                int pos = target.IndexOf(sep, p);
                if (pos != -1) { iPos[c++] = pos; p = pos + sep.Length; }
                else p = target.Length;
            }

            string[] rtn = new string[c + 1];

            if (c == 0) rtn[0] = target;
            else
            {
                c--;

                rtn[0] = target.Substring(0, iPos[0]);
                for (int i = 0; i < c; i++)
                    rtn[i + 1] = target.Substring(iPos[i] + sep.Length, iPos[i + 1] - iPos[i] - sep.Length);

                rtn[c + 1] = target.Substring(iPos[c] + sep.Length, target.Length - iPos[c] - sep.Length);
            }
            return rtn;
        }

        public static string Piece(string target, string sep, int index)
        {
            string[] split = Split(target, sep);
            if (index >= split.Length) return "";
            return split[index];
        }

        public static string Left(string str, int Length)
        {
            if (str.Length < Length) return str.PadRight(Length);
            return str.Substring(0, Length);
        }

        public static string SubStrRight(this string str, int Length)
        {
            if (str.Length < Length) Length = str.Length;
            return str.Substring(str.Length - Length, Length);
        }

        private static Encoding _eucKr = null;
        public static Encoding EucKr
        {
            get
            {
                if (_eucKr == null)
                {

                    _eucKr = Encoding.GetEncoding(51949);
                }
                return _eucKr;
            }
        }

        public static void CreateRSAKey(out string priKey, out string pubKey)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                RSAParameters priRsaParam = RSA.Create().ExportParameters(true);
                rsa.ImportParameters(priRsaParam);
                priKey = rsa.ToXmlString(true);

                RSAParameters pubRsaParam = new RSAParameters();
                pubRsaParam.Modulus = priRsaParam.Modulus;
                pubRsaParam.Exponent = priRsaParam.Exponent;
                rsa.ImportParameters(pubRsaParam);
                pubKey = rsa.ToXmlString(false);
            }
        }

        public static string EncryptSHA256(string data)
        {
            SHA256Managed sha256 = new SHA256Managed();
            byte[] hashValue = sha256.ComputeHash(Encoding.ASCII.GetBytes(data));

            StringBuilder stringBuilder = new StringBuilder();

            foreach (byte b in hashValue)
            {
                stringBuilder.AppendFormat("{0:x2}", b);
            }

            return stringBuilder.ToString().ToUpper();
        }

        public static string EncryptRSA(string data, string pubKey)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(pubKey);
                byte[] plainData = Encoding.UTF8.GetBytes(data);
                byte[] encData = rsa.Encrypt(plainData, false);
                return Convert.ToBase64String(encData);
            }
        }

        public static bool DecryptRSA(string encData, string priKey, out string decData)
        {
            decData = "";

            CspParameters p = new CspParameters();
            p.Flags = CspProviderFlags.UseMachineKeyStore;

            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(p))
            {
                rsa.FromXmlString(priKey);

                byte[] pEncData = null;
                try { pEncData = Convert.FromBase64String(encData); }
                catch { return false; }

                byte[] pDecData = null;
                try { pDecData = rsa.Decrypt(pEncData, false); }
                catch { return false; }
                decData = Encoding.UTF8.GetString(pDecData, 0, pDecData.Length);
                return true;
            }
        }

        public static string EncryptAES(string data, string key)
        {
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = new byte[16];

                byte[] encByte = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                    {
                        using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                        {
                            encByte = Encoding.UTF8.GetBytes(data);
                            cs.Write(encByte, 0, encByte.Length);
                        }
                    }
                    encByte = ms.ToArray();
                }
                return Convert.ToBase64String(encByte);
            }
        }

        public static bool DecryptAES(string encData, string key, out string decData)
        {
            decData = "";
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = new byte[16];

                byte[] decByte = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        try
                        {
                            using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                            {
                                decByte = Convert.FromBase64String(encData);
                                cs.Write(decByte, 0, decByte.Length);
                            }
                        }
                        catch
                        {
                            decByte = null;
                        }
                    }
                    if (decByte == null) return false;
                    decByte = ms.ToArray();
                }
                decData = Encoding.UTF8.GetString(decByte);
                return true;
            }
        }

        private static readonly Random _random = new Random();
        public static string RandomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder(size);
            int startChar = (lowerCase) ? 97 : 65;

            for (int i = 0; i < size; i++)
            {
                builder.Append((char)(26 * _random.NextDouble() + startChar));
            }
            return builder.ToString();
        }

        public static int RandomNumber(int min, int max)
        {
            return _random.Next(min, max);
        }

        public static bool RandomBool()
        {
            double number = _random.NextDouble();
            return (number > 0.5) ? true : false;
        }

        public static byte[] GZipCompress(byte[] data)
        {
            byte[] cdata = Array.Empty<byte>();
            if (data == null || data.Length < 1) return cdata;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (GZipOutputStream gs = new GZipOutputStream(ms))
                    {
                        gs.Write(data, 0, data.Length);
                        gs.Finish();
                        gs.Close();
                        cdata = ms.ToArray();
                    }
                }
            }
            catch { }
            return cdata;
        }

        public static string GZipCompressU(string oTxt)
        {
            if (String.IsNullOrEmpty(oTxt)) return "";

            byte[] oData = Encoding.UTF8.GetBytes(oTxt);
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipOutputStream gs = new GZipOutputStream(ms))
                {
                    gs.Write(oData, 0, oData.Length);
                    gs.Finish();
                    gs.Close();
                }
                oData = ms.ToArray();
            }
            return Convert.ToBase64String(oData);
        }

        public static byte[] GZipDecompress(byte[] cdata)
        {
            byte[] data = Array.Empty<byte>();
            if (cdata == null || cdata.Length < 1) return data;
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(cdata, 0, cdata.Length);
                ms.Position = 0;
                using (GZipInputStream gs = new GZipInputStream(ms))
                {
                    using (MemoryStream tmp = new MemoryStream())
                    {
                        byte[] bt = new byte[4096];
                        int len = 0;

                        while (true)
                        {
                            try { len = gs.Read(bt, 0, bt.Length); }
                            catch { return data; }
                            if (len <= 0) break;
                            tmp.Write(bt, 0, len);
                        }
                        gs.Close();
                        data = tmp.ToArray();
                    }
                }
            }
            return data;
        }

        public static string GZipDecompressU(string cTxt)
        {
            if (String.IsNullOrEmpty(cTxt)) return "";

            byte[] oData = null;
            using (MemoryStream ms = new MemoryStream())
            {
                try { oData = Convert.FromBase64String(cTxt); }
                catch { return ""; }
                ms.Write(oData, 0, oData.Length);
                ms.Position = 0;
                using (GZipInputStream gs = new GZipInputStream(ms))
                {
                    using (MemoryStream tmp = new MemoryStream())
                    {
                        oData = new byte[4096];
                        int len = 0;

                        while (true)
                        {
                            try { len = gs.Read(oData, 0, oData.Length); }
                            catch { return ""; }
                            if (len <= 0) break;
                            tmp.Write(oData, 0, len);
                        }
                        gs.Close();
                        oData = tmp.ToArray();
                    }
                }
            }
            return Encoding.UTF8.GetString(oData);
        }

        public static bool UnzipFile(string zipPath, string unzipPath)
        {
            try
            {
                ZipFile.ExtractToDirectory(zipPath, unzipPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string FileReadToEnd(string path, Encoding encode)
        {
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (StreamReader sr = new StreamReader(fs, encode))
                    return sr.ReadToEnd();
            }
            catch { return ""; }
        }

        public static void FileWrite(string path, string text, Encoding encode, bool overwrite)
        {
            try
            {
                using (FileStream fs = new FileStream(path, (overwrite) ? FileMode.Create : FileMode.Append, FileAccess.Write))
                using (StreamWriter sw = new StreamWriter(fs, encode))
                    sw.Write(text);
            }
            catch { }
        }

        public static void DirectoryClear(string path, bool isCreate)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(path);

                if (!di.Exists)
                {
                    if (isCreate) di.Create();
                    else return;
                }

                foreach (FileInfo item1 in di.GetFiles()) item1.Delete();
                foreach (DirectoryInfo item2 in di.GetDirectories()) item2.Delete(true);
            }
            catch { }
        }

        public static double DateDiff(string Interval, DateTime Date1, DateTime Date2)
        {
            double rtnValue = 0;
            TimeSpan tsDate = Date2 - Date1;
            switch (Interval.ToLower())
            {
                case "y":
                    tsDate =
                        DateTime.Parse(Date2.ToString("yyyy-01-01")) - DateTime.Parse(Date1.ToString("yyyy-01-01"));
                    rtnValue = tsDate.TotalDays / 365;
                    break;
                case "m":
                    tsDate =
                        DateTime.Parse(Date2.ToString("yyyy-MM-01")) - DateTime.Parse(Date1.ToString("yyyy-MM-01"));
                    rtnValue = tsDate.TotalDays / 365 * 12;
                    break;
                case "d":
                    tsDate =
                        DateTime.Parse(Date2.ToString("yyyy-MM-dd")) - DateTime.Parse(Date1.ToString("yyyy-MM-dd"));
                    rtnValue = tsDate.Days;
                    break;
                case "h":
                    tsDate =
                        DateTime.Parse(Date2.ToString("yyyy-MM-dd HH:00:00")) -
                        DateTime.Parse(Date1.ToString("yyyy-MM-dd HH:00:00"));
                    rtnValue = tsDate.TotalHours;
                    break;
                case "n":
                    tsDate =
                        DateTime.Parse(Date2.ToString("yyyy-MM-dd HH:mm:00")) -
                        DateTime.Parse(Date1.ToString("yyyy-MM-dd HH:mm:00"));
                    rtnValue = tsDate.TotalMinutes;
                    break;
                case "s":
                    tsDate =
                        DateTime.Parse(Date2.ToString("yyyy-MM-dd HH:mm:ss")) -
                        DateTime.Parse(Date1.ToString("yyyy-MM-dd HH:mm:ss"));
                    rtnValue = tsDate.TotalSeconds;
                    break;
                case "ms":
                    rtnValue = tsDate.TotalMilliseconds;
                    break;
            }
            return rtnValue;
        }

        public static string GetHangleWeek(DateTime date)
        {
            try
            {
                switch (date.DayOfWeek)
                {
                    case DayOfWeek.Monday: return "월";
                    case DayOfWeek.Tuesday: return "화";
                    case DayOfWeek.Wednesday: return "수";
                    case DayOfWeek.Thursday: return "목";
                    case DayOfWeek.Friday: return "금";
                    case DayOfWeek.Saturday: return "토";
                    case DayOfWeek.Sunday: return "일";
                }
            }
            catch { }
            return "";
        }

        public static string GetDateTimeNow()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        public static string GetDateTime(this object obj)
        {
            try
            {
                DateTime dateTime = Convert.ToDateTime(obj);
                return dateTime.ToString("yyyyMMddHHmmss");
            }
            catch { return ""; }
        }

        public static byte[] Combine(byte[] a, byte[] b)
        {
            if (a == null && b == null) return Array.Empty<byte>();
            if (a != null && b == null) return a;
            if (a == null && b != null) return b;

            byte[] rtn = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, rtn, 0, a.Length);
            Buffer.BlockCopy(b, 0, rtn, a.Length, b.Length);
            return rtn;
        }

        public static string BytesToHexString(byte[] data)
        {
            if (data == null || data.Length < 1) return "";

            StringBuilder sb = new StringBuilder(data.Length * 2);
            foreach (byte myByte in data)
            {
                sb.Append(Convert.ToString(myByte, 16).PadLeft(2, '0'));
            }
            return sb.ToString().ToUpper();
        }

        public static string BytesToHexString(byte[] data, char sep)
        {
            if (data == null || data.Length < 1) return "";

            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte myByte in data)
            {
                sb.Append(Convert.ToString(myByte, 16).PadLeft(2, '0').PadRight(3, sep));
            }
            return sb.ToString().ToUpper();
        }

        public static string BytesToHexString(byte[] data, int offset, int count)
        {
            if (data == null || data.Length < 1) return "";

            StringBuilder sb = new StringBuilder(data.Length * 2);
            for (int i = offset; i < offset + count; i++)
            {
                sb.Append(Convert.ToString(data[i], 16).PadLeft(2, '0'));
            }
            return sb.ToString().ToUpper();
        }

        public static byte[] HexStringToBytes(string s)
        {
            try
            {
                s = s.Replace(" ", "");
                if (s == "" || s.Length % 2 != 0) return Array.Empty<byte>();

                byte[] d = new byte[s.Length / 2];
                for (int i = 0; i < s.Length; i += 2)
                {
                    d[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
                }
                return d;
            }
            catch { return Array.Empty<byte>(); }
        }

        public static string BytesToString(byte[] buf, Encoding enc)
        {
            try
            {
                return enc.GetString(buf);
            }
            catch { return ""; }
        }

        public static byte[] StringToBytes(string data, Encoding enc)
        {
            try
            {
                return enc.GetBytes(data);
            }
            catch { return Array.Empty<byte>(); }
        }

        public static bool CheckInternet()
        {
            try
            {
                using (var web = new WebClient())
                {
                    /* Windows Network Connectivity Test */
                    if (web.DownloadString("http://www.msftncsi.com/ncsi.txt") != "Microsoft NCSI") return false;
                    IPHostEntry entry = Dns.GetHostEntry("dns.msftncsi.com");
                    if (entry.AddressList.Length < 0 || entry.AddressList[0].ToString() != "131.107.255.255") return false;
                }
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// 값이 있으면 GetLocalIPAddress()가 이 주소를 돌려준다 (설정의 Network.LocalIp).
        /// </summary>
        public static string LocalIPAddress { get; set; } = "";

        /// <summary>
        /// DriveCreateAppFolder가 쓰는 드라이브 서버 주소 (설정의 Network.DriveServUrl).
        /// </summary>
        public static string DriveServUrl { get; set; } = "";

        public static string GetLocalIPAddress()
        {
            if (!String.IsNullOrEmpty(LocalIPAddress)) return LocalIPAddress;
            try
            {
                IPAddress[] ips = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                for (int i = 0; i < ips.Length; i++)
                {
                    if (ips[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        return ips[i].ToString();
                }
            }
            catch { }
            return "";
        }
    
        public enum EncodingType
        {
            UTF8,
            Unicode
        }

        public static string GetDateNow()
        {
            return DateTime.Now.ToString("yyyyMMdd");
        }

        public static string GetTimeNow()
        {
            return DateTime.Now.ToString("HHmmss");
        }

        /// <summary>
        /// 바이트 단위로 자른 문자열. 글자 중간에서는 자르지 않는다.
        /// </summary>
        public static string ByteSubstring(string str, int startByte, int byteCount, EncodingType encType)
        {
            if (String.IsNullOrEmpty(str)) return "";
            Encoding enc = (encType == EncodingType.UTF8) ? Encoding.UTF8 : Encoding.Unicode;

            StringBuilder sb = new StringBuilder();
            int pos = 0;
            for (int i = 0; i < str.Length; i++)
            {
                int len = (Char.IsHighSurrogate(str[i]) && i + 1 < str.Length) ? 2 : 1;
                int cnt = enc.GetByteCount(str.ToCharArray(i, len));
                if (pos >= startByte)
                {
                    if (pos + cnt > startByte + byteCount) break;
                    sb.Append(str, i, len);
                }
                pos += cnt;
                i += len - 1;
            }
            return sb.ToString();
        }

        /// <summary>
        /// src의 앞 length 바이트.
        /// </summary>
        public static byte[] ResizeBytes(int length, byte[] src)
        {
            byte[] rtn = new byte[length];
            Buffer.BlockCopy(src, 0, rtn, 0, length);
            return rtn;
        }

        /// <summary>
        /// 오늘 timeOfDay 시각에 한 번 action 실행 (TimeSpan(1,0,0,0) = 다음 자정). 이미 지난 시각이면 만들지 않는다.
        /// </summary>
        public static void SetupTimer(ref Timer timer, TimeSpan timeOfDay, Action action)
        {
            TimeSpan timeToGo = timeOfDay - DateTime.Now.TimeOfDay;
            if (timeToGo < TimeSpan.Zero) return;

            timer = new Timer(x => action(), null, timeToGo, Timeout.InfiniteTimeSpan);
        }

        #region 금액 계산

        /// <summary>
        /// 부가세 포함 금액의 부가세 (10%): 소수점 이하 버린 금액 * 10 / 110, 반올림. 11000 -> 1000.
        /// </summary>
        public static double GetVatAmt(double amt)
        {
            int prodAmt = (int)amt;
            return Math.Round((prodAmt * 10.0) / 110.0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 부가세를 뺀 금액.
        /// </summary>
        public static int GetNoTaxAmt(double amt, double vat)
        {
            return (int)Math.Round(amt - vat, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 합계 금액을 수량으로 나눈 판매 단가.
        /// </summary>
        public static int GetProdAmt(double amt, int qty)
        {
            if (qty == 0) return (int)amt;
            return (int)Math.Round(amt / qty, MidpointRounding.AwayFromZero);
        }

        #endregion

        #region JSON / DataTable / XML

        /// <summary>
        /// JSON 객체. 잘못된 JSON이면 null.
        /// </summary>
        public static JObject JsonParse(this string json)
        {
            try { return JObject.Parse(json); }
            catch { return null; }
        }

        /// <summary>
        /// JSON 배열. 빈 값이나 잘못된 JSON이면 빈 배열.
        /// </summary>
        public static JArray JsonParseArray(string json)
        {
            try { return JArray.Parse(json); }
            catch { return new JArray(); }
        }

        public static int JsonParseInt(string value)
        {
            return ToInt(value);
        }

        public static bool JsonContainsKey(JObject obj, string key)
        {
            return obj != null && obj.ContainsKey(key);
        }

        /// <summary>
        /// JSON 배열은 한 항목당 한 행, JSON 객체는 한 행.
        /// </summary>
        public static DataTable JsonToDataTable(string json)
        {
            JToken token = JToken.Parse(json);
            if (token is JObject) return JobjectToDataTable((JObject)token, "");
            return JarrayToDataTable(token as JArray);
        }

        /// <summary>
        /// key가 ""이면 obj 자신의 속성으로 한 행, 아니면 obj[key] 배열의 항목마다 한 행. null을 돌려주지 않는다.
        /// </summary>
        public static DataTable JobjectToDataTable(JObject obj, string key)
        {
            DataTable dt = new DataTable();
            if (obj == null) return dt;
            if (String.IsNullOrEmpty(key)) AddJobjectRow(dt, obj);
            else if (obj[key] is JArray) return JarrayToDataTable((JArray)obj[key]);
            return dt;
        }

        /// <summary>
        /// 항목(객체)마다 한 행. 열의 형식은 처음 나온 값의 형식 (null이면 문자열), 객체/배열 값은 JSON 문자열.
        /// </summary>
        public static DataTable JarrayToDataTable(JArray arr)
        {
            DataTable dt = new DataTable();
            if (arr == null) return dt;
            foreach (JToken item in arr)
            {
                if (item is JObject) AddJobjectRow(dt, (JObject)item);
            }
            return dt;
        }

        private static void AddJobjectRow(DataTable dt, JObject obj)
        {
            foreach (JProperty p in obj.Properties())
            {
                if (dt.Columns.Contains(p.Name)) continue;
                JValue v = p.Value as JValue;
                dt.Columns.Add(p.Name, (v != null && v.Value != null) ? v.Value.GetType() : typeof(string));
            }

            DataRow row = dt.NewRow();
            foreach (JProperty p in obj.Properties())
            {
                JValue v = p.Value as JValue;
                row[p.Name] = (v != null) ? (v.Value ?? DBNull.Value) : p.Value.ToString(Newtonsoft.Json.Formatting.None);
            }
            dt.Rows.Add(row);
        }

        public static JArray DataTableToJarray(this DataTable dt)
        {
            if (dt == null) return new JArray();
            return JArray.FromObject(dt);
        }

        /// <summary>
        /// 행마다 elementName 요소 하나, 열은 속성.
        /// </summary>
        public static IEnumerable<XmlNode> DataTableToXmlNodes(XmlDocument doc, DataTable dt, string elementName)
        {
            List<XmlNode> nodes = new List<XmlNode>();
            foreach (DataRow row in dt.Rows)
            {
                XmlElement node = doc.CreateElement(elementName);
                foreach (DataColumn col in dt.Columns)
                    node.SetAttribute(col.ColumnName, ToString(row[col]));
                nodes.Add(node);
            }
            return nodes;
        }

        /// <summary>
        /// 문서 안의 elementName 요소마다 한 행, 속성은 문자열 열.
        /// </summary>
        public static DataTable XmlNodesToDataTable(XmlDocument doc, string elementName)
        {
            DataTable dt = new DataTable();
            if (doc == null) return dt;
            foreach (XmlNode node in doc.GetElementsByTagName(elementName))
            {
                foreach (XmlAttribute att in node.Attributes)
                    if (!dt.Columns.Contains(att.Name)) dt.Columns.Add(att.Name, typeof(string));

                DataRow row = dt.NewRow();
                foreach (XmlAttribute att in node.Attributes) row[att.Name] = att.Value;
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion

        /// <summary>
        /// 드라이브 서버(DriveServUrl)에 매장/날짜 폴더를 만들고 폴더 ID를 돌려준다. 실패하면 예외.
        /// </summary>
        public static string DriveCreateAppFolder(string shopCode, string yyyyMMdd)
        {
            JObject req = new JObject();
            req["SHOP_CD"] = shopCode;
            req["FOLDER_NM"] = yyyyMMdd;

            string errMsg;
            string rsp = HttpClient.PostRequest(DriveServUrl.TrimEnd('/') + "/drive/folders", req.ToString(Newtonsoft.Json.Formatting.None), Encoding.UTF8, 15000, out errMsg);
            if (errMsg != "") throw new Exception(errMsg);

            string folderId = ToString(JsonParse(rsp)?["FOLDER_ID"]);
            if (folderId == "") throw new Exception("폴더 ID 없음: " + rsp);
            return folderId;
        }
    }
}
