/*
 * Carries byte messages over one IPv4 TCP socket, either raw or framed by an INcSockPacket. On the
 * framed path, Create wraps outgoing data, Check tells whether the bytes received so far hold a
 * complete packet, and Parse extracts its payload. The blocking calls return a bool and an
 * NcSockError. The async calls report through OnSocketEvt from static callbacks that get the
 * client back from the async state. Bytes read past the first complete packet wait in _rest and
 * are used before the socket is read again.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Threading;

namespace Nice.Com.Net
{
    public class NcSockClient : IDisposable
    {
        private Socket _socket    = null;
        /// <summary>
        /// Holds asynchronous reads and is allocated once at the configured size; the blocking
        /// receive allocates a separate buffer on each call.
        /// </summary>
        private readonly byte[] _buffer;
        /// <summary>
        /// Copy of the payload last given to SendAsync, taken before Create wraps it; SendCallback
        /// reports it as the Send event data.
        /// </summary>
        private byte[] _sbuffer   = null;
        private INcSockPacket _packet = null;
        /// <summary>
        /// True only while Disconnect runs, so Connected reports false during teardown and
        /// callbacks that check it return without raising events.
        /// </summary>
        private bool _disc        = false;
        private string _id        = "";
        /// <summary>
        /// The 4096 here is always replaced by the constructors.
        /// </summary>
        private readonly int _bufSize = 4096;
        /// <summary>
        /// Bytes read after the first complete packet; they start the next receive.
        /// </summary>
        private byte[] _rest      = null;
        public event NcSockEventHandler OnSocketEvt;
        /// <summary>
        /// WinSock code for a timed-out operation; a SocketException carrying it is reported as
        /// Code_Timeover instead of as a raw WinSock error.
        /// </summary>
        private readonly int WSAETIMEDOUT = 10060;

        public NcSockClient() : this(4096)
        {
        }
        public NcSockClient(int bufSize)
        {
            this._bufSize = bufSize;
            this._buffer = new byte[this._bufSize];
        }
        /// <summary>
        /// Wraps a socket that is already connected, such as one returned by an accept, so no
        /// Connect call is needed.
        /// </summary>
        public NcSockClient(Socket sock, int bufSize)
        {
            this._socket = sock;
            this._bufSize = bufSize;
            this._buffer = new byte[this._bufSize];
        }
        /// <summary>
        /// Finalizer closes the socket when Dispose was never called.
        /// </summary>
        ~NcSockClient()
        {
            this.Dispose();
        }
        public void Dispose()
        {
            this.Disconnect();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Timeout is in milliseconds; any socket already held is closed first, so each successful
        /// call leaves exactly one new connection.
        /// </summary>
        public bool Connect(string ip, int port, int timeout, out NcSockError err)
        {
            err = new NcSockError();
            if(this._socket != null)
            {
                this.Disconnect();
            }
            try
            {
                // IPAddress.Parse throws FormatException on text that is not an address; the
                // general catch turns that into Code_Etc.
                IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ip), port);
                this._socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                var asyncResult = this._socket.BeginConnect(ep, null, null);
                // Waiting on the BeginConnect handle bounds the connect time; EndConnect then
                // rethrows a refused or failed connect as a SocketException.
                if (asyncResult.AsyncWaitHandle.WaitOne(timeout, true))
                {
                    this._socket.EndConnect(asyncResult);
                    return this.Connected;
                }
                else
                {
                    // The connect is still pending here; the Disconnect call below closes the
                    // socket, which abandons it.
                    err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Timeover, NcSockErrorDefine.Msg_Timeover);
                }
            }
            catch(SocketException wscEx)
            {
                err = new NcSockError(NcSockErrorType.WinSock, wscEx.ErrorCode, wscEx.Message);
            }
            catch(Exception ex)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
            }
            // Every failure path ends here, so a failed Connect leaves _socket null and Connected
            // false.
            this.Disconnect();
            return false;
        }
        /// <summary>
        /// Does nothing when no socket is held, so repeated calls are harmless.
        /// </summary>
        public void Disconnect()
        {
            if (this._socket == null)
                return;
            this._disc = true;
            try
            {
                // Shutdown throws on a socket that never finished connecting; the error is ignored
                // so that Close still runs.
                this._socket.Shutdown(SocketShutdown.Both);
            }
            catch { }
            try {
                this._socket.Close();
            }
            catch { }
            finally
            {
                // Cleared even when Close throws, so the next Connect or Connected check sees no
                // socket.
                this._socket = null;
            }
            this._disc = false;
        }
        /// <summary>
        /// Blocking read of one packet. Leftover bytes from the previous packet are used first: if
        /// they already form a complete packet, it is returned without touching the socket;
        /// otherwise they become the prefix for the reads that follow.
        /// </summary>
        public bool Receicve(int timeout, out byte[] rdata, out NcSockError err)
        {
            byte[] rest = this._rest;
            // Cleared before use, because ParseFirst decides what is left over after this packet.
            this._rest = null;
            if (rest != null && this._packet.Check(rest) == NcSockPacketCheckResult.Complete)
            {
                rdata = this.ParseFirst(rest);
                err = new NcSockError();
                return true;
            }
            return this.Receicve(rest, timeout, out rdata, out err);
        }
        /// <summary>
        /// Returns the payload of the first packet in pdata and keeps the bytes after it in _rest.
        /// The first packet is the shortest prefix Check reports Complete (shorter ones are Continue).
        /// </summary>
        private byte[] ParseFirst(byte[] pdata)
        {
            // Example: with 10 bytes whose first packet is 6 bytes long, mid=5 gives Continue
            // (lo=6), then mid=8, 7 and 6 give Complete (hi=8, 7, 6). The search stops at 6 and
            // keeps bytes 6..9 as _rest. Callers pass only data whose full length checks Complete,
            // so hi may start at Length.
            int lo = 1, hi = pdata.Length;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                // Each probe copies the prefix, so a split costs about log2(n) Check calls on
                // copies of up to n bytes.
                if (this._packet.Check(pdata.Take(mid).ToArray()) == NcSockPacketCheckResult.Complete) hi = mid;
                else lo = mid + 1;
            }
            // Null rather than empty when the packet fills pdata exactly, which is the case
            // callers test for.
            this._rest = (hi < pdata.Length) ? pdata.Skip(hi).ToArray() : null;
            return this._packet.Parse(pdata.Take(hi).ToArray());
        }
        /// <summary>
        /// Appends reads to pdata until Check reports Complete. A timeout of 0 sets ReceiveTimeout
        /// to no limit, so the call from ReceiveCallback blocks until the packet completes or the
        /// read fails.
        /// </summary>
        private bool Receicve(byte[] pdata, int timeout, out byte[] rdata, out NcSockError err)
        {
            rdata = null;
            err = new NcSockError();
            if (!this.Connected)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_NotConnected, NcSockErrorDefine.Msg_NotConnected);
                return false;
            }
            try
            {
                this._socket.ReceiveTimeout = timeout;
                byte[] buffer = new byte[this._bufSize];
                while (true)
                {
                    // Receive returns 0 once the peer has closed its side, which is handled as
                    // Dispose below.
                    int rLen = this._socket.Receive(buffer, 0, buffer.Length, SocketFlags.None);
                    if (rLen > 0)
                    {
                        if (this._packet != null)
                        {
                            // pdata may start as null or hold earlier bytes; each read appends
                            // only the rLen new bytes.
                            pdata = Util.Combine(pdata, buffer.Take(rLen).ToArray());
                            NcSockPacketCheckResult rs = this._packet.Check(pdata);
                            if (rs == NcSockPacketCheckResult.Complete)
                            {
                                rdata = this.ParseFirst(pdata);
                                return true;
                            }
                            else if (rs == NcSockPacketCheckResult.Continue)
                            {
                                // The packet is incomplete, so the loop issues another Receive,
                                // which blocks up to the timeout.
                                if (!this.Connected)
                                {
                                    err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_NotConnected, NcSockErrorDefine.Msg_NotConnected);
                                    return false;
                                }
                                continue;
                            }
                            else
                            {
                                // An Invalid result falls through to the break, so the method
                                // returns false and the bytes gathered so far are dropped.
                                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Packet, NcSockErrorDefine.Msg_Packet);
                            }
                        }
                        else
                        {
                            // Without a packet format, each result is whatever a single Receive
                            // returned, up to the buffer size, so message boundaries are not
                            // preserved.
                            rdata = new byte[rLen];
                            Array.Copy(buffer, 0, rdata, 0, rLen);
                            return true;
                        }
                    }
                    else
                    {
                        err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Dispose, NcSockErrorDefine.Msg_Dispose);
                    }
                    break;
                }
            }
            catch (SocketException wscEx)
            {
                // A read timeout is reported as Code_Timeover; any other socket error keeps its
                // WinSock code and message.
                if (wscEx.ErrorCode == this.WSAETIMEDOUT)
                {
                    err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Timeover, NcSockErrorDefine.Msg_Timeover);
                }
                else
                {
                    err = new NcSockError(NcSockErrorType.WinSock, wscEx.ErrorCode, wscEx.Message);
                }
            }
            catch(Exception ex)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Starts at most one read; its result comes later as a Receive, Error or Dispose event.
        /// The caller must call again for every further packet.
        /// </summary>
        public bool ReceicveAsync(out NcSockError err)
        {
            err = new NcSockError();
            if (!this.Connected)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_NotConnected, NcSockErrorDefine.Msg_NotConnected);
                return false;
            }
            try
            {
                // A complete packet already in _rest is raised as Receive without reading.
                byte[] rest = this._rest;
                if (rest != null && this._packet.Check(rest) == NcSockPacketCheckResult.Complete)
                {
                    this._rest = null;
                    // A packet already waiting is raised from the thread pool rather than inline.
                    // A Receive handler that calls ReceicveAsync again would otherwise recurse on
                    // the same stack. ParseFirst runs in the work item and sets _rest there.
                    ThreadPool.QueueUserWorkItem(x => RaiseEvent(this.OnSocketEvt, this, new NcSockEventArgs(NcSockEventType.Receive, this.ID, this.ParseFirst(rest), new NcSockError())));
                    return true;
                }
                AsyncCallback cb = new AsyncCallback(ReceiveCallback);
                // The client itself is the async state, which is how the static ReceiveCallback
                // finds it.
                this._socket.BeginReceive(this._buffer, 0, this._buffer.Length, SocketFlags.None, cb, this);
                return true;
            }
            catch (SocketException wscEx)
            {
                err = new NcSockError(NcSockErrorType.WinSock, wscEx.ErrorCode, wscEx.Message);
            }
            catch (Exception ex)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Timeout is in milliseconds and becomes SendTimeout; true means Socket.Send returned
        /// without an exception.
        /// </summary>
        public bool Send(byte[] sdata, int timeout, out NcSockError err)
        {
            err = new NcSockError();
            if (!this.Connected)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_NotConnected, NcSockErrorDefine.Msg_NotConnected);
                return false;
            }
            try
            {
                this._socket.SendTimeout = timeout;
                if(this._packet != null)
                {
                    // Only the framed bytes from Create go on the wire, never sdata alone.
                    byte[] h = this._packet.Create(sdata);
                    this._socket.Send(h, 0, h.Length, SocketFlags.None);
                }
                else
                {
                    this._socket.Send(sdata, 0, sdata.Length, SocketFlags.None);
                }
                return true;
            }
            catch (SocketException wscEx)
            {
                if (wscEx.ErrorCode == this.WSAETIMEDOUT)
                {
                    err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Timeover, NcSockErrorDefine.Msg_Timeover);
                }
                else
                {
                    err = new NcSockError(NcSockErrorType.WinSock, wscEx.ErrorCode, wscEx.Message);
                }
            }
            catch (Exception ex)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
            }
            return false;
        }
        /// <summary>
        /// True means the send was started; completion is reported as a Send event and failure as
        /// an Error event.
        /// </summary>
        public bool SendAsync(byte[] sdata, out NcSockError err)
        {
            err = new NcSockError();
            if (!this.Connected)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_NotConnected, NcSockErrorDefine.Msg_NotConnected);
                return false;
            }
            try
            {
                if (sdata is null)
                {
                    // A null payload is sent as an empty one, or framed as an empty one.
                    sdata = Array.Empty<byte>();
                }
                // Copied so that the Send event reports the payload as it was at this call, even
                // if the caller later changes its array.
                this._sbuffer = new byte[sdata.Length];
                Array.Copy(sdata, 0, this._sbuffer, 0, sdata.Length);
                AsyncCallback cb = new AsyncCallback(SendCallback);
                if (this._packet != null)
                {
                    byte[] h = this._packet.Create(sdata);
                    this._socket.BeginSend(h, 0, h.Length, SocketFlags.None, cb, this);
                }
                else
                {
                    this._socket.BeginSend(sdata, 0, sdata.Length, SocketFlags.None, cb, this);
                }
                return true;
            }
            catch (SocketException wscEx)
            {
                err = new NcSockError(NcSockErrorType.WinSock, wscEx.ErrorCode, wscEx.Message);
            }
            catch (Exception ex)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Completes a read started by ReceicveAsync and turns its outcome into exactly one event:
        /// Receive with the payload, Dispose when the peer closed, or Error. When the client has
        /// been disconnected, it returns without any event.
        /// </summary>
        public static void ReceiveCallback(IAsyncResult ar)
        {
            NcSockClient client = (NcSockClient)ar.AsyncState;
            int rLen = 0;
            var data = Array.Empty<byte>();
            try
            {
                if (!client.Connected)
                {
                    return;
                }
                // EndReceive rethrows any read failure, which the catches below report as Error
                // events.
                rLen = client.Socket.EndReceive(ar);
                if(rLen > 0)
                {
                    if (client.Packet != null)
                    {
                        // Copies only the bytes of this read, since the rest of the buffer holds
                        // older data, after the bytes left over from the previous packet.
                        byte[] buffer = Util.Combine(client._rest, client.ReceiveBuffer.Take(rLen).ToArray());
                        client._rest = null;
                        NcSockPacketCheckResult rs = client.Packet.Check(buffer);
                        if (rs == NcSockPacketCheckResult.Complete)
                        {
                            data = client.ParseFirst(buffer);
                        }
                        else if (rs == NcSockPacketCheckResult.Continue)
                        {
                            NcSockError err;
                            // The rest of the packet is read with the blocking overload on this
                            // callback thread; timeout 0 means it waits with no limit.
                            if (!client.Receicve(buffer, 0, out data, out err))
                            {
                                var args = new NcSockEventArgs(NcSockEventType.Error, client.ID, null, err);
                                RaiseEvent(client.OnSocketEvt, client, args);
                                return;
                            }
                            // rLen now carries the payload length, so the check after the try
                            // raises Receive only when a non-empty payload came back.
                            rLen = data is null ? 0 : data.Length;
                        }
                        else
                        {
                            var err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Packet, NcSockErrorDefine.Msg_Packet);
                            var args = new NcSockEventArgs(NcSockEventType.Error, client.ID, null, err);
                            RaiseEvent(client.OnSocketEvt, client, args);
                            return;
                        }
                    }
                    else
                    {
                        data = new byte[rLen];
                        Array.Copy(client.ReceiveBuffer, 0, data, 0, rLen);
                    }
                }
                else
                {
                    // Zero bytes means the peer closed the connection; this is reported as
                    // Dispose, and no Receive follows because rLen is 0.
                    var err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Dispose, NcSockErrorDefine.Msg_Dispose);
                    var args = new NcSockEventArgs(NcSockEventType.Dispose, client.ID, null, err);
                    RaiseEvent(client.OnSocketEvt, client, args);
                }
            }
            catch (SocketException wscEx)
            {
                if (client != null)
                {
                    var err = new NcSockError(NcSockErrorType.WinSock, wscEx.ErrorCode, wscEx.Message);
                    var args = new NcSockEventArgs(NcSockEventType.Error, client.ID, null, err);
                    RaiseEvent(client.OnSocketEvt, client, args);
                }
            }
            catch (Exception ex)
            {
                if (client != null)
                {
                    var err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
                    var args = new NcSockEventArgs(NcSockEventType.Error, client.ID, null, err);
                    RaiseEvent(client.OnSocketEvt, client, args);
                }
            }
            // Paths that already raised an error have returned, so Receive goes out only for data
            // actually read.
            if( (client != null) && (rLen > 0) )
            {
                RaiseEvent(client.OnSocketEvt, client, new NcSockEventArgs(NcSockEventType.Receive, client.ID, data, new NcSockError()));
            }
        }
        /// <summary>
        /// Finishes a send started by SendAsync and raises Send with the unwrapped payload, or
        /// Error when EndSend throws; nothing is raised once the client is disconnected.
        /// </summary>
        public static void SendCallback(IAsyncResult ar)
        {
            NcSockClient client = (NcSockClient)ar.AsyncState;
            try
            {
                if (!client.Connected)
                {
                    return;
                }
                client.Socket.EndSend(ar);
                RaiseEvent(client.OnSocketEvt, client, new NcSockEventArgs(NcSockEventType.Send, client.ID, client.SendBuffer, new NcSockError()));
            }
            catch (SocketException wscEx)
            {
                if (client != null)
                {
                    var err = new NcSockError(NcSockErrorType.WinSock, wscEx.ErrorCode, wscEx.Message);
                    var args = new NcSockEventArgs(NcSockEventType.Error, client.ID, null, err);
                    RaiseEvent(client.OnSocketEvt, client, args);
                }
            }
            catch (Exception ex)
            {
                if (client != null)
                {
                    var err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
                    var args = new NcSockEventArgs(NcSockEventType.Error, client.ID, null, err);
                    RaiseEvent(client.OnSocketEvt, client, args);
                }
            }
        }
        /// <summary>
        /// Swallows a handler's exception, which would end the process if it left an I/O thread.
        /// </summary>
        internal static void RaiseEvent(NcSockEventHandler handler, object sender, NcSockEventArgs args)
        {
            try { handler?.Invoke(sender, args); }
            catch { }
        }
        public Socket Socket { get { return this._socket; } }
        /// <summary>
        /// Socket.Connected reflects only the last operation, so a peer that dropped shows up as
        /// disconnected only after a read or write fails.
        /// </summary>
        public bool Connected
        {
            get
            {
                if (this._disc)
                {
                    return false;
                }
                try { 
                    return( this._socket != null && this._socket.Connected ); 
                }
                catch
                {

                }
                return false;
            }
        }
        /// <summary>
        /// The async read buffer; only the first rLen bytes of the current read are meaningful.
        /// </summary>
        public byte[] ReceiveBuffer { get { return this._buffer; } }
        public byte[] SendBuffer { get { return this._sbuffer; } }
        /// <summary>
        /// Null means raw reads and writes; when set, it frames every send and receive that starts
        /// afterwards.
        /// </summary>
        public INcSockPacket Packet { get { return this._packet; } set { this._packet = value; } }
        /// <summary>
        /// Copied into every event this client raises; the server sets it to the remote endpoint
        /// text.
        /// </summary>
        public string ID { get { return this._id; } set { this._id = value; } }
    }
}
