/*
 * A single data-type code, Json, set to 0x4A; the enum's default value 0 is not Json.
 */
namespace GartaZa
{
    public enum TcpPacketDataType
    {
        Json = 0x4A,
    }
}
