/*
 * Listens for TCP connections on every local IPv4 address and wraps each accepted socket in an
 * NcSockClient keyed by its remote endpoint text. The server subscribes to each client's events
 * and forwards them through its own OnSocketEvt. It starts each client's next read after every
 * Receive, and it drops clients on Error, Dispose or a failed send. A single accept is kept
 * outstanding by AcceptCallback re-arming itself. The client dictionary is shared between callback
 * threads and callers, guarded by _syncObj.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Linq;

namespace Nice.Com.Net
{
    public class NcSockServer : IDisposable
    {
        /// <summary>
        /// Read when a connection is accepted, so a change affects only clients accepted
        /// afterwards.
        /// </summary>
        private int _bufSize;
        private Socket _listener = null;
        private INcSockPacket _packet = null;
        /// <summary>
        /// True only while Stop runs, so IsRunning is false and a pending accept callback returns
        /// before using the listener.
        /// </summary>
        private bool _stop = false;
        /// <summary>
        /// Key is the remote endpoint text of each connection; adds, removals, lookups and key
        /// snapshots lock _syncObj.
        /// </summary>
        private readonly Dictionary<string, NcSockClient> _clients;
        private readonly object _syncObj;
        public event NcSockEventHandler OnSocketEvt;

        public NcSockServer(int bufSize)
        {
            this._bufSize = bufSize;
            this._clients = new Dictionary<string, NcSockClient>();
            this._syncObj = new object();
        }
        ~NcSockServer()
        {
            this.Dispose();
        }
        public void Dispose()
        {
            this.Stop();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// On any failure, the partly built listener is torn down by Stop and false is returned
        /// with the error.
        /// </summary>
        public bool Start(int port, out NcSockError err)
        {
            err = new NcSockError();
            if(this._listener != null)
            {
                this.Stop();
            }
            try
            {
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, port);
                this._listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                this._listener.Bind(ep);
                // Up to 100 pending connections may queue before they are accepted.
                this._listener.Listen(100);
                AsyncCallback cb = new AsyncCallback(AcceptCallback);
                this._listener.BeginAccept(cb, this);
                return true;
            }
            catch(SocketException wscEx)
            {
                err = new NcSockError(NcSockErrorType.WinSock, wscEx.ErrorCode, wscEx.Message);
            }
            catch (Exception ex)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
            }
            this.Stop();
            return false;
        }
        public void Stop()
        {
            // Nothing to undo when there is no listener and no client.
            if (this._listener == null && this._clients.Count == 0)
            {
                return;
            }
            this._stop = true;
            // Keys are snapshotted under the lock, so RemoveClient never changes the dictionary
            // while it is being enumerated.
            var keys = new List<string>();
            lock(this._syncObj)
            {
                foreach (var key in this._clients.Keys)
                {
                    keys.Add(key);
                }
            }
            foreach (var key in keys)
            {
                this.RemoveClient(key);
            }
            try
            {
                this._listener.Close();
            }
            catch { }
            finally
            {
                lock(this._syncObj)
                {
                    this._clients.Clear();
                }
                this._listener = null;
            }
            this._stop = false;
        }
        /// <summary>
        /// Sends asynchronously to one client; completion arrives as a Send event forwarded from
        /// that client.
        /// </summary>
        public bool Send(string id, byte[] sdata, out NcSockError err)
        {
            err = new NcSockError();
            NcSockClient client;
            bool found;
            lock(this._syncObj)
            {
                found = this._clients.TryGetValue(id, out client);
            }
            if(!found)
            {
                // An unknown id gives Code_Etc with no message, and nothing is removed.
                err.ErrorType = NcSockErrorType.NcSock;
                err.Code      = NcSockErrorDefine.Code_Etc;
                return false;
            }
            bool rs = false;
            try
            {
                rs = client.SendAsync(sdata, out err);
            }
            catch(Exception ex)
            {
                err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
            }
            if(!rs)
            {
                // A client whose send could not start is disconnected and dropped.
                this.RemoveClient(id);
            }
            return rs;
        }
        public void SendAll(byte[] sdata)
        {
            var keys = new List<string>();
            lock (this._syncObj)
            {
                foreach (var key in this._clients.Keys)
                {
                    keys.Add(key);
                }
            }
            foreach (var key in keys)
            {
                // Each failure drops that client, and the error is discarded.
                this.Send(key, sdata, out NcSockError err);
            }
        }
        /// <summary>
        /// Handles one accepted connection and then always re-arms the accept, so one failed
        /// connection does not end listening.
        /// </summary>
        public static void AcceptCallback(IAsyncResult ar)
        {
            NcSockServer server = (NcSockServer)ar.AsyncState;
            NcSockClient client = null;
            try
            {
                if(!server.IsRunning)
                {
                    return;
                }
                var sock = server.Listener.EndAccept(ar);
                client = new NcSockClient(sock, server.BufferSize);
                // Endpoint text has the form address:port, which makes each live connection's key
                // unique.
                client.ID = sock.RemoteEndPoint.ToString().Trim();
                if(server.Packet != null)
                {
                    // All clients share this one packet instance.
                    client.Packet = server.Packet;
                }
                if(client.ID == "")
                {
                    client.Disconnect();
                    return;
                }
                // A new connection from an endpoint already listed replaces the old client, which
                // is disconnected first.
                if(server.Clients.ContainsKey(client.ID))
                {
                    server.RemoveClient(client.ID);
                }
                server.AddClient(client.ID, client);
                // Accept is raised before the first read starts, so handlers see Accept before any
                // Receive from this client.
                NcSockClient.RaiseEvent(server.OnSocketEvt, server, new NcSockEventArgs(NcSockEventType.Accept, client.ID, null, new NcSockError()));
                if (!client.ReceicveAsync(out NcSockError err))
                {
                    server.RemoveClient(client.ID);
                    NcSockClient.RaiseEvent(server.OnSocketEvt, server, new NcSockEventArgs(NcSockEventType.Error, client.ID, null, err));
                }
            }
            catch (SocketException wscEx)
            {
                if (server != null)
                {
                    var err = new NcSockError(NcSockErrorType.WinSock, wscEx.ErrorCode, wscEx.Message);
                    NcSockClient.RaiseEvent(server.OnSocketEvt, server, new NcSockEventArgs(NcSockEventType.Error, client != null ? client.ID : "", null, err));
                }
            }
            catch (Exception ex)
            {
                if (server != null)
                {
                    var err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
                    NcSockClient.RaiseEvent(server.OnSocketEvt, server, new NcSockEventArgs(NcSockEventType.Error, client != null ? client.ID : "", null, err));
                }
            }

            try
            {
                AsyncCallback cb = new AsyncCallback(AcceptCallback);
                server.Listener.BeginAccept(cb, server);
            }
            catch (Exception ex)
            {
                if (server != null)
                {
                    // If the next accept can't be started, the server stops entirely and reports a
                    // Listener event with an empty client id.
                    server.Stop();
                    var err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Listener, ex.Message);
                    NcSockClient.RaiseEvent(server.OnSocketEvt, server, new NcSockEventArgs(NcSockEventType.Listener, "", null, err));
                }
            }
        }
        private void Client_OnSocketEvt(object sender, NcSockEventArgs args)
        {
            if (args == null)
                return;
            if (args.EventType == NcSockEventType.Error || args.EventType == NcSockEventType.Dispose)
            {
                // Removed before forwarding, so handlers no longer find the failed client in
                // Clients.
                this.RemoveClient(args.ClientID);
            }
            NcSockClient.RaiseEvent(this.OnSocketEvt, this, args);
            if (args.EventType == NcSockEventType.Receive)
            {
                NcSockClient client = null;
                try
                {
                    client = (NcSockClient)sender;
                    if(!client.Connected)
                    {
                        return;
                    }
                    // The next read starts only after the handlers for this Receive have returned;
                    // this keeps each client reading one packet at a time.
                    if (!client.ReceicveAsync(out NcSockError err))
                    {
                        this.RemoveClient(client.ID);
                        NcSockClient.RaiseEvent(this.OnSocketEvt, this, new NcSockEventArgs(NcSockEventType.Error, client.ID, null, err));
                    }
                }
                catch (Exception ex)
                {
                    var err = new NcSockError(NcSockErrorType.NcSock, NcSockErrorDefine.Code_Etc, ex.Message);
                    NcSockClient.RaiseEvent(this.OnSocketEvt, this, new NcSockEventArgs(NcSockEventType.Error, client != null ? client.ID : "", null, err));
                }
            }
        }
        /// <summary>
        /// When the id already exists, the new client is ignored and not subscribed.
        /// </summary>
        public void AddClient(string id, NcSockClient client)
        {
            lock(this._syncObj)
            {
                if (this._clients.ContainsKey(id))
                {
                    return;
                }
                client.OnSocketEvt += Client_OnSocketEvt;
                this._clients.Add(id, client);
            }
        }
        public void RemoveClient(string id)
        {
            lock(this._syncObj)
            {
                if (!this._clients.ContainsKey(id))
                {
                    return;
                }
                if(this._clients[id] != null)
                {
                    // Unsubscribed before Disconnect, so a read completed by the close raises
                    // nothing through this server.
                    this._clients[id].OnSocketEvt -= Client_OnSocketEvt;
                    this._clients[id].Disconnect();
                }
                this._clients.Remove(id);
            }
        }

        public bool IsRunning
        {
            get
            {
                if (this._stop)
                {
                    return false;
                }
                try
                {
                    return ( this._listener != null && this._listener.IsBound );
                }
                catch
                {

                }
                return false;
            }
        }
        public Socket Listener { get { return this._listener; } }
        public string LocalEndPoint
        {
            get
            {
                try
                {
                    return this._listener != null ? this._listener.LocalEndPoint.ToString() : "";
                }
                catch
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// The live dictionary itself; ClientsSyncObj is the lock the server takes around it.
        /// </summary>
        public Dictionary<string, NcSockClient> Clients { get { return this._clients; } }
        public object ClientsSyncObj { get { return this._syncObj; } }
        public int BufferSize { get { return this._bufSize; } set { this._bufSize = value; } }
        public INcSockPacket Packet { get { return this._packet; } set { this._packet = value; } }
    }
}
