/*
 * Internal response echoing the three stock settings of ChangeStockEnvInfo_Req, here initialized
 * to empty strings, with work code and error code preset and version left empty.
 */
namespace GartaZa.data.model.FromTablet
{
    internal class GetStockEnvInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "N721";

        
        public string ERROR_CD { get; set; } = "E0000";
        public string ERROR_MSG { get; set; } = "";
        public string INIT_TYPE { get; set; } = "";
        public string RESET_TIME { get; set; } = "";
        public string CUR_QTY_DISP_YN { get; set; } = "";
    }

}
