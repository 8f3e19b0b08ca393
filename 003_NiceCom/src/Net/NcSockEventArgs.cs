/*
 * Event data for socket events: the event type, a client identifier, a byte array and an
 * NcSockError. Each value is set in the constructor and can be replaced later through its
 * property.
 */
using System;

namespace Nice.Com.Net
{
    public class NcSockEventArgs : EventArgs
    {
        private NcSockEventType _type;
        private string _cId;
        private byte[] _data;
        private NcSockError _err;

        public NcSockEventArgs(NcSockEventType type, string cId, byte[] data, NcSockError err)
        {
            _type = type;
            _cId = cId;
            _data = data;
            _err = err;
        }

        public NcSockEventType EventType { get => _type; set => _type = value; }
        public string ClientID { get => _cId; set => _cId = value; }
        public byte[] Data { get => _data; set => _data = value; }
        public NcSockError Error { get => _err; set => _err = value; }
    }
}
