/*
 * Provides a process-wide logger reached through the lazily created Instance singleton. Every
 * Write overload funnels into the four-argument Write, which formats one timestamped line and,
 * depending on the LogOption flags, appends it to a daily file, shows it in one of two RichTextBox
 * targets, or opens a message box. WriteAppLog sends lines to a separate App_ file, and Clear
 * deletes older .log files from the log folder. The text boxes and the DoEvent switch are set
 * through write-only properties, and until a box is assigned only file and message-box output
 * happen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.IO;
using Nice.Com;

namespace GartaZa
{
    /// <summary>
    /// 로그 처리 페이지
    /// </summary>
    public sealed class LogManager
    {
        const string TAG = "LogManager";

        #region Field

        /// <summary>
        /// Volatile so the unlocked null check in Instance sees a fully constructed object
        /// published by another thread.
        /// </summary>
        static volatile LogManager _logManager = null;
        /// <summary>
        /// Lock used only while creating the singleton, kept apart from _syncObj so construction
        /// never waits on file writes.
        /// </summary>
        static readonly object _dummy = new object();
        /// <summary>
        /// Shared by Write and WriteAppLog so only one thread calls Util.FileWrite at a time.
        /// </summary>
        static readonly object _syncObj = new object();

        #endregion

        RichTextBox _textBox;
        RichTextBox _textBox2;
        /// <summary>
        /// When true, display output is enabled even with AppConfig.ViewDetailLog off, and UI
        /// appends also pump the message loop.
        /// </summary>
        bool _doEvent;

        Encoding _encoding = Encoding.Default;
        /// <summary>
        /// Empty means Path builds a fresh dated name on each read; XML_Path reads and writes this
        /// same field.
        /// </summary>
        string _path = "";
        string _appPath = "";

        /// <summary>
        /// Private so Instance is the only way to obtain a LogManager.
        /// </summary>
        private LogManager()
        {

        }

        /// <summary>
        /// 로그 출력
        /// </summary>
        /// <param name="text">Text</param>
        public void Write(string text, params string[] tags)
        {
            Write(text, LogOption.Default, LogLevel.Trace, tags);
        }

        /// <summary>
        /// 로그 출력
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="opt">옵션 (기본 값 : 파일에 Write)</param>
        public void Write(string text, LogOption opt = LogOption.Default, params string[] tags)
        {
            Write(text, opt, LogLevel.Trace, tags);
        }

        /// <summary>
        /// 로그 출력
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="logLevel">분류</param>
        public void Write(string text, LogLevel logLevel = LogLevel.Trace, params string[] tags)
        {
            Write(text, LogOption.Default, logLevel, tags);
        }

        /// <summary>
        /// 로그 출력
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="opt">옵션 (기본 값 : 파일에 Write)</param>
        /// <param name="logLevel">분류</param>
        public void Write(string text, LogOption opt = LogOption.Default, LogLevel logLevel = LogLevel.Trace, params string[] tags)
        {
            // Builds "[time][tag1][tag2] text\r\n"; e.g. tags "A","B" and text "go" at 09:15:02.5
            // give "[09:15:02.500][A][B] go\r\n".
            StringBuilder sb = new StringBuilder();

            sb.Append(string.Format("[{0}]", DateTime.Now.ToString("HH:mm:ss.fff")));
			// An explicit null tags array just skips the tag brackets.
			if (tags != null)
			{
				foreach (var tag in tags)
				{
					sb.Append(string.Format("[{0}]", tag));
				}
			}
			sb.Append(' ');
            sb.Append(text);
            sb.Append("\r\n");

            string append = sb.ToString();

            if (opt.HasFlag(LogOption.File))
            {
                // Path is read inside the lock, so each write resolves the current dated file name
                // at write time.
                lock (_syncObj)
                {
                    Util.FileWrite(Path, append, _encoding, false);
                }
            }

            // ListBox wins over Sample when both flags are set, because of the else-if, and
            // neither shows anything while _textBox is null.
            if (AppConfig.ViewDetailLog || _doEvent)
            {
                if (opt.HasFlag(LogOption.ListBox) && _textBox != null)
                {
                    AddTextBox(append, logLevel);
                }
				else if (opt.HasFlag(LogOption.Sample) && _textBox != null)
				{
					// Shows nothing unless RichTextBox2 has also been set, because
					// AddStandardTesterTextBox requires both boxes.
					AddStandardTesterTextBox(append, logLevel);
				}
            }

            if (opt.HasFlag(LogOption.MessageBox))
            {
                // Blocks the calling thread until the user closes the box; file output has already
                // happened by then.
                MessageBox.Show(append);
            }
        }

        /// <summary>
        /// 로그 출력
        /// </summary>
        /// <param name="text">Text</param>
        public void WriteAppLog(string text)
        {
            // Same line format as Write but without tags, written to AppLogPath whatever the
            // options.
            StringBuilder sb = new StringBuilder();

            sb.Append(string.Format("[{0}]", DateTime.Now.ToString("HH:mm:ss.fff")));
            sb.Append(' ');
            sb.Append(text);
            sb.Append("\r\n");

            string append = sb.ToString();

            lock (_syncObj)
            {
                Util.FileWrite(AppLogPath, append, _encoding, false);
            }
        }

        /// <summary>
        /// 지정한 날짜만큼 이전 로그 삭제 ※ 로그파일에는 확장자가 아닌 .입력 시 에러
        /// </summary>
        /// <param name="days">일</param>
        public void Clear(int days)
        {
            try
            {
                // The log folder is everything before the last backslash of Path; a path without
                // one deletes nothing.
                string dirName = Path;
                int index = dirName.LastIndexOf("\\");

                if (index < 0)
                    return;

                dirName = dirName.Substring(0, index);

                DirectoryInfo di = new DirectoryInfo(dirName);
                FileInfo[] fileInfo = di.GetFiles();
                // Cutoff is today minus days as a yyyyMMdd integer, so numeric order matches date
                // order; with days 0 today's file also qualifies, since the test is <=.
                long compareDate = DateTime.Now.AddDays(0 - days).ToString("yyyyMMdd").ToInt64();
                List<string> deleteList = new List<string>();

                for (int i = 0; i < fileInfo.Length; i++)
                {
                    if (fileInfo[i].Extension.ToLower() != ".log")
                        continue;

                    // The extension is stripped and the name's trailing eight characters are
                    // compared as the same yyyyMMdd number, so App_ files are pruned alongside
                    // plain ones.
                    if (fileInfo[i].Name.Replace(fileInfo[i].Extension, "").SubStrRight(8).ToInt64() <= compareDate)
                    {
                        deleteList.Add(fileInfo[i].FullName);
                    }
                }

                // Deletion runs only after enumeration ends, with an existence check in case a
                // file vanished meanwhile.
                for (int i = 0; i < deleteList.Count; i++)
                {
                    if (File.Exists(deleteList[i]))
                    {
                        File.Delete(deleteList[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are recorded only in the file log, at Error level.
                Instance.Write(ex.Message, LogOption.File, LogLevel.Error);
            }
        }

        public void PrintConsole(string text, string tag)
        {
        }

        #region Property

        /// <summary>
        /// Log Path 가져오거나 또는 설정합니다.
        /// </summary>        
        public string Path
        {
            get
            {
                // A set path is used as-is; otherwise the name is rebuilt on each read, so logging
                // moves to a new file when the date changes.
                if (_path != "")
                    return _path;

                string path = Application.StartupPath + @"\" + @"log\" + string.Format("{0}.log", DateTime.Now.ToString("yyyyMMdd"));
                // Creates the log folder on demand so the first write finds it present.
                CheckDirectory(path);

                return path;
            }
            set
            {
                _path = value;

                // Setting also creates the target's folder at once.
                CheckDirectory(_path);
            }
        }

        /// <summary>
        /// Log Path 가져오거나 또는 설정합니다.
        /// </summary>        
        public string AppLogPath
        {
            get
            {
                if (_appPath != "")
                    return _appPath;

                // Same rule as Path, with an App_ prefix so both logs share a folder but not a
                // file.
                string path = Application.StartupPath + "\\" + @"log\" + string.Format("App_{0}.log", DateTime.Now.ToString("yyyyMMdd"));
				CheckDirectory(path);

                return path;
            }
            set
            {
                _appPath = value;

                CheckDirectory(_appPath);
            }
        }

        /// <summary>
        /// XML Log Path
        /// </summary>
        public string XML_Path
        {
            get
            {
                // Reads the same _path field as Path, so once either setter is used both
                // properties return that value.
                if (_path != "")
                    return _path;

                // The fallback differs from Path only in using the xml folder.
                string path = Application.StartupPath + "\\" + @"xml\" + string.Format("{0}.log", DateTime.Now.ToString("yyyyMMdd"));
                CheckDirectory(path);

                return path;
            }
            set
            {
                _path = value;

                CheckDirectory(_path);
            }
        }

        /// <summary>
        /// 저장할 File Encoding (기본값 : System Default)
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
        /// 로그 인스턴스 리턴
        /// </summary>
        public static LogManager Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once created, the inner
                // one stops two racing threads from each constructing an instance.
                if (_logManager == null)
                {
                    lock (_dummy)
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

        #region Method

        private static void CheckDirectory(string path)
        {
            // Cuts the path at its last backslash and ensures that folder exists; empty or
            // backslash-free paths are ignored and creation errors are swallowed.
            if (path != "")
            {
                int index = path.LastIndexOf("\\");

                if (index < 0)
                    return;

                path = path.Substring(0, index);

                DirectoryInfo di = new DirectoryInfo(path);

                if (di.Exists == false)
                {
                    try
                    {
                        di.Create();
                    }
                    catch { }
                }
            }
        }

        #endregion

        #region ListBox

        public void AddTextBox(string text, LogLevel logLevel)
        {
            try
            {
                if (_textBox != null)
                {
                    // Invoke reruns this method synchronously on the control's UI thread, so the
                    // caller waits until the text is appended.
                    if (_textBox.InvokeRequired)
                    {
                        Action d = () => { AddTextBox(text, logLevel); };
                        _textBox.Invoke(d);
                    }
                    else
                    {
                        // Past 30000 characters the whole box is wiped rather than trimmed,
                        // keeping its size bounded.
                        if (_textBox.Text.Length > 30000)
                        {
                            _textBox.Text = "";
                        }

                        //Newline 없애기
                        text = text.Replace("\n", "");
                        text = text.Replace("\r", "");

                        //글자길이 제한
                        if (text.Length > 150)
                        {
                            // Each entry becomes one display line of at most 150 characters; the
                            // file copy keeps the full text.
                            text = text.Substring(0, 150);
                        }

                        _textBox.AppendText(text + Environment.NewLine);
                        // Moving the caret to the end and scrolling keeps the newest line visible.
                        _textBox.SelectionStart = _textBox.TextLength;
                        _textBox.ScrollToCaret();

                        // Lets the box repaint when logging happens during long work on the UI
                        // thread.
                        if (_doEvent)
                            Application.DoEvents();
                    }
                }
            }
            catch (Exception ex)
            {
                PrintConsole("Exception LogManager AddTextBox : " + ex.ToString(), TAG);
            }
        }

		public void AddStandardTesterTextBox(string text, LogLevel logLevel)
		{
			try
			{
				if (_textBox != null && _textBox2 != null)
				{
					// Marshals through whichever box needs it first; the re-invoked call checks
					// both again.
					if (_textBox.InvokeRequired)
					{
						Action d = () => { AddStandardTesterTextBox(text, logLevel); };
						_textBox.Invoke(d);
					}
					else if (_textBox2.InvokeRequired)
					{
						Action d = () => { AddStandardTesterTextBox(text, logLevel); };
						_textBox2.Invoke(d);
					}
					else
					{
						// Req output replaces the contents of _textBox and Resp replaces
						// _textBox2; any other level is discarded here.
						if (logLevel == LogLevel.Req)
						{
							_textBox.Clear();
							_textBox.AppendText(text + Environment.NewLine);
							// Scrolls to the top so the start of the message is shown.
							_textBox.SelectionStart = 0;
							_textBox.ScrollToCaret();
						}
						else if (logLevel == LogLevel.Resp)
						{
							_textBox2.Clear();
							_textBox2.AppendText(text + Environment.NewLine);
							_textBox2.SelectionStart = 0;
							_textBox2.ScrollToCaret();
						}
						if (_doEvent)
							Application.DoEvents();
					}
				}
			}
			catch (Exception ex)
			{
				PrintConsole("Exception LogManager AddTextBox : " + ex.ToString(), TAG);
			}
		}

		/// <summary>
		/// Write-only; assign the main display box before ListBox or Sample output can appear.
		/// </summary>
		public RichTextBox RichTextBox
        {
            set
            {
                _textBox = value;
            }
        }

		/// <summary>
		/// Second display, used only for Resp lines under the Sample option.
		/// </summary>
		public RichTextBox RichTextBox2
		{
			set
			{
				_textBox2 = value;
			}
		}

		public bool DoEvent
        {
            set
            {
                _doEvent = value;
            }
        }

        #endregion ListBox
    }
}
