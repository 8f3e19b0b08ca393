using System;
using System.IO;
using System.Net.Sockets;


namespace AutoUpdate
{
    public enum NcSockErrorType
    {
        None,
        WinSock,
        NcSock      
    }
    public delegate void NcSockEventHandler(object sender, NcSockEventArgs args);
    public enum NcSockEventType
    {
        Error,
        Accept,
        Receive,
        Send,
        Dispose,
        Listener
    }
    public enum NcSockPacketCheckResult
    {
        Error,
        Continue,
        Complete
    }
    [Flags]
    public enum LogOption
    {
        None = 0,
        File = 1,
        ListBox = 2,
        MessageBox = 4,
        Default = File | ListBox,
        All = int.MaxValue,
    }
    public interface INcSockPacket
    {
        byte[] Create(byte[] data);
        NcSockPacketCheckResult Check(byte[] pdata);
        byte[] Parse(byte[] pdata);

    }
}
