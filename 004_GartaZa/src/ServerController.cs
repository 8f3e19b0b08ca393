using Nice.Com;
using Nice.Com.Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace GartaZa
{
    /// <summary>
    /// 에이전트 서버 기반 클래스.
    /// TCP : NcSockServer 위에서 하위 클래스의 패킷으로 동작하며, 수신 패킷마다 해당 클라이언트의 스레드에서 OnReceive 호출.
    ///       OnReceive 의 반환값은 전송하지 않는다 (응답은 하위 클래스가 Send 로 직접 전송, "NULL" = 클라이언트 연결 해제됨).
    /// HTTP : Path 폴더의 파일을 GET 으로 제공하고, 그 밖의 요청에는 OnReceive 의 반환값으로 응답.
    /// </summary>
    public abstract class ServerController
    {
        #region 상수, 변수

        private const int BUF_SIZE = 4096;

        private readonly int _port;

        /// <summary>
        /// TCP 소켓 서버.
        /// </summary>
        private NcSockServer _sockServer;

        /// <summary>
        /// HTTP 서버.
        /// </summary>
        private HttpListener _httpListener;

        #endregion 상수, 변수

        #region 생성자
        protected ServerController(int port)
        {
            _port = port;
        }
        #endregion 생성자

        #region 하위 클래스 구현

        protected abstract string Tag { get; }
        protected abstract CommProtocol Protocol { get; }
        protected abstract Encoding Encoding { get; }
        protected abstract string Path { get; }
        protected abstract INcSockPacket TcpPacket { get; }
        protected abstract void OnAccept(string clientID);
        protected abstract void OnDispose(string clientID);
        protected abstract void OnError(string clientID, string errMsg);
        protected abstract void OnErrorListener(string errMsg);
        protected abstract string OnReceive(string clientID, string data);
        protected abstract void OnSend(string clientID, string data);

        #endregion 하위 클래스 구현

        #region 메서드

        /// <summary>
        /// 서버 시작.
        /// </summary>
        public bool Start(out string exMsg)
        {
            exMsg = "";
            try
            {
                if (Protocol == CommProtocol.HTTP)
                {
                    _httpListener = new HttpListener();
                    _httpListener.Prefixes.Add("http://+:" + _port + "/");
                    _httpListener.Start();
                    _httpListener.BeginGetContext(HttpCallback, _httpListener);
                    return true;
                }

                _sockServer = new NcSockServer(BUF_SIZE);
                // 패킷 인스턴스 하나를 모든 클라이언트가 공유
                _sockServer.Packet = TcpPacket;
                _sockServer.OnSocketEvt += Server_OnSocketEvt;
                NcSockError err;
                if (!_sockServer.Start(_port, out err))
                {
                    exMsg = err.Message;
                    _sockServer = null;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                exMsg = ex.Message;
                _httpListener = null;
                return false;
            }
        }

        /// <summary>
        /// 서버 중지.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (_sockServer != null)
                {
                    _sockServer.OnSocketEvt -= Server_OnSocketEvt;
                    _sockServer.Stop();
                    _sockServer = null;
                }

                if (_httpListener != null)
                {
                    _httpListener.Close();
                    _httpListener = null;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }

        /// <summary>
        /// 클라이언트에게 데이터 전송 (TCP).
        /// </summary>
        protected bool Send(string clientID, string data, out string errMsg)
        {
            errMsg = "";
            NcSockServer server = _sockServer;
            if (server == null)
            {
                errMsg = "서버가 실행중이 아닙니다.";
                return false;
            }

            NcSockError err;
            if (!server.Send(clientID, Util.StringToBytes(data, Encoding), out err))
            {
                errMsg = err.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 연결된 모든 클라이언트에게 데이터 전송 (TCP).
        /// </summary>
        public void SendAll(string data)
        {
            _sockServer?.SendAll(Util.StringToBytes(data, Encoding));
        }

        /// <summary>
        /// 클라이언트 연결 해제 (TCP).
        /// </summary>
        protected void RemoveClient(string clientID)
        {
            _sockServer?.RemoveClient(clientID);
        }

        /// <summary>
        /// 연결된 클라이언트 아이디 ("ip:port") 목록 (TCP).
        /// </summary>
        protected List<string> ClientIDs
        {
            get
            {
                List<string> ids = new List<string>();
                NcSockServer server = _sockServer;
                if (server != null)
                {
                    lock (server.ClientsSyncObj)
                    {
                        ids.AddRange(server.Clients.Keys);
                    }
                }
                return ids;
            }
        }

        /// <summary>
        /// 소켓 이벤트 처리. 처리기 예외가 I/O 스레드로 나가면 프로세스가 종료되므로 모두 잡는다.
        /// </summary>
        private void Server_OnSocketEvt(object sender, NcSockEventArgs args)
        {
            try
            {
                switch (args.EventType)
                {
                    case NcSockEventType.Accept:
                        OnAccept(args.ClientID);
                        break;
                    case NcSockEventType.Receive:
                        OnReceive(args.ClientID, Util.BytesToString(args.Data, Encoding));
                        break;
                    case NcSockEventType.Send:
                        OnSend(args.ClientID, Util.BytesToString(args.Data, Encoding));
                        break;
                    case NcSockEventType.Dispose:
                        OnDispose(args.ClientID);
                        break;
                    case NcSockEventType.Error:
                        OnError(args.ClientID, args.Error?.Message);
                        break;
                    case NcSockEventType.Listener:
                        OnErrorListener(args.Error?.Message);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
        }

        /// <summary>
        /// HTTP 요청 처리. 다음 요청 대기를 먼저 걸고 이 요청을 처리한다.
        /// </summary>
        private void HttpCallback(IAsyncResult ar)
        {
            HttpListener listener = (HttpListener)ar.AsyncState;
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(HttpCallback, listener);
            }
            catch
            {
                // 중지됨
                return;
            }

            string clientID = "";
            try
            {
                clientID = context.Request.RemoteEndPoint.ToString();
                HttpListenerResponse response = context.Response;

                if (context.Request.HttpMethod == "GET")
                {
                    string fileName = System.IO.Path.GetFileName(Uri.UnescapeDataString(context.Request.Url.AbsolutePath));
                    string filePath = Path + "\\" + fileName;
                    if (fileName != "" && File.Exists(filePath))
                    {
                        using (FileStream fs = File.OpenRead(filePath))
                        {
                            response.ContentLength64 = fs.Length;
                            fs.CopyTo(response.OutputStream);
                        }
                    }
                    else
                    {
                        response.StatusCode = 404;
                    }
                }
                else
                {
                    string data;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding))
                    {
                        data = reader.ReadToEnd();
                    }
                    string rspData = OnReceive(clientID, data);
                    if (rspData != null && rspData != "NULL")
                    {
                        byte[] buf = Util.StringToBytes(rspData, Encoding);
                        response.ContentLength64 = buf.Length;
                        response.OutputStream.Write(buf, 0, buf.Length);
                    }
                }
                response.Close();
            }
            catch (Exception ex)
            {
                try
                {
                    OnError(clientID, ex.Message);
                    context.Response.Abort();
                }
                catch { }
            }
        }

        #endregion 메서드
    }
}
