namespace AutoUpdate
{
    /// <summary>
    /// Every default here is overwritten by Program from the command line.
    /// </summary>
    public class UpdateArgs
    {
        #region Property
        public string MainPath { get; set; } = "";

        public string UpdatePath { get; set; } = "";

        /// <summary>
        /// "1" selects apply mode; any other value checks and downloads.
        /// </summary>
        public string RunType { get; set; } = "0";

        public string AutoUpdate { get; set; } = "1";

        /// <summary>
        /// 현재 버전
        /// </summary>
        public string CurrVersion { get; set; } = "";

        /// <summary>
        /// 요청 버전 (점검하고자 하는 버전)
        /// </summary>
        public string ReqVersion { get; set; } = "";

        /// <summary>
        /// 프로세스명
        /// </summary>
        public string ProcessName { get; set; } = "";
        #endregion
    }
}
