/*
 * Runs one sample exchange for a given work code. It picks or builds the request JSON, then either
 * posts it to the configured POS server through SamplePosController or, when reqPos is false,
 * looks up a stored reply in the project resources. The request and the reply or failure are
 * logged under LogOption.Sample. Resource keys are built from the work code and this method's
 * name.
 */
using GartaZa.data.model.StandardDev;
using GartaZa.Properties;
using System;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace GartaZa
{
    public class StandardTester : SamplePosController
    {
        /// <summary>
        /// POS 서버 데이터 요청 예제
        /// </summary>
        public static void GetMasterInfo(bool reqPos, string workCd, string tblNo = "001", string reqJson = "")
        {
            try
            {
                SamplePosController ctrl = new SamplePosController();
                string jsonStr;
                string refPath = string.Empty;

                ResourceManager rsc = Resources.ResourceManager;

                // 8060 builds a request with the given tblNo. 8020 and 6010 use the caller's
                // reqJson when posting, or a stored request resource otherwise. Every other code
                // builds a request with table number 001, whatever tblNo is.
                switch (workCd)
                {
                    case "8060":
                        jsonStr = StandardDataProvider.CreateReqData(workCd, tblNo);
                        break;
                    case "8020":
                    case "6010":
                        if (reqPos)
                            jsonStr = reqJson;
                        else
                        {
                            // The key is workCd, an underscore, this method's name and _Req, so
                            // for 6010 it is 6010_GetMasterInfo_Req. ResourceManager.GetString
                            // returns null when no resource has that key.
                            refPath = workCd + "_" + MethodBase.GetCurrentMethod().Name + "_Req";
                            jsonStr = rsc.GetString(refPath);
                        }
                            break;
                    default:
                        jsonStr = StandardDataProvider.CreateReqData(workCd, "001");
                        break;
                }

                if (reqPos)
                {
                    // An empty POS URL ends the call with a dialog before anything is logged.
                    if (string.IsNullOrEmpty(AppConfig.Network.PosServerUrl))
                    {
                        MessageBox.Show("POS URL을 입력하세요.");
                        return;
                    }

                    LogManager.Instance.Write("AGENT -> POS 데이터 요청 - POST: " + jsonStr, LogOption.Sample, LogLevel.Req);

                    string recvData;
                    string errMsg;

                    if (!ctrl.Request(AppConfig.Network.PosServerUrl, jsonStr, out recvData, out errMsg))
                    {
                        // The failure log names only workCd, not errMsg.
                        LogManager.Instance.Write("POS -> AGENT 데이터 수신 실패: " + workCd, LogOption.Sample, LogLevel.Resp);
                        return;
                    }
                    LogManager.Instance.Write("POS -> AGENT 데이터 수신 성공 - GET: " + recvData, LogOption.Sample, LogLevel.Resp);
                }

                else
                {
                    // In offline mode the reply key has no _Req suffix, for example
                    // 8060_GetMasterInfo. A null or empty resource is logged as a failed receive
                    // rather than thrown.
                    refPath = workCd + "_" + MethodBase.GetCurrentMethod().Name;
                    string resultData = rsc.GetString(refPath);

                    

                    LogManager.Instance.Write("AGENT -> POS 데이터 요청 - POST: " + jsonStr, LogOption.Sample, LogLevel.Req);
                    if (!string.IsNullOrEmpty(resultData))
                        LogManager.Instance.Write("POS -> AGENT 데이터 수신 성공 - GET: " + resultData, LogOption.Sample, LogLevel.Resp);
                    else
                        LogManager.Instance.Write("POS -> AGENT 데이터 수신 실패 - GET: " + "파일이 존재하지 않거나 비어있습니다.", LogOption.Sample, LogLevel.Resp);
                }
                                
            }
            catch (Exception e)
            {
                // Any exception is caught and only its message is logged, at LogLevel.Error.
                LogManager.Instance.Write(e.Message, LogOption.Sample, LogLevel.Error);
            }
            
        }

    }
}
