/*
 * The line feed held as a one-character string rather than as a char.
 */
namespace GartaZa
{
    public static class LogCode
    {
        public const string LF = "\n";
    }
}
