/*
 * Sends one request string to a server and hands back the response, with subclasses choosing the
 * transport, encoding, HTTP method and an optional converter through abstract properties. Request
 * switches on Protocol. TCP uses a socket connect, send and receive. HTTP and ROBOT build a URI
 * from IP, Port and page and call HttpClient. OKDC passes EUC-KR bytes to OKDCManager. When
 * Converter is set, the request is converted before sending and the response after receiving, and
 * both forms are logged when they differ. The method returns true with rdata filled on success and
 * false otherwise, and it logs any exception instead of throwing it.
 */
using System;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Nice.Com;
using Nice.Com.Net;

namespace GartaZa
{
    public abstract class ClientController
    {
        /// <summary>
        /// ip is placed before the optional port and page when a URI is built for HTTP and ROBOT,
        /// and it is used as the host for the TCP connect.
        /// </summary>
        protected ClientController(string ip, int port)
        {
            IP = ip;
            Port = port;
        }

        protected abstract string Tag { get; }
        protected abstract CommProtocol Protocol { get; }
        protected abstract Encoding Encoding { get; }
        protected abstract HttpType HttpType { get; }
        /// <summary>
        /// Null means requests and responses pass through unchanged. When it is set, it also
        /// supplies the page for HTTP and ROBOT in place of the page argument.
        /// </summary>
        protected abstract IDataConverter Converter { get; }

