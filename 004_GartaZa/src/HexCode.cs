/*
 * ASCII control characters held as char constants under their standard short names, so they can be
 * appended to strings or compared against characters.
 */
namespace GartaZa
{
    public static class HexCode
    {
        public const char NUL = (char)0x00;
        public const char SOH = (char)0x01;
        public const char FS = (char)0x1c;
        public const char CR = (char)0x0d;
        public const char ESC = (char)0x1b;
        public const char FF = (char)0x0c;
        public const char DC1 = (char)0x11;
        public const char DC2 = (char)0x12;
        public const char DC4 = (char)0x14;
        /// <summary>
        /// LF here is a char, while LogCode.LF is the one-character string "\n", so the two differ
        /// in type.
        /// </summary>
        public const char LF = (char)0x0a;
        public const char GS = (char)0x1d;
        public const char SO = (char)0x0e;
        public const char SI = (char)0x0f;
        public const char STX = (char)0x02;
        public const char ETX = (char)0x03;
        public const char ENQ = (char)0x05;
        public const char ACK = (char)0x06;
        public const char NAK = (char)0x15;
        public const char DLE = (char)0x10;
    }
}
