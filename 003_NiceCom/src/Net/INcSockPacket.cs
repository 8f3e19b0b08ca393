/*
 * Contract for wrapping payload bytes into packets, checking received bytes and unwrapping them.
 */
namespace Nice.Com.Net;

public interface INcSockPacket
{
    byte[] Create(byte[] data);
    NcSockPacketCheckResult Check(byte[] pdata);
    byte[] Parse(byte[] pdata);
}
