/*
 * String codes "0", "1" and "2" name three reset choices, so they are compared as text rather than
 * as numbers.
 */
namespace GartaZa
{
    public static class APPEnvSetVal
    {
        public const string RESET_TO_INIT_QTY = "0";
        public const string RESET_TO_ZERO = "1";
        public const string UNRESET = "2";
    }
}
