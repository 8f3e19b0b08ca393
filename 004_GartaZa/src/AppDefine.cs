/*
 * Holds host and port strings for three server groups, NICE, KIS and NPG. Each group has a TEST_
 * pair and a live pair, and the ports are kept as strings, so callers must parse them to get
 * numbers.
 */
namespace GartaZa
{
    public static class AppDefine
    {
        public const string TEST_VAN_SERV_IP_NICE = "203.0.113.19";
        public const string TEST_VAN_SERV_PORT_NICE = "4545";
        public const string VAN_SERV_IP_NICE = "203.0.113.2";
        public const string VAN_SERV_PORT_NICE = "4545";

        public const string TEST_VAN_SERV_IP_KIS = "210.112.100.97";
        public const string TEST_VAN_SERV_PORT_KIS = "60118";
        public const string VAN_SERV_IP_KIS = "210.112.100.63";
        public const string VAN_SERV_PORT_KIS = "60118";
        /// <summary>
        /// For NPG the test and live entries share one host and differ only in port. NICE and KIS
        /// keep the same port for test and live.
        /// </summary>
        public const string TEST_VAN_SERV_IP_NPG = "203.0.113.28";
        public const string TEST_VAN_SERV_PORT_NPG = "23021";
        public const string VAN_SERV_IP_NPG = "203.0.113.28";
        public const string VAN_SERV_PORT_NPG = "23011";
    }
}
