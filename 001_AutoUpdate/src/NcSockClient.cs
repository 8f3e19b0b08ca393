/*
 * Wraps a TCP socket with connect, disconnect, blocking send and receive, and one-shot
 * asynchronous send and receive that report back through the OnSocketEvt event. The public
 * operations return false with an NcSockError in the out parameter instead of throwing. Send and
 * receive timeouts map to Code_Timeover, and other socket errors become WinSock errors. When
 * Packet is set, outgoing data is wrapped by its Create method, and incoming bytes are read until
 * its Check reports Complete and are then passed through Parse; without it, raw bytes pass
 * through. Connect or the socket constructor must come first, since every send and receive checks
 * Connected.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using Nice.Com;

namespace AutoUpdate
{
    public class NcSockClient : IDisposable
    {
        private Socket _socket;
        /// <summary>
        /// Receive buffer of _bufSize bytes, shared by ReceicveAsync and ReceiveCallback and
        /// exposed as ReceiveBuffer; blocking receives allocate their own buffers instead.
        /// </summary>
        private readonly byte[] _buffer;
        /// <summary>
        /// Copy of the unframed data from the last SendAsync, reported as the event data when that
        /// send completes.
        /// </summary>
        private byte[] _sbuffer;
        private INcSockPacket _packet;
        private string _id = "";
        private readonly int _bufSize = 4096;
        /// <summary>
        /// Set only while Disconnect runs, so Connected reads false and pending callbacks return
        /// early instead of touching a socket that is being closed.
        /// </summary>
        private bool _disc = false;
        /// <summary>
        /// Socket error code that Receicve and Send check to report a timed-out operation as
        /// Code_Timeover rather than as a WinSock error.
        /// </summary>
        private readonly int WSAETIMEDOUT = 10060;

        public event NcSockEventHandler OnSocketEvt;

        /// <summary>
        /// Creates an unconnected client; Connect must succeed before any send or receive.
        /// </summary>
        public NcSockClient(int bufSize)
        {
            _bufSize = bufSize;
            _buffer = new byte[_bufSize];
        }

        /// <summary>
        /// Wraps a socket created elsewhere and uses it as is, so Connected depends on that
        /// socket's state.
        /// </summary>
        public NcSockClient(Socket sock, int bufSize)
        {
            _socket = sock;
            _bufSize = bufSize;
            _buffer = new byte[_bufSize];
        }

        /// <summary>
        /// Releases the socket if Dispose was never called.
        /// </summary>
        ~NcSockClient()
        {
            Dispose();
        }

        public void Dispose()
        {
            Disconnect();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Opens a new IPv4 TCP connection, closing any current one first, and waits at most
        /// timeout milliseconds. On a timeout or any exception, the half-opened socket is closed
        /// and false is returned with err set. IPAddress.Parse throws on a malformed ip, which
        /// lands in the general catch as Code_Etc.
        /// </summary>
        public bool Connect(string ip, int port, int timeout, out NcSockError err)
        {
            err = new NcSockError();

            if (_socket != null) Disconnect();

            try
            {
                IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(ip), port);
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IAsyncResult result = _socket.BeginConnect(endpoint, null, null);

                // EndConnect rethrows a connect failure as a SocketException, so reaching the
                // return means the handshake finished; the method returns Connected rather than a
                // fixed true.
                if (result.AsyncWaitHandle.WaitOne(timeout, true))
                {
                    _socket.EndConnect(result);
                    return Connected;
                }
                else
                {
                    err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Timeover, NcSockErrorDefine.Msg_Timeover);
                }
            }
            catch (SocketException e)
            {
                err = new NcSockError(NcSockErrorType.WinSock, e.ErrorCode, e.Message);
            }
            catch (Exception e)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, e.Message);
            }

            Disconnect();
            return false;
        }

        /// <summary>
        /// Shuts down and closes the socket, ignoring errors from either step, and always clears
        /// _socket so the client can Connect again; it does nothing when no socket exists.
        /// </summary>
        public void Disconnect()
        {
            if (_socket == null) return;

            _disc = true;
            try { _socket.Shutdown(SocketShutdown.Both); }
            catch { }

            try { _socket.Close(); }
            catch { }
            finally { _socket = null; }
            _disc = false;
        }

        /// <summary>
        /// Blocks for one message. With Packet set, it reads until Check reports Complete;
        /// otherwise it returns whatever the first read delivers, which may be only part of what
        /// the peer sent.
        /// </summary>
        public bool Receicve(int timeout, out byte[] rdata, out NcSockError err)
        {
            return Receicve(null, timeout, out rdata, out err);
        }

        /// <summary>
        /// pdata holds the bytes already read for the current message and is null on the first
        /// call. A timeout of 0 leaves ReceiveTimeout infinite, which is how ReceiveCallback uses
        /// it.
        /// </summary>
        private bool Receicve(byte[] pdata, int timeout, out byte[] rdata, out NcSockError err)
        {
            rdata = null;
            err = new NcSockError();

            if (!Connected)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_NotConnected, NcSockErrorDefine.Msg_NotConnected);
                return false;
            }

            try
            {                
                // ReceiveTimeout stays set on the socket, so it also governs later receives until
                // it is changed.
                _socket.ReceiveTimeout = timeout;

                byte[] buffer = new byte[_bufSize];
                int res = _socket.Receive(buffer, 0, buffer.Length, SocketFlags.None);
                // A read of 0 bytes means the peer closed the connection, which is reported as
                // Code_Dispose.
                if (res > 0)
                {
                    if (_packet != null)
                    {
                        // Check and Parse always see the earlier bytes and this read together, so
                        // a message split over several reads is judged as a whole.
                        pdata = Util.Combine(pdata, buffer.Take(res).ToArray());

                        NcSockPacketCheckResult ret = _packet.Check(pdata);
                        if (ret == NcSockPacketCheckResult.Complete)
                        {
                            rdata = _packet.Parse(pdata);
                            return true;
                        }
                        else if (ret == NcSockPacketCheckResult.Continue)
                        {
                            // Continue reads again with the gathered bytes, and each round starts
                            // a fresh receive with the same timeout. For example, if Check answers
                            // Continue for a first read of 3000 bytes, a second read follows and
                            // Check is asked again with those bytes and the new ones combined.
                            return Receicve(pdata, timeout, out rdata, out err);
                        }
                        // Any other Check result rejects the data as a packet error.
                        err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Packet, NcSockErrorDefine.Msg_Packet);
                    }
                    else
                    {
                        rdata = new byte[res];
                        Array.Copy(buffer, 0, rdata, 0, res);
                        return true;
                    }
                }
                else
                {
                    err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Dispose, NcSockErrorDefine.Msg_Dispose);
                }
            }
            catch (SocketException e)
            {
                // A receive timeout surfaces as a SocketException with this code and is reported
                // as Code_Timeover.
                if (e.ErrorCode == WSAETIMEDOUT)
                {
                    err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Timeover, NcSockErrorDefine.Msg_Timeover);
                }
                else
                {
                    err = new NcSockError(NcSockErrorType.WinSock, e.ErrorCode, e.Message);
                }
            }
            catch (Exception e)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, e.Message);
            }
            
            return false;
        }

        /// <summary>
        /// Starts one background read into the shared buffer and returns at once. The result
        /// arrives through OnSocketEvt from ReceiveCallback, which does not start another read, so
        /// this must be called again for each further message.
        /// </summary>
        public bool ReceicveAsync(out NcSockError err)
        {
            err = new NcSockError();

            if (!Connected)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_NotConnected, NcSockErrorDefine.Msg_NotConnected);
                return false;
            }

            try
            {
                AsyncCallback callback = ReceiveCallback;
                _socket.BeginReceive(_buffer, 0, _buffer.Length, SocketFlags.None, callback, this);
                return true;
            }
            catch (SocketException e)
            {
                err = new NcSockError(NcSockErrorType.WinSock, e.ErrorCode, e.Message);
            }
            catch (Exception e)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, e.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends synchronously, framing the data through Packet.Create when Packet is set;
        /// SendTimeout, like ReceiveTimeout, stays set on the socket.
        /// </summary>
        public bool Send(byte[] sdata, int timeout, out NcSockError err)
        {
            err = new NcSockError();

            if (!Connected)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_NotConnected, NcSockErrorDefine.Msg_NotConnected);
                return false;
            }

            try
            {                
                _socket.SendTimeout = timeout;

                if (_packet != null)
                {
                    byte[] srdata = _packet.Create(sdata);
                    _socket.Send(srdata, 0, srdata.Length, SocketFlags.None);
                }
                else
                {
                    _socket.Send(sdata, 0, sdata.Length, SocketFlags.None);
                }

                return true;
            }
            catch (SocketException e)
            {
                if (e.ErrorCode == WSAETIMEDOUT)
                {
                    err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Timeover, NcSockErrorDefine.Msg_Timeover);
                }
                else
                {
                    err = new NcSockError(NcSockErrorType.WinSock, e.ErrorCode, e.Message);
                }
            }
            catch (Exception e)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, e.Message);
            }

            return false;
        }

        /// <summary>
        /// Starts a background send and returns at once; completion or failure is reported through
        /// OnSocketEvt from SendCallback. A null sdata is sent as an empty payload.
        /// </summary>
        public bool SendAsync(byte[] sdata, out NcSockError err)
        {
            err = new NcSockError();
            
            if (!Connected)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_NotConnected, NcSockErrorDefine.Msg_NotConnected);
                return false;
            }

            try
            {
                if (sdata == null) sdata = new byte[] { };
                // The copy is taken before framing, so the Send event carries the caller's data
                // rather than the bytes that went on the wire.
                _sbuffer = new byte[sdata.Length];
                Array.Copy(sdata, 0, _sbuffer, 0, sdata.Length);

                AsyncCallback callback = SendCallback;
                if (_packet != null)
                {
                    byte[] srdata = _packet.Create(sdata);
                    _socket.BeginSend(srdata, 0, srdata.Length, SocketFlags.None, callback, this);
                }
                else
                {
                    _socket.BeginSend(sdata, 0, sdata.Length, SocketFlags.None, callback, this);
                }

                return true;
            }
            catch (SocketException e)
            {
                err = new NcSockError(NcSockErrorType.WinSock, e.ErrorCode, e.Message);
            }
            catch (Exception e)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, e.Message);
            }

            return false;
        }

        /// <summary>
        /// Completes a read begun by ReceicveAsync; the client comes back from AsyncState. At the
        /// end, res decides whether a Receive event is raised, so paths that raise their own event
        /// either leave it at 0 or return early.
        /// </summary>
        public static void ReceiveCallback(IAsyncResult ar)
        {
            NcSockClient client = (NcSockClient)ar.AsyncState;
            int res = 0;
            byte[] rdata = new byte[] { };

            try
            {
                // A client that is closed or being closed raises no event at all.
                if (!client.Connected) return;

                res = client.Socket.EndReceive(ar);

                if (res > 0)
                {
                    if (client.Packet != null)
                    {
                        // Only the bytes of this single read go to Check; the shared buffer is
                        // reused by the next ReceicveAsync.
                        byte[] tmp = client.ReceiveBuffer.Take(res).ToArray();
                        NcSockPacketCheckResult ret = client.Packet.Check(tmp);
                        if (ret == NcSockPacketCheckResult.Complete)
                        {
                            rdata = client.Packet.Parse(tmp);
                        }
                        else if (ret == NcSockPacketCheckResult.Continue)
                        {
                            // An incomplete packet is finished with a blocking receive on this
                            // callback thread with timeout 0. It therefore waits without limit and
                            // leaves ReceiveTimeout at 0 for later blocking reads.
                            if (!client.Receicve(tmp, 0, out rdata, out NcSockError error))
                            {
                                client.OnSocketEvt?.Invoke(client, new NcSockEventArgs(NcSockEventType.Error, client.ID, null, error));
                                return;
                            }
                            // res is reset to the parsed length, so an empty or null result raises
                            // no Receive event.
                            res = rdata == null ? 0 : rdata.Length;
                        }
                        else
                        {
                            NcSockError error = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Packet, NcSockErrorDefine.Msg_Packet);
                            client.OnSocketEvt?.Invoke(client, new NcSockEventArgs(NcSockEventType.Error, client.ID, null, error));
                            return;
                        }
                    }
                    else
                    {
                        rdata = new byte[res];
                        Array.Copy(client.ReceiveBuffer, 0, rdata, 0, res);
                    }
                }
                else
                {
                    // Peer closure raises a Dispose event; res stays 0, so no Receive event
                    // follows.
                    NcSockError error = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Dispose, NcSockErrorDefine.Msg_Dispose);
                    client.OnSocketEvt?.Invoke(client, new NcSockEventArgs(NcSockEventType.Dispose, client.ID, null, error));
                }
            }
            catch (SocketException e)
            {
                if (client != null)
                {
                    NcSockError error = new NcSockError(NcSockErrorType.WinSock, e.ErrorCode, e.Message);
                    client.OnSocketEvt?.Invoke(client, new NcSockEventArgs(NcSockEventType.Error, client.ID, null, error));
                }
            }
            catch (Exception e)
            {
                if (client != null)
                {
                    NcSockError error = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, e.Message);
                    client.OnSocketEvt?.Invoke(client, new NcSockEventArgs(NcSockEventType.Error, client.ID, null, error));
                }
            }

            // Raised last and outside the try, so an exception thrown by a Receive handler is not
            // turned into an Error event.
            if (client != null && res > 0)
            {
                client.OnSocketEvt?.Invoke(client, new NcSockEventArgs(NcSockEventType.Receive, client.ID, rdata, new NcSockError()));
            }
        }

        /// <summary>
        /// Finishes a SendAsync and raises a Send event carrying SendBuffer, the unframed copy;
        /// socket failures become Error events instead.
        /// </summary>
        public static void SendCallback(IAsyncResult ar)
        {
            NcSockClient client = (NcSockClient)ar.AsyncState;
            try
            {
                if (!client.Connected) return;

                client.Socket.EndSend(ar);
                client.OnSocketEvt?.Invoke(client, new NcSockEventArgs(NcSockEventType.Send, client.ID, client.SendBuffer, new NcSockError()));
            }
            catch (SocketException e)
            {
                if (client != null)
                {
                    NcSockError error = new NcSockError(NcSockErrorType.WinSock, e.ErrorCode, e.Message);
                    client.OnSocketEvt?.Invoke(client, new NcSockEventArgs(NcSockEventType.Error, client.ID, null, error));
                }
            }
            catch (Exception e)
            {
                if (client != null)
                {
                    NcSockError error = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, e.Message);
                    client.OnSocketEvt?.Invoke(client, new NcSockEventArgs(NcSockEventType.Error, client.ID, null, error));
                }
            }
        }
                
        // 접속 여부
        public bool Connected
        {
            // False when no socket exists, while Disconnect runs, or when reading Socket.Connected
            // throws. Socket.Connected reflects the last operation, so a peer that has gone away
            // may still read true until a send or receive fails.
            get
            {
                if (!_disc)
                {
                    try 
                    { 
                        return (_socket != null && _socket.Connected); 
                    }
                    catch 
                    {
                    }
                }
                return false;
            }
        }

        // 소켓
        public Socket Socket { get { return _socket; } }

        // 수신 버퍼
        public byte[] ReceiveBuffer { get { return _buffer; } }

        // 전송 버퍼
        public byte[] SendBuffer { get { return _sbuffer; } }

        // 패킷
        public INcSockPacket Packet
        {
            // Setting this changes both directions at once: Send and SendAsync frame through
            // Create, and both receive paths use Check and Parse.
            get { return _packet; }
            set { _packet = value; }
        }

        // 식별 정보
        public string ID
        {
            // Copied into every event raised for this client; it defaults to an empty string.
            get { return _id; }
            set { _id = value; }
        }
    }
}
