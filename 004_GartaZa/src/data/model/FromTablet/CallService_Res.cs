/*
 * Service-call response for an order: a header naming the order, UUID and table, plus a list of
 * entries that each repeat the order and table numbers alongside shop, POS and insert date and
 * time.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    public class CallService_Res
    {
        public string VERSION { get; set; } = "";

        public string WORK_CD { get; set; } = "";
        
        public string ORDER_NO { get; set; } = "";

        public string UUID { get; set; } = "";

        public string TBL_NO { get; set; } = "";

        public string TBL_NM { get; set; } = "";

        /// <summary>
        /// Kept separately from CALL_SVC_LIST, which is a public field rather than a property.
        /// </summary>
        public int CALL_SVC_CNT { get; set; } = 0;
        
        public List<CallService_Res_ServiceInfo> CALL_SVC_LIST = new List<CallService_Res_ServiceInfo>();
    }
    
    public class CallService_Res_ServiceInfo  {
        public string CALL_SVC_CD { get; set; } = "";

        public string CALL_SVC_NM { get; set; } = "";

        /// <summary>
        /// Quantity is an int defaulting to 0; every other entry member is a string.
        /// </summary>
        public int CALL_SVC_QTY { get; set; } = 0;

        public string ORDER_NO { get; set; } = "";
        
        public string TBL_NO { get; set; } = "";

        public string SHOP_CD { get; set; } = "";

        public string POS_NO { get; set; } = "";

        public string INS_DATE { get; set; } = "";

        public string INS_TIME { get; set; } = "";
    }
}
