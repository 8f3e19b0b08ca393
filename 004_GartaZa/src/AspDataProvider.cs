/*
 * Builds request messages as XML strings and reads response messages, all in one shape: a TSP-NVP
 * root holding a TXJM-FD element whose SRID attribute names the work code and whose RETCD
 * attribute carries the result code, then a DATA-HD header and optionally DATA-DT elements. The
 * builders fill the header from static AppConfig values and static fields on FrmLogin and FrmMain,
 * so those must be populated before a builder is called. Each builder returns doc.InnerXml and
 * logs a failure under Tag instead of throwing, keeping whatever was already attached. The readers
 * pull single attribute values out of a response.
 */
using Newtonsoft.Json;
using Nice.Com;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace GartaZa
{
    /// <summary>
    /// Holds only static members and the Tag constant, so there is no instance state; every call
    /// builds its own XmlDocument.
    /// </summary>
    public class AspDataProvider
    {
        /// <summary>
        /// Category label passed to LogManager by every catch block in this class, so all of its
        /// logged failures can be filtered together.
        /// </summary>
        public const string Tag = "AspDataProvider";

        /// <summary>
        /// ASP REQ DATA 전문 생성
        /// </summary>
        /// <param name="workCode">ASP WorkCode</param>
        public static string CreateReqData(string workCode)
        {
            // Builds one template with every header and data attribute any work code needs, then
            // the switch below removes or fills attributes for the given code; attributes left
            // unset are written with empty values.
            XmlDocument doc = new XmlDocument();
            XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlNode rootNode = doc.CreateElement("TSP-NVP");
            XmlNode paraNode = doc.CreateElement("TXJM-FD");
            rootNode.AppendChild(paraNode);

            XmlAttribute sridAtt = doc.CreateAttribute("SRID");
            XmlAttribute retcdAtt = doc.CreateAttribute("RETCD");
            // Requests start with RETCD "0000", the same value DataAspErrorCodes.SUCCESS holds
            // when CheckRespData reads a response.
            retcdAtt.Value = "0000";

            try
            {
                XmlNode headerNode = doc.CreateElement("DATA-HD");

                XmlAttribute shopcdAtt = doc.CreateAttribute("SHOP_CD");
                shopcdAtt.Value = AppConfig.Shop.Code;
                XmlAttribute posNoAtt = doc.CreateAttribute("POS_NO");
                posNoAtt.Value = AppConfig.Shop.PosNo;
                XmlAttribute mstSeqAtt = doc.CreateAttribute("MST_SEQ");
                // MST_SEQ defaults to "0"; CT010 and CT020 remove it, and TO120 drops it when it
                // clears the header.
                mstSeqAtt.Value = "0";
                XmlAttribute dataCntAtt = doc.CreateAttribute("DT_CNT");
                XmlAttribute instUserIdAtt = doc.CreateAttribute("INST_USER_ID");
                XmlAttribute instUserPwdAtt = doc.CreateAttribute("INST_USER_PWD");
                XmlAttribute posVanFgAtt = doc.CreateAttribute("POS_VAN_FG");
                XmlAttribute posVanVerAtt = doc.CreateAttribute("POS_VAN_VERSION");
                XmlAttribute instCertiKeyAtt = doc.CreateAttribute("INST_CERTI_KEY");
                XmlAttribute posVerSeqAtt = doc.CreateAttribute("POS_VER_SEQ");

                XmlNode dataNode = doc.CreateElement("DATA-DT");
                XmlAttribute lclsCdAtt = doc.CreateAttribute("LCLS_CD");
                XmlAttribute lclsNmAtt = doc.CreateAttribute("LCLS_NM");
                XmlAttribute mclsCdAtt = doc.CreateAttribute("MCLS_CD");
                XmlAttribute mclsNmAtt = doc.CreateAttribute("MCLS_NM");
                XmlAttribute sclsCdAtt = doc.CreateAttribute("SCLS_CD");
                XmlAttribute sclsNmAtt = doc.CreateAttribute("SCLS_NM");
                XmlAttribute useYnAtt = doc.CreateAttribute("USE_YN");


                // Attributes are attached before the switch assigns values; the switch changes
                // these same XmlAttribute objects, so values set later still appear in the output.
                paraNode.Attributes.Append(sridAtt);
                paraNode.Attributes.Append(retcdAtt);
                headerNode.Attributes.Append(shopcdAtt);
                headerNode.Attributes.Append(posNoAtt);
                headerNode.Attributes.Append(mstSeqAtt);
                headerNode.Attributes.Append(dataCntAtt);
                headerNode.Attributes.Append(instUserIdAtt);
                headerNode.Attributes.Append(instUserPwdAtt);
                headerNode.Attributes.Append(posVanFgAtt);
                headerNode.Attributes.Append(posVanVerAtt);
                headerNode.Attributes.Append(instCertiKeyAtt);
                headerNode.Attributes.Append(posVerSeqAtt);
                dataNode.Attributes.Append(lclsCdAtt);
                dataNode.Attributes.Append(lclsNmAtt);
                dataNode.Attributes.Append(mclsCdAtt);
                dataNode.Attributes.Append(mclsNmAtt);
                dataNode.Attributes.Append(sclsCdAtt);
                dataNode.Attributes.Append(sclsNmAtt);
                dataNode.Attributes.Append(useYnAtt);

                rootNode.AppendChild(paraNode);
                rootNode.AppendChild(headerNode);
                rootNode.AppendChild(dataNode);
                // The declaration is appended before the root so it comes first in the text; if
                // anything earlier in the try throws, neither is attached and the method returns
                // an empty string.
                doc.AppendChild(docNode);
                doc.AppendChild(rootNode);

                // An unknown work code falls to default, which leaves SRID empty and sends the
                // full template unchanged.
                switch (workCode)
                {
                    // CT010 keeps only INST_USER_ID and INST_USER_PWD from FrmLogin, POS_VAN_FG
                    // "N", POS_VAN_VERSION "S" and an empty POS_VER_SEQ; DATA-DT is dropped.
                    case "CT010":
                        sridAtt.Value = "CT010";
                        instUserIdAtt.Value = FrmLogin._INST_USER_ID;
                        instUserPwdAtt.Value = FrmLogin._INST_USER_PWD;
                        posVanFgAtt.Value = "N";
                        posVanVerAtt.Value = "S";

                        headerNode.Attributes.Remove(shopcdAtt);
                        headerNode.Attributes.Remove(posNoAtt);
                        headerNode.Attributes.Remove(mstSeqAtt);
                        headerNode.Attributes.Remove(dataCntAtt);
                        headerNode.Attributes.Remove(instCertiKeyAtt);
                        rootNode.RemoveChild(dataNode);
                        break;
                    // CT020 keeps SHOP_CD, POS_NO, INST_USER_ID, INST_CERTI_KEY from
                    // FrmMain._MACADR and POS_VER_SEQ, and drops DATA-DT.
                    case "CT020":
                        sridAtt.Value = "CT020";
                        instCertiKeyAtt.Value = FrmMain._MACADR;
                        instUserIdAtt.Value = FrmLogin._INST_USER_ID;
                        posVerSeqAtt.Value = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        
                        headerNode.Attributes.Remove(instUserPwdAtt);
                        headerNode.Attributes.Remove(posVanFgAtt);
                        headerNode.Attributes.Remove(posVanVerAtt);
                        headerNode.Attributes.Remove(mstSeqAtt);
                        headerNode.Attributes.Remove(dataCntAtt);
                        rootNode.RemoveChild(dataNode);
                        break;

                    // The MS and MU codes only set SRID, so they send the full header with MST_SEQ
                    // "0" and a DATA-DT element whose attributes are all empty.
                    case "MS000":
                        sridAtt.Value = "MS000";
                        break;
                    case "MS020":
                        sridAtt.Value = "MS020";
                        break;
                    case "MS030":
                        sridAtt.Value = "MS030";
                        break;
                    case "MS100":
                        sridAtt.Value = "MS100";
                        break;
                    case "MS110":
                        sridAtt.Value = "MS110";
                        break;
                    case "MS120":
                        sridAtt.Value = "MS120";
                        break;
                    case "MS130":
                        sridAtt.Value = "MS130";
                        break;
                    case "MS150":
                        sridAtt.Value = "MS150";
                        break;
                    case "MS160":
                        sridAtt.Value = "MS160";
                        break;
                    case "MS370":
                        sridAtt.Value = "MS370";
                        break;
                    case "MU190":
                        sridAtt.Value = "MU190";
                        break;
                    case "MU200":
                        sridAtt.Value = "MU200";
                        break;
                    case "MU210":
                        sridAtt.Value = "MU210";
                        break;
                    case "MU220":
                        sridAtt.Value = "MU220";
                        break;
                    case "MU230":
                        sridAtt.Value = "MU230";
                        break;
                    case "MU240":
                        sridAtt.Value = "MU240";
                        break;
                    case "MU250":
                        sridAtt.Value = "MU250";
                        break;
                    case "MU260":
                        sridAtt.Value = "MU260";
                        break;
                    case "MU270":
                        sridAtt.Value = "MU270";
                        break;
                    case "MU400":
                        sridAtt.Value = "MU400";
                        break;
                    // TO010 to TO030 send the full template, including DATA-DT, with SRID set to
                    // the code.
                    case "TO010":
                        sridAtt.Value = "TO010";
                        dataCntAtt.Value = "";
                        lclsCdAtt.Value = "";
                        lclsNmAtt.Value = "";
                        useYnAtt.Value = "";

                        break;
                    case "TO020":
                        sridAtt.Value = "TO020";
                        dataCntAtt.Value = "";
                        lclsCdAtt.Value = "";
                        mclsCdAtt.Value = "";
                        mclsNmAtt.Value = "";
                        useYnAtt.Value = "";


                        break;
                    case "TO030":
                        sridAtt.Value = "TO030";
                        dataCntAtt.Value = "";
                        lclsCdAtt.Value = "";
                        mclsCdAtt.Value = "";
                        sclsCdAtt.Value = "";
                        sclsNmAtt.Value = "";
                        useYnAtt.Value = "";

                        break;

                    // TO120 swaps the header for a shop registration set: DATA-DT is removed and
                    // RemoveAll clears every header attribute, so SHOP_CD and POS_NO are
                    // re-appended with the values assigned above before the new attributes.
                    case "TO120":
                        sridAtt.Value = "TO120";
                        rootNode.RemoveChild(dataNode);
                        headerNode.RemoveAll();
                        headerNode.Attributes.Append(shopcdAtt);
                        headerNode.Attributes.Append(posNoAtt);

                        XmlAttribute posShopCdAtt = doc.CreateAttribute("POS_SHOP_CD");
                        posShopCdAtt.Value = AppConfig.Shop.OkposShopCd;
                        headerNode.Attributes.Append(posShopCdAtt);

                        XmlAttribute posShopNmAtt = doc.CreateAttribute("POS_SHOP_NM");
                        posShopNmAtt.Value = AppConfig.PosShopNm;
                        headerNode.Attributes.Append(posShopNmAtt);

                        XmlAttribute posCorpFgAtt = doc.CreateAttribute("POS_CORP_FG");
                        posCorpFgAtt.Value = AppConfig.ShopEnv.PosType;
                        headerNode.Attributes.Append(posCorpFgAtt);

                        XmlAttribute bizNoAtt = doc.CreateAttribute("BIZ_NO");
                        bizNoAtt.Value = AppConfig.Shop.BizNo;
                        headerNode.Attributes.Append(bizNoAtt);

                        // The VAN and terminal attributes and TABLET_CNT are appended with no
                        // value, so they appear empty in the message.
                        XmlAttribute vanCdAtt = doc.CreateAttribute("VAN_CD");
                        headerNode.Attributes.Append(vanCdAtt);

                        XmlAttribute vanTermNoAtt = doc.CreateAttribute("VAN_TERM_NO");
                        headerNode.Attributes.Append(vanTermNoAtt);

                        XmlAttribute cashVanCdAtt = doc.CreateAttribute("CASH_VAN_CD");
                        headerNode.Attributes.Append(cashVanCdAtt);

                        XmlAttribute cashVanTermNoAtt = doc.CreateAttribute("CASH_VAN_TERM_NO");
                        headerNode.Attributes.Append(cashVanTermNoAtt);

                        XmlAttribute tabletCntAtt = doc.CreateAttribute("TABLET_CNT");
                        headerNode.Attributes.Append(tabletCntAtt);

                        XmlAttribute shopUseYnAtt = doc.CreateAttribute("USE_YN");
                        // This USE_YN is a new header attribute set to "Y", separate from the
                        // DATA-DT USE_YN that left with its element.
                        shopUseYnAtt.Value = "Y";
                        headerNode.Attributes.Append(shopUseYnAtt);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // After a logged failure the method still returns whatever had been attached to
                // doc by then.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, new[] { Tag });
            }

            string reqData = doc.InnerXml;
            return reqData;
        }


        /// <summary>
        /// Parses doc and returns the attribute named key on the TXJM-FD child of the TSP-NVP root,
        /// for example "0000" for key "RETCD" on a response with RETCD="0000". Returns an empty
        /// string if the root has another name or the attribute is absent, and also, after logging,
        /// if parsing fails or TXJM-FD is missing.
        /// </summary>
        public static string GetAspRetcd(string doc, string key)
        {
            string result = "";

            try
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(doc);

                // An XML document has a single root, so this loop runs at most once.
                foreach (XmlNode node in xml.SelectNodes("/TSP-NVP"))
                {
                    result = node["TXJM-FD"].GetAttribute(key);
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, new[] { Tag });
            }

            return result;
        }

        /// <summary>
        /// Returns the value of the attribute named key on the given node. Nothing is caught here:
        /// if the node lacks that attribute, the indexer yields null and the .Value access throws
        /// to the caller.
        /// </summary>
        public static string GetInstShopLst(XmlNode doc, string key)
        {
            return doc.Attributes[key].Value;
        }

        /// <summary>
        /// XML 생성
        /// </summary>
        /// <param name="aspWorkCode">ASP WorkCode</param>
        /// <param name="dataTable">정보를 가진 데이터 테이블</param>
        /// <param name="lastSeq">전송차수</param>
        /// <param name="dataCnt">데이터 수</param>
        /// <param name="updDate">데이터 수정일</param>
        public static string CreateMstReqData(string aspWorkCode, DataTable dataTable, int lastSeq = -1, int dataCnt = -1, string updDate = "")
        {
            // Unlike CreateReqData, this adds only the attributes asked for: SRID comes straight
            // from aspWorkCode, and MST_SEQ, DATA_CNT and UPD_DT are added only when their
            // arguments differ from -1, -1 and "". For example lastSeq 5, dataCnt 0 and no updDate
            // give MST_SEQ="5", DATA_CNT="0" and no UPD_DT.
            XmlDocument doc = new XmlDocument();

            XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(docNode);

            // Master Sync API TAG
            XmlNode rootNode = doc.CreateElement("TSP-NVP");
            // The root and TXJM-FD are attached before the try, so even if the header step fails
            // the result still holds SRID and RETCD.
            doc.AppendChild(rootNode);

            // Para area TAG
            XmlNode paraNode = doc.CreateElement("TXJM-FD");
            rootNode.AppendChild(paraNode);

            XmlAttribute sridAtt = doc.CreateAttribute("SRID");
            sridAtt.Value = aspWorkCode;
            paraNode.Attributes.Append(sridAtt);

            XmlAttribute retcdAtt = doc.CreateAttribute("RETCD");
            retcdAtt.Value = "0000";
            paraNode.Attributes.Append(retcdAtt);

            try
            {
                //header TAG
                XmlNode headerNode = doc.CreateElement("DATA-HD");
                rootNode.AppendChild(headerNode);

                XmlAttribute shopcdAtt = doc.CreateAttribute("SHOP_CD");
                shopcdAtt.Value = AppConfig.Shop.Code;
                headerNode.Attributes.Append(shopcdAtt);

                XmlAttribute posNoAtt = doc.CreateAttribute("POS_NO");
                posNoAtt.Value = AppConfig.Shop.PosNo;
                headerNode.Attributes.Append(posNoAtt);

                // Zero is a valid sequence and is sent; only negative values skip the attribute.
                if (lastSeq > -1)
                {
                    XmlAttribute mstSeqAtt = doc.CreateAttribute("MST_SEQ");
                    mstSeqAtt.Value = Util.ToString(lastSeq);
                    headerNode.Attributes.Append(mstSeqAtt);
                }

                if (dataCnt > -1)
                {
                    XmlAttribute dataCntAtt = doc.CreateAttribute("DATA_CNT");
                    dataCntAtt.Value = Util.ToString(dataCnt);
                    headerNode.Attributes.Append(dataCntAtt);
                }

                // Only the exact empty string skips UPD_DT; a null updDate is not equal to "" and
                // reaches Util.ToString.
                if (updDate != "")
                {
                    XmlAttribute udtDtAtt = doc.CreateAttribute("UPD_DT");
                    udtDtAtt.Value = Util.ToString(updDate);
                    headerNode.Attributes.Append(udtDtAtt);
                }

                //data TAG
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    var nodes = Util.DataTableToXmlNodes(doc, dataTable, "DATA-DT");
                    foreach (XmlNode node in nodes)
                    {
                        rootNode.AppendChild(node);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, new[] { Tag });
            }

            string msgData = doc.InnerXml;
            return msgData;
        }

        /// <summary>
        /// Accepts any object, serializes it with Json.NET and converts the JSON back into a
        /// DataTable before delegating. The delegate catches its own errors, so this catch covers
        /// serialization and conversion; then the result is string.Empty rather than a partial
        /// message.
        /// </summary>
        public static string CreateMstReqData(string aspWorkCode, object objDataTable, int lastSeq = -1, int dataCnt = -1, string updDate = "")
        {
            try
            {
                return CreateMstReqData(aspWorkCode, Util.JsonToDataTable(JsonConvert.SerializeObject(objDataTable)), lastSeq, dataCnt, updDate);
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, new[] { Tag });
            }

            return string.Empty;
        }

        public static string CreateLogData(string logMsg)
        {
            // Builds a TO080 message whose header holds shop code, POS number,
            // AppConfig.Network.PosServIp, FrmMain._MACADR, today's local date and the given text.
            // LOG_DATE uses the pattern yyyyMMdd, eight digits with no separators. logMsg goes
            // into an attribute value, so InnerXml escapes characters such as & and <.
            XmlDocument doc = new XmlDocument();

            XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(docNode);

            XmlNode rootNode = doc.CreateElement("TSP-NVP");
            doc.AppendChild(rootNode);

            // Para area TAG
            XmlNode paraNode = doc.CreateElement("TXJM-FD");
            rootNode.AppendChild(paraNode);

            XmlAttribute sridAtt = doc.CreateAttribute("SRID");
            sridAtt.Value = "TO080";
            paraNode.Attributes.Append(sridAtt);

            XmlAttribute retcdAtt = doc.CreateAttribute("RETCD");
            retcdAtt.Value = "0000";
            paraNode.Attributes.Append(retcdAtt);

            try
            {
                //header TAG
                XmlNode headerNode = doc.CreateElement("DATA-HD");
                rootNode.AppendChild(headerNode);

                XmlAttribute shopcdAtt = doc.CreateAttribute("SHOP_CD");
                shopcdAtt.Value = AppConfig.Shop.Code;
                headerNode.Attributes.Append(shopcdAtt);

                XmlAttribute posNoAtt = doc.CreateAttribute("POS_NO");
                posNoAtt.Value = AppConfig.Shop.PosNo;
                headerNode.Attributes.Append(posNoAtt);

                XmlAttribute posIpAtt = doc.CreateAttribute("POS_IP");
                posIpAtt.Value = AppConfig.Network.PosServIp;
                headerNode.Attributes.Append(posIpAtt);

                XmlAttribute macAttribute = doc.CreateAttribute("MAC_ADDRESS");
                macAttribute.Value = FrmMain._MACADR;
                headerNode.Attributes.Append(macAttribute);

                XmlAttribute logDateAtt = doc.CreateAttribute("LOG_DATE");
                logDateAtt.Value = DateTime.Now.ToString("yyyyMMdd");
                headerNode.Attributes.Append(logDateAtt);

                XmlAttribute logDataAtt = doc.CreateAttribute("LOG_DATA");
                logDataAtt.Value = logMsg;
                headerNode.Attributes.Append(logDataAtt);
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, new[] { Tag });
            }

            return doc.InnerXml;
        }

        public static bool CheckRespData(string rdata, out XmlDocument doc)
        {
            // doc is assigned before the try so the out parameter is always set. Returns true only
            // when TSP-NVP/TXJM-FD exists and its RETCD equals DataAspErrorCodes.SUCCESS; any
            // other code returns false with doc still loaded for the caller to read, while
            // malformed XML or a missing element or attribute is logged and also returns false.
            doc = new XmlDocument();
            try
            {
                doc.LoadXml(rdata);

                //0. RETCD 체크
                if (doc.SelectSingleNode("TSP-NVP/TXJM-FD").Attributes["RETCD"].Value == DataAspErrorCodes.SUCCESS)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, new[] { Tag });
            }

            return false;
        }


    }

}
