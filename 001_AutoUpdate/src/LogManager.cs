/*
 * Writes timestamped log lines to a per-day file and can delete old log files, through one
 * process-wide instance reached by Instance. Write builds a line of the form [time][tag]... text
 * and, depending on the LogOption flags, passes it to Util.FileWrite under a lock, shows it in a
 * message box, or both. Unless set explicitly, Path is recomputed on every read from the startup
 * folder and today's date. Writes therefore roll over to a new file each day, and Clear can pick
 * out old files by the date in their names.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Nice.Com;

namespace AutoUpdate
{
    public sealed class LogManager
    {
        #region 변수              
        public const string LOG_FOLDER = "log";
        /// <summary>
        /// Created lazily by Instance; volatile so the double-checked lock there never hands out a
        /// reference before the constructor has finished.
        /// </summary>
        private static volatile LogManager _logManager = null;

        // Info, Error 로그 파일 기록을 위한 동기화 객체
        private static readonly object _dummy = new object();
        /// <summary>
        /// Serialises file writes across threads; kept separate from _dummy so logging never
        /// contends with instance creation.
        /// </summary>
        private static readonly object _syncObj = new object();

        // 로그 파일 인코딩
        private Encoding _encoding = Encoding.Default;
        
        // 로그 파일 경로
        private string _path = "";
        #endregion

        #region 생성자
        private LogManager()
        {
                        
        }
        #endregion

        #region 외부에서 호출하는 메서드
        /// <summary>
        /// 로그 기록
        /// </summary>
        public void Write(string text, params string[] tags)
        {
            Write(text, LogOption.Default, tags);
        }

        /// <summary>
        /// 로그 기록
        /// </summary>
        public void Write(string text, LogOption opt, params string[] tags)
        {
            // Example: Write("started", LogOption.File, "Main") produces "[hh:mm:ss.fff][Main]
            // started" followed by CRLF, with the current clock time in the first bracket.
            StringBuilder sb = new StringBuilder();

            sb.Append(string.Format("[{0}]",
                DateTime.Now.ToString("HH:mm:ss.fff")));

            if(tags != null)
            {
                foreach(string tag in tags)
                {
                    sb.Append(string.Format("[{0}]", tag));
                }
            }

            sb.Append(' ');
            sb.Append(text);
            sb.Append("\r\n");

            string result = sb.ToString();

            // 로그 파일 기록처리
            if(opt.HasFlag(LogOption.File))
            {
                // Only the file write is locked; the message box below runs outside the lock, so a
                // dialog waiting for the user does not hold up other threads' logging.
                lock(_syncObj)
                {
                    Util.FileWrite(Path, result, _encoding, false);
                }
            }

            // 메시지 박스 출력 처리
            if(opt.HasFlag(LogOption.MessageBox))
            {
                MessageBox.Show(result);
            }
        }

        /// <summary>
        /// 로그 삭제
        /// </summary>
        /// <param name="days">N일 이전 로그</param>
        public void Clear(int days)
        {
            try
            {
                string path = Path;

                // The folder is whatever precedes the last backslash of the current log path; a
                // path without one leaves nothing to clear.
                int pos = path.LastIndexOf("\\");

                if(pos < 0)
                    return;

                path = path.Substring(0, pos);

                DirectoryInfo di = new DirectoryInfo(path);

                FileInfo[] infos = di.GetFiles();

                // 기준 일자
                DateTime now = DateTime.Now;
                // The cutoff is today minus days as a yyyyMMdd number, so comparing the numbers
                // compares the dates.
                now = now.AddDays(0 - days);

                long filter = Util.ToInt64(now.ToString("yyyyMMdd"));

                // 삭제 파일 목록
                List<string> fileList = new List<string>();

                for(int i = 0; i < infos.Length; i++)
                {
                    // *.log 파일이 아니면 무시
                    if(infos[i].Extension.ToLower() != ".log")
                        continue;

                    // 파일명과 기준 일자를 비교해서 삭제 파일을 목록에 포함 시킨다.
                    string name = infos[i].Name.Replace(infos[i].Extension, "");
                    long date = Util.ToInt64(name.Substring(name.LastIndexOf('_') + 1));
                    // Names whose suffix after the last underscore does not convert to a positive
                    // number are kept; the cutoff is inclusive, so with days 7 a file stamped
                    // exactly seven days back is deleted.
                    if(date > 0 && filter >= date)
                    {
                        fileList.Add(infos[i].FullName);
                    }
                }

                // 삭제 처리
                for(int i = 0; i < fileList.Count; i++)
                {
                    if(File.Exists(fileList[i]) == true)
                    {
                        File.Delete(fileList[i]);
                    }
                }
            }
            catch(Exception e)
            {
                // Deletion errors are only logged to the file and never reach the caller.
                LogManager.Instance.Write(e.Message, LogOption.File);
            }
        }

        /// <summary>
        /// 콘솔 화면에 출력
        /// </summary>
        public void PrintConsole(string text, string tag)
        {
        }
        #endregion

        #region Property
        /// <summary>
        /// 로그 파일 경로
        /// </summary>
        public string Path
        {
            get
            {
                // 로그 파일 경로를 지정하지 않은 경우
                if (_path == "")
                {
                    // 출력 파일의 이름은 [시작폴더\log\실행파일이름]으로 함.
                    string path = (Application.StartupPath + @"\") +
                                  @"log\AutoUpdate_" + DateTime.Now.ToString("yyyyMMdd") + ".log";                    

                    CheckDirectory(path);
                    return path;
                }
                else
                {
                    return _path;
                }
            }
            // An explicit path replaces the dated default for all later writes and so ends the
            // daily rollover; setting it back to an empty string restores the default.
            set
            {
                _path = value;

                // 경로는 미리 만들어둔다.
                CheckDirectory(_path);
            }
        }

        /// <summary>
        /// 파일 인코딩
        /// </summary>
        public Encoding Encoding
        {
            get
            {
                return _encoding;
            }

            set
            {
                _encoding = value;
            }
        }

        /// <summary>
        /// Log Manager 인스턴스
        /// </summary>
        public static LogManager Instance
        {
            get
            {                
                // The outer test skips the lock once the instance exists; the inner test stops two
                // threads that both saw null from creating two instances.
                if (_logManager == null)
                {
                    lock(_dummy)
                    {
                        if (_logManager == null)
                        {
                            _logManager = new LogManager();
                        }
                    }
                }
                return _logManager;
            }
        }
        #endregion

        #region 기타메서드

        /// <summary>
        /// Creates the folder part of a file path; an empty path or one without a backslash is
        /// ignored, and creation errors are swallowed, so a later write may still fail.
        /// </summary>
        private static void CheckDirectory(string path)
        {
            if (path != "")
            {
                // 뒤쪽의 파일명은 제거한다.
                int pos = path.LastIndexOf(@"\");

                if (pos < 0)
                    return;

                path = path.Substring(0, pos);

                DirectoryInfo info = new DirectoryInfo(path);

                if (info.Exists == false)
                {
                    try
                    {
                        info.Create();
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion
    }
}