        /// <summary>
        /// page is read only by the HTTP and ROBOT paths. rdata and errMsg start as empty strings
        /// before any protocol path runs.
        /// </summary>
        public bool Request(string page, string sdata, out string rdata, out string errMsg)
        {
            rdata = "";
            errMsg = "";

            try
            {
                switch (Protocol)
                {
                    #region TCP 프로토콜
                    case CommProtocol.TCP:
                        {
                            // A new socket client and TcpPacket are created on each call, so no
                            // connection is kept between requests.
                            var sock = new NcSockClient(8192);
                            sock.Packet = new TcpPacket();
                            
                            if(Converter != null)
                            {
                                // The request is converted before the log line below, so the TCP
                                // log shows the text that is actually sent.
                                var convertMsg = Converter.Convert(DataConvertType.Request, sdata);
                                if (convertMsg != sdata)
                                {
                                    LogManager.Instance.Write("요청 데이터 요청 - 변경 전: " + sdata, LogOption.File, Tag);
                                    sdata = convertMsg;
                                    LogManager.Instance.Write("요청 데이터 요청 - 변경 후: " + sdata, LogOption.File, Tag);
                                }
                            }

                            LogManager.Instance.Write("데이터 요청 - TCP: " + sdata, Tag);

                            NcSockError err;
                            // Timeouts are 5 s to connect, 10 s to send and 15 s to receive. Any
                            // step that fails falls through to the shared error path, with err set
                            // by that step.
                            if (sock.Connect(IP, Port, 5000, out err))
                            {
                                var sendBuf = Util.StringToBytes(sdata, Encoding);
                                if (sock.Send(sendBuf, 10 * 1000, out err))
                                {
                                    // The received bytes are written into sendBuf, replacing the
                                    // sent buffer. On success the socket is closed here and the
                                    // method returns.
                                    if (sock.Receicve(15 * 1000, out sendBuf, out err))
                                    {
                                        sock.Disconnect();

                                        // The response is decoded with the subclass Encoding, the
                                        // same one used to encode the request.
                                        rdata = Util.BytesToString(sendBuf, Encoding);

                                        if (Converter != null)
                                        {
                                            var convertResponseData = Converter.Convert(DataConvertType.Response, rdata);

                                            if (convertResponseData != rdata)
                                            {
                                                LogManager.Instance.Write("응답 데이터 수신 - 변경 전: " + rdata, LogOption.File, Tag);
                                                rdata = convertResponseData;
                                                LogManager.Instance.Write("응답 데이터 수신 - 변경 후: " + rdata, LogOption.File, Tag);
                                            }
                                        }

                                        LogManager.Instance.Write("데이터 수신 - TCP: " + rdata, LogOption.File, Tag);

                                        return true;
                                    }
                                }
                            }

                            // err.Message becomes errMsg, so the caller sees the text of whichever
                            // of connect, send or receive failed.
                            sock.Disconnect();
                            errMsg = err.Message;

                            LogManager.Instance.Write("데이터 수신 오류!! - TCP: " + errMsg, LogOption.File, LogLevel.Error, Tag);

                            break;
                        }
                    #endregion

                    #region HTTP 프로토콜
                    case CommProtocol.HTTP: // HTTP
                        {
                            if (Converter != null)
                            {
                                // With a converter, its ServerPage replaces the page argument.
                                page = Converter.ServerPage;

                                var convertMsg = Converter.Convert(DataConvertType.Request, sdata);
                                if (convertMsg != sdata)
                                {
                                    LogManager.Instance.Write("요청 데이터 요청 - 변경 전: " + sdata, Tag);
                                    sdata = convertMsg;
                                    LogManager.Instance.Write("요청 데이터 요청 - 변경 후: " + sdata, Tag);
                                }
                            }

                            var uri = IP + (Port > 0 ? ":" + Port.ToString() : "") + "/" + page;
                            // The method string appears only in log lines; the call itself is
                            // chosen by HttpType below.
                            var method = (this.HttpType == HttpType.POST) ? "POST" : "GET";
                            if (this.HttpType == HttpType.POST)
                            {
                                // Requests without a WORK_CD value are timed by their SRID. CT010
                                // is sent with a 6 s timeout and its body is not logged, TO040 and
                                // TO160 get 60 s, and the rest get 6 s.
                                if (string.IsNullOrEmpty(DataProvider.GetValue(sdata, "WORK_CD")))
                                {
                                    if ("CT010" != AspDataProvider.GetAspRetcd(sdata, "SRID"))
                                    {
                                        LogManager.Instance.Write("데이터 요청 - " + method + ": " + sdata, LogOption.File, Tag);
                                        if (AspDataProvider.GetAspRetcd(sdata, "SRID") == "TO040" || AspDataProvider.GetAspRetcd(sdata, "SRID") == "TO160")
                                        {
                                            rdata = HttpClient.PostRequest(uri, sdata, Encoding, 1000 * 60, out errMsg);
                                        }
                                        else
                                        {
                                            rdata = HttpClient.PostRequest(uri, sdata, Encoding, 1000 * 6, out errMsg);
                                        }
                                    }
                                    else
                                    {
                                        rdata = HttpClient.PostRequest(uri, sdata, Encoding, 1000 * 6, out errMsg);
                                    }
                                }
                                else
                                {
                                    LogManager.Instance.Write("데이터 요청 - " + method + ": " + sdata, LogOption.File, Tag);
                                    // When WORK_CD is present, a META POS type with WORK_CD 5000
                                    // gets 15 s, and every other request gets 6 s.
                                    if ((AppConfig.GetPosType().Equals(PosType.META)) && DataProvider.GetValue(sdata, "WORK_CD") == "5000")
                                        rdata = HttpClient.PostRequest(uri, sdata, Encoding, 1000 * 15, out errMsg);
                                    else
                                        rdata = HttpClient.PostRequest(uri, sdata, Encoding, 1000 * 6, out errMsg);
                                }
                            }
                            else
                            {
                                // GET passes sdata to HttpClient.GetRequest with the same 6 s
                                // timeout.
                                rdata = HttpClient.GetRequest(uri, sdata, Encoding, 1000 * 6, out errMsg);
                            }

                            // An empty errMsg from HttpClient is the only success test; rdata
                            // itself is not checked.
                            if (errMsg == "")
                            {
                                if (Converter != null)
                                {
                                    var convertResponseData = Converter.Convert(DataConvertType.Response, rdata);

                                    if (convertResponseData != rdata)
                                    {
                                        LogManager.Instance.Write("응답 데이터 수신 - 변경 전: " + rdata, LogOption.File, Tag);
                                        rdata = convertResponseData;
                                        LogManager.Instance.Write("응답 데이터 수신 - 변경 후: " + rdata, LogOption.File, Tag);
                                    }
                                }

                                // The ListBox summary names WORK_CD for PosController and SRID for
                                // AspController. Any other Tag writes only the file log line
                                // below.
                                switch (Tag)
                                {
                                    case "PosController":
                                        LogManager.Instance.Write("[" + AppConfig.GetPosType().ToString() + " POS] 데이터 수신 성공 (" + DataProvider.GetValue(sdata, "WORK_CD") + ")", LogOption.ListBox, Tag);
                                        break;
                                    case "AspController":
                                        LogManager.Instance.Write("[ASP] 데이터 수신 성공 (" + AspDataProvider.GetAspRetcd(sdata, "SRID") + ")", LogOption.ListBox, Tag);
                                        break;

                                }
                                LogManager.Instance.Write("데이터 수신 성공 - " + method + ": " + rdata, LogOption.File, Tag);
                                return true;
                            }
                            else
                            {
                                // On failure, Tag picks the same keys, and the default case logs
                                // errMsg with the method. Control then leaves the switch and
                                // reaches the false return.
                                switch (Tag)
                                {
                                    case "PosController":
                                        LogManager.Instance.Write("[" + AppConfig.GetPosType().ToString() + " POS] 데이터 수신 오류!!(WORK_CD : " + DataProvider.GetValue(sdata, "WORK_CD") + ")", LogLevel.Error, Tag);
                                        LogManager.Instance.Write("errMsg : " + method + ": " + errMsg, LogOption.File, LogLevel.Error, Tag);
                                        break;
                                    case "AspController":
                                        LogManager.Instance.Write("[ASP] 데이터 수신 오류!!(SRID : " + AspDataProvider.GetAspRetcd(sdata, "SRID") + ")", LogLevel.Error, Tag);
                                        LogManager.Instance.Write("errMsg : " + method + ": " + errMsg, LogOption.File, LogLevel.Error, Tag);
                                        break;
                                    default:
                                        LogManager.Instance.Write("데이터 수신 오류!! - " + method + ": " + errMsg, LogLevel.Error, Tag);
                                        break;
                                }
                            }
                        }
                        break;
                    #endregion

                    #region OKDC 프로토콜
                    case CommProtocol.OKDC:
                        {
                            if (Converter != null)
                            {
                                var ConvertData = Converter.Convert(DataConvertType.Request, sdata);
                                if (ConvertData != sdata)
                                {
                                    LogManager.Instance.Write("[OKDC] 요청 데이터 요청 - 변경 전: " + sdata, LogOption.File, Tag);
                                    sdata = ConvertData;
                                    LogManager.Instance.Write("[OKDC] 요청 데이터 요청 - 변경 후: " + sdata, LogOption.File, Tag);
                                }
                            }

                            int nRetLen = 0;
                            try
                            {
                                // nRetLen counts the bytes OKDC wrote into the 200000-byte buffer.
                                // A value of 0 or less is treated as failure and is passed to
                                // GetOKDCErrorMsg for the log.
                                byte[] requestBytes = Util.EucKr.GetBytes(sdata);
                                byte[] responseBytes = new byte[200000];

                                LogManager.Instance.Write("OKDC Send Data Length ====> " + requestBytes.Length.ToString(), LogOption.File, Tag);

                                nRetLen = OKDCManager.RequestPosTimeOut(requestBytes, responseBytes, 200000, 60);
                                if (nRetLen > 0)
                                {
                                    // Only the first nRetLen bytes are decoded, so the unused tail
                                    // of the buffer does not reach rdata.
                                    var convertResponeBytes = Util.ResizeBytes(nRetLen, responseBytes);
                                    rdata = Util.EucKr.GetString(convertResponeBytes);
                                }
                            }
                            catch (System.Exception e)
                            {
                                // An exception thrown before nRetLen is assigned leaves it at 0,
                                // which sends control to the failure logs below.
                                LogManager.Instance.Write("[OKDC] 통신오류!!", LogOption.ListBox, LogLevel.Error, Tag);
                                LogManager.Instance.Write(string.Format("[OKDC] 통신오류!! - [{0}]", e.Message), LogOption.File, LogLevel.Error, Tag);
                            }
                            if (nRetLen > 0)
                            {
                                if (Converter != null)
                                {
                                    var convertResponseData = Converter.Convert(DataConvertType.Response, rdata);
                                    // Everything inside, including the TotalPageCount update and
                                    // the success logs, runs only when the converter changed the
                                    // response. An unchanged response returns true with nothing
                                    // logged.
                                    if (convertResponseData != rdata)
                                    {
                                        // 대량 수신 시 마지막 전문에 TotalPageCount가 포함되어 있음.
                                        if (!string.IsNullOrEmpty(DataProvider.GetValue(rdata, "TOTAL_PAGE_COUNT"))
                                            && !string.IsNullOrEmpty(DataProvider.GetValue(rdata, "TARGET")))
                                        {
                                            // Both TOTAL_PAGE_COUNT and TARGET must be present in
                                            // the unconverted response before the shared
                                            // AppConfig.TotalPageCount is overwritten.
                                            AppConfig.TotalPageCount = Util.ToInt(DataProvider.GetValue(rdata, "TOTAL_PAGE_COUNT"));
                                        }

                                        JObject jObj = Util.JsonParse(rdata);

                                        if(jObj != null)
                                        {
                                            var result_Code = Util.ToString(jObj["RESULT_CODE"]);
                                            // A RESULT_CODE equal to DataNKErrorCodes.NO_RESPONSE
                                            // only adds a ListBox timeout log; the method still
                                            // returns true.
                                            if (result_Code != null && result_Code.Equals(DataNKErrorCodes.NO_RESPONSE))
                                            {
                                                LogManager.Instance.Write("[OKDC] 타임아웃 ==> " + OKDC_ErrCode.GetOKDCErrorMsg(result_Code), LogOption.ListBox, LogLevel.Error, Tag);
                                            }
                                        }

                                        LogManager.Instance.Write("[OKDC] 응답 데이터 수신 - 변경 전: " + rdata, LogOption.File, Tag);
                                        LogManager.Instance.Write("[OKDC] 데이터 수신 성공 (" + DataProvider.GetValue(rdata, "COMMAND") + ")", LogOption.ListBox, Tag);
                                        rdata = convertResponseData;
                                        LogManager.Instance.Write("[OKDC] 응답 데이터 수신 - 변경 후: " + rdata, LogOption.File, Tag);
                                    }
                                    return true;
                                }
                                // This is reached only when a response came back but there was no
                                // converter, and it then returns true.
                                return true;
                            }
                            // Reached when OKDC gave back no bytes. errMsg is not set on this
                            // path, so the cause appears only in these logs.
                            LogManager.Instance.Write("[OKDC] 응답오류!! - 요청전문: " + sdata, LogOption.File, LogLevel.Error, Tag);
                            LogManager.Instance.Write("[OKDC] 응답오류!! (" + DataProvider.GetValue(sdata, "COMMAND") + ")", LogOption.ListBox, LogLevel.Error, Tag);
                            LogManager.Instance.Write("[OKDC] 응답오류!! - 응답전문:[" + nRetLen.ToString() + "]  Msg: [" + OKDC_ErrCode.GetOKDCErrorMsg(nRetLen) + "]", LogOption.File, LogLevel.Error, Tag);
                        }
                        break;
                    #endregion

                    #region ROBOT API
                    case CommProtocol.ROBOT: // HTTP
                        {
                            if (Converter != null)
                            {
                                page = Converter.ServerPage;
                                var convertRequestData = Converter.Convert(DataConvertType.Request, sdata);
                                if (convertRequestData != sdata)
                                {
                                    LogManager.Instance.Write("요청 데이터 요청 - 변경 전: " + sdata, LogOption.File, Tag);
                                    sdata = convertRequestData;
                                    LogManager.Instance.Write("요청 데이터 요청 - 변경 후: " + sdata, LogOption.File, Tag);
                                }
                            }

                            var uri = IP + (Port > 0 ? ":" + Port.ToString() : "") + "/" + page;
                            var method = "";
                            // An HttpMethod other than HttpType.None overrides the subclass
                            // HttpType for this ROBOT call, so one controller can send POST, GET
                            // or PUT.
                            switch (HttpMethod.Equals(HttpType.None) ? this.HttpType : HttpMethod)
                            {
                                case HttpType.POST: method = "POST"; break;
                                case HttpType.GET: method = "GET"; break;
                                case HttpType.PUT: method = "PUT"; break;
                            }

                            // Headers come from AppConfig.RobotEnv for every ROBOT request,
                            // whatever the method.
                            WebHeaderCollection header = AppConfig.RobotEnv.GetHeader();

                            LogManager.Instance.Write("데이터 요청 - " + method + ": " + sdata, LogOption.File, Tag);
                            switch (HttpMethod.Equals(HttpType.None) ? this.HttpType : HttpMethod)
                            {
                                // All three ROBOT methods use a 6 s timeout.
                                case HttpType.POST: rdata = HttpClient.PostRobotRequest(uri, header, sdata, Encoding, 1000 * 6, out errMsg); break;
                                case HttpType.GET: rdata = HttpClient.GetRobotRequest(uri, header, sdata, Encoding, 1000 * 6, out errMsg); break;
                                case HttpType.PUT: rdata = HttpClient.PutRobotRequest(uri, header, sdata, Encoding, 1000 * 6, out errMsg); break;
                            }

                            // As in the HTTP path, an empty errMsg means success, and the response
                            // is converted before it is returned.
                            if (errMsg == "")
                            {
                                if (Converter != null)
                                {
                                    var convertResponseData = Converter.Convert(DataConvertType.Response, rdata);
                                    if (convertResponseData != rdata)
                                    {
                                        LogManager.Instance.Write("응답 데이터 수신 - 변경 전: " + rdata, LogOption.File, Tag);
                                        rdata = convertResponseData;
                                        LogManager.Instance.Write("응답 데이터 수신 - 변경 후: " + rdata, LogOption.File, Tag);
                                    }
                                }
                                LogManager.Instance.Write("데이터 수신 - " + method + ": " + rdata, LogOption.File, Tag);
                                return true;
                            }
                            // A non-empty errMsg is logged, and control falls through to the false
                            // return.
                            LogManager.Instance.Write("데이터 수신 오류!! - " + method + ": " + errMsg, LogOption.File, LogLevel.Error, Tag);
                        }
                        break;
                        #endregion
                }
            }
            catch (System.Exception e)
            {
                // An exception from a converter, the socket or an HttpClient call ends here, and
                // false is returned. The out values keep whatever was assigned to them before the
                // throw.
                LogManager.Instance.Write(e.Message, LogOption.File, LogLevel.Error, Tag);
            }

            return false;
        }

        /// <summary>
        /// For callers without a page. With HTTP this gives a URI ending in "/" unless a converter
        /// supplies ServerPage.
        /// </summary>
        public bool Request(string sdata, out string rdata, out string errMsg)
        {
            return Request(string.Empty, sdata, out rdata, out errMsg);
        }

        public string IP { get; private set; }

        public int Port { get; private set; }

        /// <summary>
        /// A per-call override read only by the ROBOT path; HttpType.None defers to the subclass
        /// HttpType.
        /// </summary>
        public HttpType HttpMethod { get; set; }
    }
}
