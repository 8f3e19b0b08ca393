/*
 * Holds the FTP host, port, user name, password and file name that CheckUpdate returns for
 * DownloadUpdate.
 */
namespace AutoUpdate
{
    public class DownloadInfo
    {
        #region Property
        public string FtpIp { get; set; } = "";

        public int FtpPort { get; set; } = 0;

        public string UserName { get; set; } = "";

        public string Password { get; set; } = "";

        public string FileName { get; set; } = "";
        #endregion
    }
}
