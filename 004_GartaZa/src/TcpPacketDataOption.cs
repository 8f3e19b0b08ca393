/*
 * Option codes with the explicit values 0x30 and 0x31, so default(TcpPacketDataOption), which is
 * 0, matches neither member.
 */
namespace GartaZa
{
    public enum TcpPacketDataOption
    {
        None = 0x30,
        Compression = 0x31,
    }
}
