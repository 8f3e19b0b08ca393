/*
 * Defines socket error kinds, packet-check outcomes, and the event delegate and event types for
 * socket notifications.
 */
namespace Nice.Com.Net;

public enum NcSockErrorType {
    None = 0,
    WinSock,
    NcSock
}

public enum NcSockPacketCheckResult {
    Error = 0,
    Continue = 1,
    Complete = 2
}

public delegate void NcSockEventHandler(object sender, NcSockEventArgs args);

public enum NcSockEventType {
    Error = 0,
    Accept = 1,
    Receive = 2,
    /// <summary>
    /// Alias of Receive, so both names equal 2.
    /// </summary>
    Received = Receive,
    Send = 3,
    Dispose = 4,
    Listener = 5
}
