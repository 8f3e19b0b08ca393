using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Nice.Com;

namespace AutoUpdate
{
    public class UpdateManager
    {
        #region 내부 클래스
        /// <summary>
        /// 업데이트 정보 문서 (평면 JSON 객체: Version + DownloadInfo 항목)
        /// </summary>
        public class UpdateInfo : DownloadInfo
        {
            public string Version { get; set; } = "";
        }
        #endregion

        #region Private Field
        // 다운로드 취소 여부
        private volatile bool _cancel = false;

        // 진행 중인 FTP 요청 (취소 시 중단)
        private volatile FtpWebRequest _request = null;
        #endregion

        #region External Method
        /// <summary>
        /// 업데이트 확인 (음수: 오류, 0: 업데이트 없음, 1: 업데이트 있음)
        /// </summary>
        public static int CheckUpdate(string currVersion, string reqVersion, string url, string extra,
                                      out DownloadInfo dInfo, out string msg)
        {
            dInfo = null;
            msg = "";

            try
            {
                string json = HttpClient.GetRequest(url, "", Encoding.UTF8, 10000, out string err);
                if (err != "")
                    throw new Exception(err);

                UpdateInfo info = new JavaScriptSerializer().Deserialize<UpdateInfo>(json);

                if (new Version(info.Version) <= new Version(currVersion))
                    return 0;

                dInfo = info;
                return 1;
            }
            catch (Exception ex)
            {
                msg = $"업데이트 정보를 확인할 수 없습니다. ({ex.Message})";
                return -1;
            }
        }

        /// <summary>
        /// 업데이트 파일 다운로드 (음수: 오류, 0: 취소, 1: 완료)
        /// </summary>
        public int DownloadUpdate(DownloadInfo dInfo, string localFile, Action<int> progress, out string msg)
        {
            string err = "";
            int rate = 0;
            _cancel = false;

            // 작업 스레드에서 받고, 호출 스레드(화면)는 메시지를 처리하며 진행률을 표시함.
            Thread worker = new Thread(() =>
            {
                try
                {
                    string uri = $"ftp://{dInfo.FtpIp}:{dInfo.FtpPort}/{dInfo.FileName}";
                    NetworkCredential cred = new NetworkCredential(dInfo.UserName, dInfo.Password);

                    // 파일 크기 (알 수 없으면 완료 시에만 100)
                    long size = -1;
                    try
                    {
                        FtpWebRequest sreq = (FtpWebRequest)WebRequest.Create(uri);
                        sreq.Method = WebRequestMethods.Ftp.GetFileSize;
                        sreq.Credentials = cred;
                        using (WebResponse sres = sreq.GetResponse())
                            size = sres.ContentLength;
                    }
                    catch { }

                    FtpWebRequest req = (FtpWebRequest)WebRequest.Create(uri);
                    req.Method = WebRequestMethods.Ftp.DownloadFile;
                    req.Credentials = cred;
                    _request = req;

                    using (WebResponse res = req.GetResponse())
                    using (Stream rs = res.GetResponseStream())
                    using (FileStream fs = new FileStream(localFile, FileMode.Create))
                    {
                        byte[] buffer = new byte[8192];
                        long total = 0;
                        int len;

                        while (!_cancel && (len = rs.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fs.Write(buffer, 0, len);
                            total += len;

                            if (size > 0)
                                rate = (int)Math.Min(100, total * 100 / size);
                        }
                    }

                    if (!_cancel)
                        rate = 100;
                }
                catch (Exception ex)
                {
                    if (!_cancel)
                        err = $"업데이트 파일을 다운로드할 수 없습니다. ({ex.Message})";
                }
            });

            worker.IsBackground = true;
            worker.Start();

            while (!worker.Join(50))
            {
                progress?.Invoke(rate);
                Application.DoEvents();
            }

            _request = null;
            msg = err;

            if (_cancel)
            {
                try { File.Delete(localFile); } catch { }
                return 0;
            }

            if (err != "")
                return -1;

            progress?.Invoke(100);
            return 1;
        }

        /// <summary>
        /// 다운로드 취소
        /// </summary>
        public void CancelDownload()
        {
            _cancel = true;

            try { _request?.Abort(); } catch { }
        }

        /// <summary>
        /// 업데이트 적용 (updatePath 의 파일을 mainPath 에 복사, log 폴더와 받은 zip 은 제외)
        /// </summary>
        public static void ApplyUpdate(string updatePath, string mainPath)
        {
            try
            {
                foreach (string src in Directory.GetFiles(updatePath, "*", SearchOption.AllDirectories))
                {
                    string rel = src.Substring(updatePath.Length).TrimStart('/', '\\');

                    if (rel.StartsWith("log" + Path.DirectorySeparatorChar) || rel == "update_files.zip")
                        continue;

                    string dest = Path.Combine(mainPath, rel);
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));

                    // 덮어쓰지 않고 지운 뒤 복사함. (Mono 는 로드된 어셈블리를 매핑하고 있음)
                    File.Delete(dest);
                    File.Copy(src, dest);
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write($"업데이트 적용 중 오류가 발생하였습니다. ({ex.Message})", "UpdateManager");
            }
        }
        #endregion
    }
}
