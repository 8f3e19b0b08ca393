/*
 * Maps a short code string to a fixed "P" code through one case-sensitive string switch, and any
 * unmatched code gives "P99".
 */
using System;

namespace GartaZa.common
{
    public static class VanCrdCdConverter
    {
        public const string Tag = "VanCrdCdConverter";
        /// <summary>
        /// Several inputs share one output: "AP" and "ALP" both return "P01", and "PV", "RF" and
        /// "NVP" all return "P07". Matching is exact, so "ap" or " AP" returns "P99".
        /// </summary>
        public static string GetCode(string vanCd)
        {
            try
            {
                switch (vanCd)
                {
                    case "AP":
                    case "ALP":
                        return "P01";
                    case "WP":
                    case "WEP":
                        return "P02";
                    case "TF":
                    case "APP":
                        return "P03";
                    case "PB":
                    case "EMQ":
                        return "P04";
                    case "KKO":
                        return "P05";
                    case "3F":
                    case "LPY":
                        return "P06";
                    case "PV":
                    case "RF":
                    case "NVP":
                        return "P07";
                    case "2F": 
                    case "9K":
                    case "SGP":
                        return "P08";
                    case "ZP":
                    case "ZRP":
                        return "P09";
                    case "HF":
                        return "P10";
                    case "DG":
                        return "P11";
                    case "KK": 
                        return "P12";
                    // A null vanCd also lands here, because a C# switch on a null string matches
                    // no case label and takes default.
                    default:
                        return "P99";
                }

            }
            catch (Exception ex)
            {
                // If an exception is caught, its message is written to the file log at Error level
                // under Tag, and the method then returns string.Empty instead of a P code.
                LogManager.Instance.Write(ex.Message, LogOption.File, LogLevel.Error, Tag);
            }
            return string.Empty;
        }
    }
}
