/*
 * Internal request with three strings and no initializers, so each starts null.
 */
namespace GartaZa.data.model.FromTablet
{
    internal class ChangeStockEnvInfo_Req
    {
        public string INIT_TYPE { get; set; }
        public string RESET_TIME { get; set; }
        public string CUR_QTY_DISP_YN { get; set; }
    }
}
