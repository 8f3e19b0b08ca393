/*
 * Keeps the agent's self-update and the shop's settings in step with the central database.
 * CheckAutoUpdate reads the required agent version through GetShopVerInfo, which looks up common
 * code group 913 with the key held in AppConfig.ShopEnv.VerInfo; SetH05VerInfo is the method that
 * writes that key. It then launches the external updater through StrtUpdateProcess, first in run
 * type "0" and waiting for its exit code, then in run type "1" without waiting, and ends this
 * process when both calls succeed. Most remaining methods read one value for AppConfig.Shop.Code
 * from a shop table and copy it, trimmed, into AppConfig, using a default when no row exists. Some
 * persist the result with AppConfig.Save, and two return a flag telling the caller that cached
 * data must be reloaded.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using Nice.Com;
using Nice.Com.Net;

namespace GartaZa
{
    public partial class SyncManager
    {
        /// <summary>
        /// Returns false unless the update path ends the process; any exception, including one from
        /// the version query, is logged and gives false.
        /// </summary>
        private bool   CheckAutoUpdate(bool isAutoSync)
        {
            try
            {
                // Null when the 913 lookup fails or finds no row; StrtUpdateProcess then returns
                // -1 straight away, so no updater is started.
                string reqVer = GetShopVerInfo();
                bool  isNetTest = false;
                string[] arRet = Environment.GetCommandLineArgs();
                // Element 0 of GetCommandLineArgs is the program itself, so arRet[1] is the first
                // real argument; the value "2" selects the net-test branch.
                if (arRet.Length > 1) isNetTest = (arRet[1] == "2");
                if (isNetTest)
                {
                    var exePath = Application.StartupPath;
                    if (exePath.Length > 0 && exePath[exePath.Length - 1] == '\\') exePath = exePath.Substring(0, exePath.Length - 1);
                    // In net-test mode the update folder is cleared through Util.DirectoryClear,
                    // and no updater is run.
                    Util.DirectoryClear(exePath + "\\update", false);
                }
                else
                {
                    // Short-circuit order matters: the run-type "1" launch happens only when
                    // isAutoSync is set and the run-type "0" updater exited with code 1. For
                    // example, a first exit code of 0 stops the chain, and the method returns
                    // false.
                    if (isAutoSync
                       && StrtUpdateProcess("0", currentProcessName, reqVer) == 1
                       && StrtUpdateProcess("1", currentProcessName, reqVer) > -1)
                    {
                        // The run-type "1" updater has already been started without waiting, so it
                        // keeps running while this process stops its message loop and exits.
                        Application.ExitThread();
                        Environment.Exit(0);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only written to the log file; the caller sees only the false result.
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return false;
        }

        /// <summary>
        /// 공통코드[913] 조회
        /// <summary>
        private string      GetShopVerInfo()
        {
            try
            {
                // Reads group 913 of CCD_CODEM_T for the row whose code equals ShopEnv.VerInfo.
                // Item 01 is the agent version that is returned, and item 02 is the order app
                // version.
                string sqlText = string.Format(@"Select COM_CD_ITEM_01 As AgntVer,
                                                    COM_CD_ITEM_02 As AppVer
                                         From   CCD_CODEM_T
                                         WHERE  COM_CD_FG = '913'
                                         And    COM_CD = '{0}'", AppConfig.ShopEnv.VerInfo);
                DataTable dt;
                string errMsg;
                // On a query failure the error goes to the log, and null is returned, so
                // CheckAutoUpdate skips updating.
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("공통코드[913] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return null;
                }
                // Only the first row is used. Reading it also sets AppConfig.OrderAppVersion as a
                // side effect.
                if (dt.Rows.Count > 0)
                {
                    string agnetVer = dt.Rows[0]["AgntVer"].ToString().Trim();
                    string appVer   = dt.Rows[0]["AppVer"].ToString().Trim();
                    // ToString().Trim() on a DBNull column yields an empty string, so an empty
                    // column is stored and returned as an empty string rather than null.
                    if (appVer != null) AppConfig.OrderAppVersion = appVer;
                    if (agnetVer != null) return agnetVer;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(),LogOption.File,LogLevel.Error, TAG);
            }
            // Reached when no row matches or an exception was logged.
            return null;
        }

        /// <summary>
        /// Passes the running assembly's version, in major.minor.build.revision form, as the
        /// current program version.
        /// </summary>
        private int StrtUpdateProcess(string runType, string processName, string reqVer)
        {
              return StrtUpdateProcess(runType, processName, reqVer, Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        /// <summary>
        /// Returns -1 when reqVer is null, the updater file is missing, or starting it throws.
        /// Returns 0 for the SAMPLE skip and for run type "1" once the updater has started.
        /// Otherwise returns the updater's exit code.
        /// </summary>
        public  int  StrtUpdateProcess(string runType, string processName, string reqVer, string currProgVer)
        {
            if (reqVer == null) return -1;
            string exePath = Application.StartupPath;
            if (exePath.Length > 0 && exePath[exePath.Length-1] =='\\') exePath = exePath.Substring(0, exePath.Length-1);
            // The default updater is UPD_FILE_NAME beside the executable.
            string updtPath = Path.Combine(exePath, UPD_FILE_NAME);

            // For run type "1", a copy in the UPD_DIR_NAME subfolder wins if it exists; otherwise
            // the copy beside the executable is used.
            if (runType == "1") //update가 있는지 체크
            { 
                string newPath = Path.Combine(exePath, UPD_DIR_NAME, UPD_FILE_NAME);
                if (File.Exists(newPath)) updtPath = newPath;
            }

            if (File.Exists(updtPath))
            {
                StringBuilder cmdLine = new StringBuilder();
                cmdLine.Append("\"" + exePath + "\" ");
                cmdLine.Append("\"" + exePath + "\\update\" ");
                cmdLine.Append(runType + " ");
                cmdLine.Append("0" + " ");
                cmdLine.Append(currProgVer + " ");
                // The versions go to the list box, while the full command line at 115 goes only to
                // the log file.
                LogManager.Instance.Write("현재 버전 : " + currProgVer, LogOption.ListBox, TAG);
                cmdLine.Append("\"" + processName + "\" ");
                cmdLine.Append(reqVer + " ");

                LogManager.Instance.Write("타겟 버전 : " + reqVer, LogOption.ListBox, TAG);
                LogManager.Instance.Write(cmdLine.ToString(), LogOption.File, TAG);

                try
                {
                    // For a SAMPLE POS type whose required version, as an integer, is below 1099,
                    // nothing is launched and 0 is returned. CheckAutoUpdate's first call then
                    // does not equal 1, so the process keeps running.
                    if (AppConfig.GetPosType() == PosType.SAMPLE &&  Util.ToInt(reqVer) < 1099)
                    {
                        return 0;
                    }
                    using (Process proc = new Process())
                    {
                        proc.StartInfo.FileName = updtPath;
                        // With UseShellExecute off, updtPath is started directly as an executable,
                        // and Arguments is passed to it as the command line.
                        proc.StartInfo.UseShellExecute = false;
                        proc.StartInfo.Arguments = cmdLine.ToString(); ;
                        proc.Start();

                        // Run type "1" does not wait. The 0 returned here satisfies
                        // CheckAutoUpdate's "> -1" test, which then exits this process.
                        if (runType == "1") return 0; //download 할 때는 바로 app 종료
                        // Run type "0" blocks the calling thread until the updater ends. Its exit
                        // code becomes the result, and CheckAutoUpdate proceeds only on 1.
                        proc.WaitForExit();
                        return proc.ExitCode;
                    }
                }
                catch { }
            }
            // Reached when the updater file is absent or the launch threw; the empty catch
            // swallows the exception without logging it.
            return -1;
        }

        /// <summary>
        /// 점포 로고 이미지 정보 조회
        /// <summary>
        private void DownloadLogoImage()
        {
            // 로고 이미지 정보
            string sqlText = @"SELECT LOGO_FILE_URL, LOGO_FILE_NAME
                           FROM SCD_SHOPM_T
                           WHERE SHOP_CD = '" + AppConfig.Shop.Code + @"'";

            // Reads the logo URL and file name of the current shop from SCD_SHOPM_T.
            DataTable dtLogo;
            string errMsg;
            // This call uses the GetDataTable overload without the leading empty-string argument
            // that the other queries here pass.
            if (!DbManager.Instance.GetDataTable(out dtLogo, out errMsg, "", "", sqlText))
            {
                // A short message goes to the list box, and the details with errMsg go to the log
                // file.
                LogManager.Instance.Write("로고 이미지 정보 조회 오류!!", LogOption.ListBox, LogLevel.Error, TAG);
                LogManager.Instance.Write("로고 이미지 정보 조회 오류!!: " + errMsg, LogOption.File, LogLevel.Error, TAG);
                return;
            }

            // With no shop row nothing is downloaded, and any existing logo file is left alone.
            if (dtLogo.Rows.Count <= 0) { return; }

            string logoFileUrl = Util.ToString(dtLogo.Rows[0]["LOGO_FILE_URL"]).Trim();
            string logoFileName = Util.ToString(dtLogo.Rows[0]["LOGO_FILE_NAME"]).Trim();
            // Both parts are required. This check also guarantees that logoFileUrl is non-empty
            // before its last character is indexed at 174.
            if (string.IsNullOrEmpty(logoFileUrl) || string.IsNullOrEmpty(logoFileName)) return;

            string exeDir = Application.StartupPath + "\\adv";
            DirectoryInfo di = new DirectoryInfo(exeDir);
            if (!di.Exists)
            {
                // A failure to create the adv folder is ignored here.
                try { di.Create(); }
                catch { }
            }

            // Turns the stored path into a download request. For example, "x/upload/logo" with
            // name "shop.png" becomes "x/common/jsp/file_download.jsp?file_path=logo", then gains
            // "/" and then "shop.png".
            logoFileUrl = logoFileUrl.Replace("/upload/", "/common/jsp/file_download.jsp?file_path=");
            // Ensures exactly one separator is added only when the URL does not already end in a
            // slash.
            if (logoFileUrl[logoFileUrl.Length - 1] != '/') logoFileUrl += "/";
            logoFileUrl += logoFileName;

            string saveAs = exeDir + "\\" + logoFileName;
            FileInfo fi = new FileInfo(saveAs);
            // The old file is deleted before the download, so if the download fails the previous
            // logo is gone rather than kept.
            if (fi.Exists)
            {
                fi.Delete();
                LogManager.Instance.Write("기존재하는 로고 이미지 파일 삭제 ===> " + fi.Name, TAG);
            }

            // Saves the response straight to saveAs, with 6000 passed as the timeout argument;
            // failures are logged and the method returns.
            if (!HttpClient.FileDownload(logoFileUrl, saveAs, 6000, out errMsg))
            {
                LogManager.Instance.Write("로고 이미지 다운로드 오류!! ", LogOption.ListBox, LogLevel.Error, TAG);
                LogManager.Instance.Write("로고 이미지 다운로드 오류!!: " + errMsg, LogOption.File, LogLevel.Error, TAG);
                return;
            }

            LogManager.Instance.Write(string.Format("로고 이미지 파일 다운로드 ===> {0}", logoFileName), TAG);
        }

        /// <summary>
        /// Copies setting H02 for the current shop into ShopEnv.PosType. AppConfig.Save runs
        /// whether or not a row was found, but is skipped when the query fails.
        /// </summary>
        private void SetH02PosType()
        {
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                         From   SCD_ENVPS_T
                                         WHERE  SHOP_CD = '{0}'
                                         And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H02");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H02] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    // An empty column is stored as an empty string, so a blank H02 overwrites the
                    // previous PosType.
                    if (env != null) AppConfig.ShopEnv.PosType = env;
                }
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Same pattern as SetH02PosType for setting H04, stored in ShopEnv.KeepTable; it saves
        /// after the lookup and keeps the old value when there is no row.
        /// </summary>
        private void SetH04KeepTable()
        {
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                         From   SCD_ENVPS_T
                                         WHERE  SHOP_CD = '{0}'
                                         And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H04");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H04] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null) AppConfig.ShopEnv.KeepTable = env; 
                }
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Fills ShopEnv.VerInfo from H11 when H11 has a usable value, otherwise from H05, and
        /// otherwise with "000". GetShopVerInfo later uses this key to pick the 913 row.
        /// </summary>
        private void SetH05VerInfo()
        {
            try
            {
                // H11 is read first and takes precedence over H05.
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H11");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H11] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    // H11 counts only when it is non-blank and not "000". For example, "000" or "
                    // " falls through to the H05 lookup.
                    if (!string.IsNullOrWhiteSpace(env) && !"000".Equals(env))
                    {
                        // Returns without calling AppConfig.Save.
                        AppConfig.ShopEnv.VerInfo = env;
                        return;
                    }
                }

                // The fallback H05 value is accepted even when empty, because the Trim result is
                // never null.
                sqlText = string.Format(@"Select ENV_SET_VAL
                                      From   SCD_ENVPS_T
                                      WHERE  SHOP_CD = '{0}'
                                      And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H05");

                // Reuses dt and errMsg; a failure here leaves VerInfo unchanged.
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H05] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.VerInfo = env;
                        return;
                    }
                }

                // "000" is used only when neither H11 nor H05 supplied a value, and this is the
                // only path in the method that calls Save.
                AppConfig.ShopEnv.VerInfo = "000";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H10 into ShopEnv.UseAgentPopup. A found row is stored and the method returns
        /// before Save; only the "0" default path reaches AppConfig.Save.
        /// </summary>
        private void SetH10UseAgentPopup()
        {
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                         From   SCD_ENVPS_T
                                         WHERE  SHOP_CD = '{0}'
                                         And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H10");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H10] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    // Trim of the column text cannot be null, so any found row, even an empty one,
                    // replaces the current value.
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.UseAgentPopup = env; 
                        return;
                    }
                }
                AppConfig.ShopEnv.UseAgentPopup = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H12 into ShopEnv.ServingType, with default "0" when there is no row; as in
        /// SetH10UseAgentPopup, only the default path saves.
        /// </summary>
        private void SetH12GetServingType()
        {
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                         From   SCD_ENVPS_T
                                         WHERE  SHOP_CD = '{0}'
                                         And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H12");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H12] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.ServingType = env; 
                        return;
                    }
                }
                AppConfig.ShopEnv.ServingType = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H15 into ShopEnv.PrintUseYn, with default "0" when no row exists; only the
        /// default path calls AppConfig.Save.
        /// </summary>
        private void SetH15SetPolicy()
        {
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                         From   SCD_ENVPS_T
                                         WHERE  SHOP_CD = '{0}'
                                         And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H15");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H15] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.PrintUseYn = env; 
                        return;
                    }
                }
                AppConfig.ShopEnv.PrintUseYn = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H17 into ShopEnv.UseOrderAlarm, falling back to "0" and saving only when the shop
        /// has no H17 row.
        /// </summary>
        private void SetH17UseOrderAlarm()
        {
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                         From   SCD_ENVPS_T
                                         WHERE  SHOP_CD = '{0}'
                                         And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H17");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H17] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.UseOrderAlarm = env; 
                        return;
                    }
                }
                AppConfig.ShopEnv.UseOrderAlarm = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H20 into ShopEnv.UseKitchenPrintFloorSection, with "0" and a save only when no
        /// row is found.
        /// </summary>
        private void SetH20UseKitchenPrintFloorSection()
        {
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                         From   SCD_ENVPS_T
                                         WHERE  SHOP_CD = '{0}'
                                         And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H20");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H20] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.UseKitchenPrintFloorSection = env; 
                        return;
                    }
                }
                AppConfig.ShopEnv.UseKitchenPrintFloorSection = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H21 into ShopEnv.UseTimeSale; "0" is stored and saved only when the row is
        /// missing.
        /// </summary>
        private void SetH21UseTimeSale()
        {
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                         From   SCD_ENVPS_T
                                         WHERE  SHOP_CD = '{0}'
                                         And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H21");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H21] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.UseTimeSale = env; 
                        return;
                    }
                }
                AppConfig.ShopEnv.UseTimeSale = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H23 into ShopEnv.UseServingRobot; "0" is stored and saved only when the row is
        /// missing.
        /// </summary>
        private void SetH23UseServingRobot()
        {
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H23");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H23] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.UseServingRobot = env; 
                        return;
                    }
                }
                AppConfig.ShopEnv.UseServingRobot = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Returns true when an already-held UseTimePayment value differs from the current H25
        /// value, so the caller can reload dependent data.
        /// </summary>
        private bool SetUseTimePayment()
        {
            // 1. 환경설정[H25] 조회 (포스가 부팅되면서 읽은 이지오더 결제 설정값)
            bool needInfoReload = false;
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H25");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H25] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return needInfoReload;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        // A reload is flagged only when a previous value exists. For example,
                        // stored "0" and H25 "1" give true, while stored "" gives false.
                        if (!string.IsNullOrEmpty(AppConfig.ShopEnv.UseTimePayment)
                            && AppConfig.ShopEnv.UseTimePayment != env)
                        {
                            needInfoReload = true;
                        }

                        // When nothing was stored yet, "0" is kept instead of the H25 value. For
                        // example, stored "" and H25 "1" leave "0"; the next call then compares
                        // "0" with "1", flags a reload, and stores "1".
                        if(string.IsNullOrEmpty(AppConfig.ShopEnv.UseTimePayment))
                        {
                            AppConfig.ShopEnv.UseTimePayment = "0";
                        }
                        else
                        {
                            AppConfig.ShopEnv.UseTimePayment = env;
                        }
                        return needInfoReload;
                    }
                }
                // A missing H25 row resets the value to "0" and saves, and returns false.
                AppConfig.ShopEnv.UseTimePayment = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return needInfoReload;
        }

        /// <summary>
        /// Reads H03 into ShopEnv.PaymentType and returns true when a previously held, non-empty
        /// value changed.
        /// </summary>
        private bool SetPaymentType()
        {
            // 1. 환경설정[H03] 조회 (포스가 부팅되면서 읽은 결제사(베네핏인지 KIS인지) 값.)
            bool needInfoReload = false;
            try
            {
                string sqlText = string.Format(@"Select ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, "H03");
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[H03] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return needInfoReload;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        // For example, stored "01" and H03 "02" give true; an empty stored value
                        // never flags a reload.
                        if (!string.IsNullOrEmpty(AppConfig.ShopEnv.PaymentType)
                            && AppConfig.ShopEnv.PaymentType != env)
                            needInfoReload  = true;
                        // Unlike SetUseTimePayment, the database value is adopted even on the
                        // first read. This path returns without Save.
                        AppConfig.ShopEnv.PaymentType = env;
                        return needInfoReload; 
                    }
                }
                // With no H03 row the default is "01", which is persisted.
                AppConfig.ShopEnv.PaymentType = "01";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            return needInfoReload;
        }

        /// <summary>
        /// Copies H26 into ShopEnv.UseCashPayment. The code variable feeds both the query and the
        /// error text, and only the "0" default path saves.
        /// </summary>
        private void SetUseCashPayment()
        {
            try
            {
                string code = "H26";
                string sqlText = string.Format(@"SELECT ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, code);
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[" + code + "] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.UseCashPayment = env;
                        return;
                    }
                }
                AppConfig.ShopEnv.UseCashPayment = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H27 into ShopEnv.UsePreventToSelectDuplTbl, storing "0" and saving only when no
        /// row exists.
        /// </summary>
        private void SetH27PreventToSelectDulplTbl()
        {
            try
            {
                string code = "H27";
                string sqlText = string.Format(@"SELECT ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, code);
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[" + code + "] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.UsePreventToSelectDuplTbl = env;
                        return;
                    }
                }
                AppConfig.ShopEnv.UsePreventToSelectDuplTbl = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H35 into ShopEnv.UseSdsMinQty, storing "0" and saving only when no row exists.
        /// </summary>
        private void SetH35UseSdsMinQty()
        {
            try
            {
                string code = "H35";
                string sqlText = string.Format(@"SELECT ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, code);
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[" + code + "] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.UseSdsMinQty = env;
                        return;
                    }
                }
                AppConfig.ShopEnv.UseSdsMinQty = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Copies H36 into ShopEnv.UseOrgPlaceInfo, storing "0" and saving only when no row exists.
        /// </summary>
        private void SetH36SInformation()
        {
            try
            {
                string code = "H36";
                string sqlText = string.Format(@"SELECT ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, code);
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[" + code + "] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.UseOrgPlaceInfo = env;
                        return;
                    }
                }
                AppConfig.ShopEnv.UseOrgPlaceInfo = "0";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }
        
        /// <summary>
        /// Maps the shop's VAN_CD in SCD_SHOPS_T to AppConfig.Shop.ExternalCode through
        /// OKDC_Data.GetExternalCode, and warns the user when the code cannot be determined.
        /// </summary>
        private void SetShopExternalCode()
        {
            try
            {
                string noVanMessage = "플러스오더 ASP에서 VAN사 설정을 확인해 주십시오.";
                string sqlText = string.Format(@"Select VAN_CD
                                         From   SCD_SHOPS_T
                                         WHERE  SHOP_CD = '{0}'", AppConfig.Shop.Code);
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("VAN 코드 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    // The modal warning blocks the calling thread until it is dismissed. On a
                    // query failure ExternalCode keeps its previous value.
                    MessageBox.Show(noVanMessage, Process.GetCurrentProcess().ProcessName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string vanCd = dt.Rows[0]["VAN_CD"].ToString().Trim();
                    // A blank VAN_CD is treated like a missing row.
                    if (!string.IsNullOrEmpty(vanCd))
                    {
                        AppConfig.Shop.ExternalCode = OKDC_Data.GetExternalCode(vanCd);
                        return;
                    }
                }
                // Shown when there is no row or the code is blank; ExternalCode is then cleared,
                // and nothing is saved.
                MessageBox.Show(noVanMessage, Process.GetCurrentProcess().ProcessName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                AppConfig.Shop.ExternalCode = string.Empty;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Same lookup as SetShopExternalCode, but it sets ExternalKey through
        /// OKDC_Data.GetExternalKey and shows no warning.
        /// </summary>
        private void SetShopExternalKey()
        {
            try
            {
                string sqlText = string.Format(@"Select VAN_CD
                                         From   SCD_SHOPS_T
                                         WHERE  SHOP_CD = '{0}'", AppConfig.Shop.Code);
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("VAN 코드 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string vanCd = dt.Rows[0]["VAN_CD"].ToString().Trim();
                    if (!string.IsNullOrEmpty(vanCd))
                    {
                        AppConfig.Shop.ExternalKey= OKDC_Data.GetExternalKey(vanCd);
                        return;
                    }
                }
                // No row or a blank code clears ExternalKey; a query failure leaves it unchanged.
                AppConfig.Shop.ExternalKey = string.Empty;
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Stores the raw VAN_CD in AppConfig.VanCd. When there is no row the old value stays, and
        /// nothing is saved.
        /// </summary>
        private void SetVanCd()
        {
            try
            {
                string sqlText = string.Format(@"Select VAN_CD
                                             From   SCD_SHOPS_T
                                             WHERE  SHOP_CD = '{0}'", AppConfig.Shop.Code);
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("VAN_CD[SCD_SHOPS_T] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string vanCd = dt.Rows[0]["VAN_CD"].ToString().Trim();
                    if (vanCd != null)  AppConfig.VanCd = vanCd; 
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }

        /// <summary>
        /// Sets AppConfig.TabletUpdateDelayTime from H43 and returns true only when a value was
        /// applied.
        /// </summary>
        private bool SetTabletUpdateDelayTime()
        {

            try
            {
                string time;
                // GetEnvSetValue's false result, or an empty value, leaves the delay unchanged.
                if (!GetEnvSetValue("H43", out time))
                    return false;
                if (string.IsNullOrEmpty(time))
                    return false;
                // A negative value becomes 2000; otherwise the value is multiplied by 1000. For
                // example, "3" gives 3000, "0" gives 0 and "-5" gives 2000. Non-numeric text makes
                // int.Parse throw, which is logged and gives false.
                AppConfig.TabletUpdateDelayTime = int.Parse(time) < 0 ? 2000 : int.Parse(time) * 1000;
                return true;

            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                // The finally block makes AppConfig.Save run on every path, including the early
                // returns and after a logged exception.
                AppConfig.Save();
            }
            return false;
        }

        /// <summary>
        /// Reads H49 and returns true when ShopEnv.UseFirstOrder is changed, so the caller can
        /// reload.
        /// </summary>
        private bool SetUseFirstOrder()
        {
            try
            {
                string input;
                // GetEnvSetValue's return value is not checked; only the out value is used.
                GetEnvSetValue("H49", out input);
                // Only when both the stored value and H49 are empty does input become "0", which
                // then differs from the empty stored value and is written.
                if (string.IsNullOrEmpty(AppConfig.ShopEnv.UseFirstOrder) && String.IsNullOrEmpty(input))
                    input = "0";
                // For example, stored "0" and H49 "1" store "1" and return true, while an empty
                // input leaves the stored value untouched and returns false.
                if (!string.IsNullOrEmpty(input) && !AppConfig.ShopEnv.UseFirstOrder.Equals(input))
                {
                    AppConfig.ShopEnv.UseFirstOrder = input;
                    return true; // need reload
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
            finally
            {
                // Save runs on every path through the finally block, whether or not the value
                // changed.
                AppConfig.Save();
            }
            return false; // no need reload
        }

        /// <summary>
        /// Copies H50 into ShopEnv.ProdLangOfCustReceipt, using "00" when there is no row; only
        /// that default path calls AppConfig.Save.
        /// </summary>
        private void SetProdLangOfCustReceipt()
        {
            try
            {
                string code = "H50";
                string sqlText = string.Format(@"SELECT ENV_SET_VAL
                                             From   SCD_ENVPS_T
                                             WHERE  SHOP_CD = '{0}'
                                             And    ENV_SET_CD = '{1}'", AppConfig.Shop.Code, code);
                DataTable dt;
                string errMsg;
                if (!DbManager.Instance.GetDataTable("", out dt, out errMsg, "", "", sqlText))
                {
                    LogManager.Instance.Write("환경설정[" + code + "] 조회 오류!!: " + errMsg, LogLevel.Error, TAG);
                    return;
                }
                if (dt.Rows.Count > 0)
                {
                    string env = dt.Rows[0]["ENV_SET_VAL"].ToString().Trim();
                    if (env != null)
                    {
                        AppConfig.ShopEnv.ProdLangOfCustReceipt = env;
                        return;
                    }
                }
                AppConfig.ShopEnv.ProdLangOfCustReceipt = "00";
                AppConfig.Save();
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.ToString(), LogOption.File, LogLevel.Error, TAG);
            }
        }
    }
}
