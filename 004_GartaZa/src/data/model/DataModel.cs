/*
 * Declares the request and response shapes the program passes around, mostly as _Req and _Res
 * pairs per operation, with child classes for nested lists. They hold no logic. Most string
 * members default to "" and most lists start empty, so a new object has no nulls there; classes or
 * members without initializers stay null until set. Several responses pair a count member with a
 * list, and nothing here keeps the two in step. Some lists are public fields rather than
 * properties, and classes declared without an access modifier are internal to the assembly.
 */
using System.Collections.Generic;

namespace GartaZa.data.model
{
    /// <summary>
    /// Holds only WORK_CD, with no VERSION member unlike most requests here.
    /// </summary>
    public class AdvInfo_Req
    {
        public string WORK_CD { get; set; } = "";
    }

    /// <summary>
    /// ADVHD_CNT is stored separately from ADVHD_LIST, so the list's own Count is what gives the
    /// number of entries actually present. ADVHD_LIST is a field, not a property.
    /// </summary>
    public class AdvInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public int ADVHD_CNT { get; set; } = 0;
        public List<AdvInfo_Res_AdvHd> ADVHD_LIST = new List<AdvInfo_Res_AdvHd>();
    }

    /// <summary>
    /// Unlike most classes here, none of its strings has an initializer, so any member not filled
    /// stays null. ADVDT_LIST still starts empty.
    /// </summary>
    public class AdvInfo_Res_AdvHd
    {
        public string SHOP_CD { get; set; }
        public string GRP_SEQ { get; set; }
        public string ADV_TYPE_CD { get; set; }
        public string GRP_REMARK { get; set; }
        public string START_DATE { get; set; }
        public string END_DATE { get; set; }
        public string USE_YN { get; set; }
        public string CORP_CD { get; set; }
        public int ADVDT_CNT { get; set; }

        /// <summary>
        /// Each child also has its own GRP_SEQ member, and nothing here checks that it matches this
        /// one.
        /// </summary>
        public List<AdvInfo_Res_AdvDt> ADVDT_LIST = new List<AdvInfo_Res_AdvDt>();
    }

    /// <summary>
    /// Times, durations and FILE_SIZE are all strings, so any numeric or time use needs parsing by
    /// the caller, and every member starts null.
    /// </summary>
    public class AdvInfo_Res_AdvDt
    {
        public string GRP_SEQ { get; set; }
        public string SEQ { get; set; }
        public string ADV_KIND_CD { get; set; }
        public string ADV_REMARK { get; set; }
        public string START_TIME { get; set; }
        public string END_TIME { get; set; }
        public string DISPLAY_TIME { get; set; }
        public string FILE_URL { get; set; }
        public string FILE_NAME { get; set; }
        public string FILE_SIZE { get; set; }
        public string URL { get; set; }
        public string USE_YN { get; set; }
    }

    /// <summary>
    /// Internal, so only code in this assembly can use it.
    /// </summary>
    class ASPShopLoginInfo_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string TABLET_ID { get; set; } = "";
        public string TABLET_TYPE { get; set; } = "";
    }

    /// <summary>
    /// LOGIN_ID and LOGIN_PWD are ordinary string properties defaulting to "".
    /// </summary>
    class ASPShopLoginInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public string LOGIN_ID { get; set; } = "";
        public string LOGIN_PWD { get; set; } = "";
    }

    /// <summary>
    /// Carries ORDER_NO besides VERSION and WORK_CD, with no error members.
    /// </summary>
    public class CallServiceConfirm_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
    }

    /// <summary>
    /// CallNotificationFormManager reads TBL_NM, ORDER_NO and CALL_SVC_LIST from this class and
    /// matches close requests by ORDER_NO. CALL_SVC_CNT has no initializer, so it defaults to 0
    /// whatever the list holds.
    /// </summary>
    public class CallService_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string TBL_NM { get; set; } = "";
        public int CALL_SVC_CNT { get; set; }
        public List<CallService_Res_ServiceInfo> CALL_SVC_LIST = new List<CallService_Res_ServiceInfo>();
        public string ORDER_NO { get; set; } = "";
    }

    /// <summary>
    /// The notification window parses INS_DATE and INS_TIME only when they are at least 8 and 6
    /// characters long, as year-month-day digits and hour-minute-second pairs. The "" defaults fail
    /// that check and fall back to the current time. CALL_SVC_QTY is shown as a quantity in the
    /// plain notification and as a formatted price in the cash one.
    /// </summary>
    public class CallService_Res_ServiceInfo
    {
        public string CALL_SVC_CD { get; set; } = "";
        public string CALL_SVC_NM { get; set; } = "";
        public int CALL_SVC_QTY { get; set; }
        public string ORDER_NO { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string SHOP_CD { get; set; } = "";
        public string POS_NO { get; set; } = "";
        public string INS_DATE { get; set; } = "";
        public string INS_TIME { get; set; } = "";
    }

    /// <summary>
    /// Its nested ITEMINFO and SETITEMINFO share names with those in MetaPreOrderInfo_Req but are
    /// separate types, so values must be copied member by member between them.
    /// </summary>
    class MetaOrderInfo_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public int TOT_INWON { get; set; } = 0;
        public int ITEM_CNT { get; set; } = 0;
        public string PRINT_YN { get; set; } = "";
        public string USER_PRINT_YN { get; set; } = "";
        public string PRINT_ORDER_NO { get; set; } = "";
        public string SALE_DATE { get; set; } = "";
        /// <summary>
        /// Unlike most response lists in this file, this is a settable property that starts as an
        /// empty list.
        /// </summary>
        public List<ITEMINFO> ITEM_INFO { get; set; } = new List<ITEMINFO>();

        /// <summary>
        /// SETITEM_CNT is stored separately from the SETITEM_INFO list and is not derived from it.
        /// </summary>
        public class ITEMINFO
        {
            public int ITEM_SEQ { get; set; }
            public string ITEM_CD { get; set; } = "";
            public string ITEM_NM { get; set; } = "";
            public int ITEM_QTY { get; set; } = 0;
            public int ITEM_AMT { get; set; } = 0;
            public int ITEM_VAT { get; set; } = 0;
            public int ITEM_DC { get; set; } = 0;
            public string ITEM_CANCEL_YN { get; set; } = "";
            public int SETITEM_CNT { get; set; } = 0;
            public string ITEM_GB { get; set; } = "";
            public string ITEM_MSG { get; set; } = "";
            public List<SETITEMINFO> SETITEM_INFO { get; set; } = new List<SETITEMINFO>();
        }

        /// <summary>
        /// Has an ITEM_SEQ member like ITEMINFO, plus SET_SEQ and GROUP_NO. Amount members are ints
        /// defaulting to 0.
        /// </summary>
        public class SETITEMINFO
        {
            public int ITEM_SEQ { get; set; }
            public int SET_SEQ { get; set; }
            public string GROUP_NO { get; set; } = "";
            public string PROD_I_CD { get; set; } = "";
            public string PROD_I_NM { get; set; } = "";
            public int QTY { get; set; } = 0;
            public int AMT { get; set; } = 0;
            public int VAT { get; set; } = 0;
            public int DCM_AMT { get; set; } = 0;
            public int DC_AMT { get; set; } = 0;
        }
    }

    /// <summary>
    /// ITEM_INFO is a public field, and ITEM_CNT is kept separately from it.
    /// </summary>
    public class MetaOrderInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public int ITEM_CNT { get; set; } = 0;
        public List<MetaOrderInfo_Res_ItemInfo> ITEM_INFO = new List<MetaOrderInfo_Res_ItemInfo>();
    }

    /// <summary>
    /// Compared with the request's ITEMINFO, it adds ITEM_UPD_DT, ITEM_ORDER_NO and
    /// POS_ITEM_ORDER_NO and has no ITEM_GB or ITEM_MSG.
    /// </summary>
    public class MetaOrderInfo_Res_ItemInfo
    {
        public int ITEM_SEQ { get; set; }
        public string ITEM_CD { get; set; } = "";
        public string ITEM_NM { get; set; } = "";
        public int ITEM_QTY { get; set; } = 0;
        public int ITEM_AMT { get; set; } = 0;
        public int ITEM_VAT { get; set; } = 0;
        public int ITEM_DC { get; set; } = 0;
        public string ITEM_CANCEL_YN { get; set; } = "";
        public int SETITEM_CNT { get; set; } = 0;
        public string ITEM_UPD_DT { get; set; } = "";
        public string ITEM_ORDER_NO { get; set; } = "";
        public string POS_ITEM_ORDER_NO { get; set; } = "";
        public List<MetaOrderInfo_Res_SetItemInfo> SETITEM_INFO = new List<MetaOrderInfo_Res_SetItemInfo>();
    }

    /// <summary>
    /// Compared with the request's SETITEMINFO, it adds SDA_CD and UPD_DT and has no GROUP_NO,
    /// DCM_AMT or DC_AMT.
    /// </summary>
    public class MetaOrderInfo_Res_SetItemInfo
    {
        public int ITEM_SEQ { get; set; }
        public int SET_SEQ { get; set; }
        public string PROD_I_CD { get; set; } = "";
        public string PROD_I_NM { get; set; } = "";
        public int QTY { get; set; } = 0;
        public int AMT { get; set; } = 0;
        public int VAT { get; set; } = 0;
        public string SDA_CD { get; set; } = "";
        public string UPD_DT { get; set; } = "";
    }

    /// <summary>
    /// Extends the member set of MetaOrderInfo_Req with ORDER_STATUS, CANCEL_YN, the TOTAL_
    /// amounts, PAYMENT_CNT, PREPAYMENT_YN and a PAYMENT_INFO list.
    /// </summary>
    class MetaPreOrderInfo_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string ORDER_STATUS { get; set; } = "";
        public string CANCEL_YN { get; set; } = "";
        public int TOTAL_AMT { get; set; } = 0;
        public int TOTAL_VAT { get; set; } = 0;
        public int TOTAL_DC { get; set; } = 0;
        public int TOT_INWON { get; set; } = 0;
        public int ITEM_CNT { get; set; } = 0;
        public int PAYMENT_CNT { get; set; } = 0;
        public string PRINT_YN { get; set; } = "";
        public string USER_PRINT_YN { get; set; } = "";
        public string PRINT_ORDER_NO { get; set; } = "";
        /// <summary>
        /// The only flag in this class that defaults to "N" rather than "".
        /// </summary>
        public string PREPAYMENT_YN { get; set; } = "N";
        public string SALE_DATE { get; set; } = "";
        public List<ITEMINFO> ITEM_INFO { get; set; } = new List<ITEMINFO>();
        /// <summary>
        /// PAYMENT_CNT is set independently of this list's length.
        /// </summary>
        public List<PAYMENTINFO> PAYMENT_INFO { get; set; } = new List<PAYMENTINFO>();

        /// <summary>
        /// Apart from PAY_SEQ, PAY_AMT and PAY_VAT, every member is a string defaulting to "".
        /// PAY_SEQ has no initializer and so starts at 0.
        /// </summary>
        public class PAYMENTINFO
        {
            public int PAY_SEQ { get; set; }
            public string PAY_KIND { get; set; } = "";
            public int PAY_AMT { get; set; } = 0;
            public int PAY_VAT { get; set; } = 0;
            public string PAY_APV_NO { get; set; } = "";
            public string PAY_APV_DATE { get; set; } = "";
            public string PAY_CARD_NO { get; set; } = "";
            public string PAY_UPD_DT { get; set; } = "";
            public string PAY_CANCEL_YN { get; set; } = "";
            public string PAY_CARD_TYPE { get; set; } = "";
            public string PAY_CARD_MONTH { get; set; } = "";
            public string PAY_VALID_TERM { get; set; } = "";
            public string PAY_CRDCP_CD { get; set; } = "";
            public string PAY_ISS_CRDCP_CD { get; set; } = "";
            public string PAY_ISS_CRDCP_NM { get; set; } = "";
            public string PAY_PUR_CRDCP_CD { get; set; } = "";
            public string PAY_PUR_CRDCP_NM { get; set; } = "";
            public string PAY_VAN_TERM_NO { get; set; } = "";
            public string PAY_VAN_SLIP_NO { get; set; } = "";
            public string PAY_CRDCP_TERM_NO { get; set; } = "";
            public string CARD_IN_FG { get; set; } = "";
        }

        /// <summary>
        /// Same members as MetaOrderInfo_Req.ITEMINFO, but a distinct type that cannot be assigned
        /// to it.
        /// </summary>
        public class ITEMINFO
        {
            public int ITEM_SEQ { get; set; }
            public string ITEM_CD { get; set; } = "";
            public string ITEM_NM { get; set; } = "";
            public int ITEM_QTY { get; set; } = 0;
            public int ITEM_AMT { get; set; } = 0;
            public int ITEM_VAT { get; set; } = 0;
            public int ITEM_DC { get; set; } = 0;
            public string ITEM_CANCEL_YN { get; set; } = "";
            public int SETITEM_CNT { get; set; } = 0;
            public string ITEM_GB { get; set; } = "";
            public string ITEM_MSG { get; set; } = "";
            public List<SETITEMINFO> SETITEM_INFO { get; set; } = new List<SETITEMINFO>();
        }

        /// <summary>
        /// Same members as MetaOrderInfo_Req.SETITEMINFO, again as a separate type.
        /// </summary>
        public class SETITEMINFO
        {
            public int ITEM_SEQ { get; set; }
            public int SET_SEQ { get; set; }
            public string GROUP_NO { get; set; } = "";
            public string PROD_I_CD { get; set; } = "";
            public string PROD_I_NM { get; set; } = "";
            public int QTY { get; set; } = 0;
            public int AMT { get; set; } = 0;
            public int VAT { get; set; } = 0;
            public int DCM_AMT { get; set; } = 0;
            public int DC_AMT { get; set; } = 0;
        }
    }

    public class MetaShopInfo_Req
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        /// <summary>
        /// Defaults to "NICE" rather than "", so an instance carries that value unless the caller
        /// overwrites it.
        /// </summary>
        public string ACCESS_CODE { get; set; } = "NICE";
    }

    public class MetaShopInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public string STORE_IDX { get; set; } = "";
        public string STORE_NM { get; set; } = "";
        public string BIZ_NO { get; set; } = "";
        /// <summary>
        /// VAN_CNT is a string while VAN_INFO is a list field, and the two are not linked.
        /// </summary>
        public string VAN_CNT { get; set; } = "";
        public List<MetaShopInfo_Res_Van_Info> VAN_INFO = new List<MetaShopInfo_Res_Van_Info>();
    }

    /// <summary>
    /// Every member, USE_YN included, is a string defaulting to "".
    /// </summary>
    public class MetaShopInfo_Res_Van_Info
    {
        public string POS_NO { get; set; } = "";
        public string VAN_CODE { get; set; } = "";
        public string VAN_NAME { get; set; } = "";
        public string CREDIT_CATID { get; set; } = "";
        public string CASH_CATID { get; set; } = "";
        public string TM_NO { get; set; } = "";
        public string SERIAL_NO { get; set; } = "";
        public string USE_YN { get; set; } = "";
    }

    /// <summary>
    /// Uses COMMAND, DIRECTION, EXTERNAL_CODE, CONN_KEY and SHOP_CD instead of VERSION. Its payload
    /// sits in DATA, a single object that starts non-null.
    /// </summary>
    public class OkOrderInfo_Req
    {
        public string WORK_CD { get; set; } = "";
        public string COMMAND { get; set; } = "";
        public string DIRECTION { get; set; } = "";
        public string EXTERNAL_CODE { get; set; } = "";
        public string CONN_KEY { get; set; } = "";
        public string SHOP_CD { get; set; } = "";
        public OkOrderInfo_Req_Data DATA = new OkOrderInfo_Req_Data();
    }

    public class OkOrderInfo_Req_Data
    {
        public string TABLE_CD { get; set; } = "";
    }

    /// <summary>
    /// Reports status in RESULT_CODE and RESULT_MSG rather than ERROR_CD and ERROR_MSG. Here DATA
    /// is a list, whereas the request's DATA is one object.
    /// </summary>
    public class OkOrderInfo_Res
    {
        public string COMMAND { get; set; } = "";
        public string DIRECTION { get; set; } = "";
        public string EXTERNAL_CODE { get; set; } = "";
        public string RESULT_CODE { get; set; } = "";
        public string RESULT_MSG { get; set; } = "";

        public List<OkOrderInfo_Res_Data> DATA = new List<OkOrderInfo_Res_Data>();
    }

    public class OkOrderInfo_Res_Data
    {
        public string TABLE_CD { get; set; } = "";
        public string EXTERNAL_ORDER_NO { get; set; } = "";
        public string ORDER_NO { get; set; } = "";

        /// <summary>
        /// ORDER_INFO is a public field that starts empty.
        /// </summary>
        public List<OkOrderInfo_Res_OrderInfo> ORDER_INFO = new List<OkOrderInfo_Res_OrderInfo>();
    }

    /// <summary>
    /// Every amount and count here is a string, unlike the int amounts in the Meta classes, so
    /// arithmetic needs parsing first.
    /// </summary>
    public class OkOrderInfo_Res_OrderInfo
    {
        public string PROD_CD { get; set; } = "";
        public string PROD_AMT { get; set; } = "";
        public string DCM_AMT { get; set; } = "";
        public string DC_AMT { get; set; } = "";
        public string POINT_AMT { get; set; } = "";
        public string TAX_AMT { get; set; } = "";
        public string NOTAX_AMT { get; set; } = "";
        public string PROD_CNT { get; set; } = "";
        public string PROD_TYPE { get; set; } = "";
        public string SDS_PTCD { get; set; } = "";
        public string SDS_GRPCD { get; set; } = "";
        public string SDS_CLSCD { get; set; } = "";
        public string SDS_CD { get; set; } = "";
        public string SDA_CLSCD { get; set; } = "";
        public string SDA_CD { get; set; } = "";
        public string SDS_ORG_DTL_NO { get; set; } = "";
    }

    /// <summary>
    /// Same envelope as OkOrderInfo_Req, with the policy flags held in a DATA object that starts
    /// non-null.
    /// </summary>
    public class OkSetPolicy_Req
    {
        public string WORK_CD { get; set; } = "";
        public string COMMAND { get; set; } = "";
        public string DIRECTION { get; set; } = "";
        public string EXTERNAL_CODE { get; set; } = "";
        public string CONN_KEY { get; set; } = "";
        public string SHOP_CD { get; set; } = "";
        public OkSetPolicy_Req_Data DATA = new OkSetPolicy_Req_Data();
    }

    public class OkSetPolicy_Req_Data
    {
        public string SALE_CANCEL_OPTION { get; set; } = "";
        public string SALE_CANCEL_USE_YN { get; set; } = "";
        public string PRINT_USE_YN { get; set; } = "";
    }

    /// <summary>
    /// Has no DATA member and carries only the result code and message with the envelope.
    /// </summary>
    public class OkSetPolicy_Res
    {
        public string COMMAND { get; set; } = "";
        public string DIRECTION { get; set; } = "";
        public string EXTERNAL_CODE { get; set; } = "";
        public string RESULT_CODE { get; set; } = "";
        public string RESULT_MSG { get; set; } = "";
    }

    /// <summary>
    /// Internal; besides the error members it carries only ORDER_NO.
    /// </summary>
    class OrderConfirmInfo_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
    }

    /// <summary>
    /// The field ITEM_INFO has the same name as its element type, the top-level ITEM_INFO class,
    /// which is a different type from the nested classes above.
    /// </summary>
    class OrderInfoByTable_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public int ITEM_CNT { get; set; } = 0;
        public List<ITEM_INFO> ITEM_INFO = new List<ITEM_INFO>();
    }

    public class ITEM_INFO
    {
        public int ITEM_SEQ { get; set; }
        public string ITEM_CD { get; set; } = "";
        public string ITEM_NM { get; set; } = "";
        public int ITEM_QTY { get; set; } = 0;
        public int ITEM_AMT { get; set; } = 0;
        public int ITEM_VAT { get; set; } = 0;
        public int ITEM_DC { get; set; } = 0;
        public string ITEM_CANCEL_YN { get; set; } = "";
        public int SETITEM_CNT { get; set; } = 0;
        public string ITEM_UPD_DT { get; set; } = "";
        public string ITEM_ORDER_NO { get; set; } = "";
        public string POS_ITEM_ORDER_NO { get; set; } = "";
        /// <summary>
        /// Has no initializer, so it is null until set, unlike the nested lists elsewhere in this
        /// file. Check it before iterating.
        /// </summary>
        public List<SETITEM_INFO> SETITEM_INFO { get; set; }
    }

    /// <summary>
    /// Like MetaOrderInfo_Res_SetItemInfo but without SDA_CD.
    /// </summary>
    public class SETITEM_INFO
    {
        public int ITEM_SEQ { get; set; }
        public int SET_SEQ { get; set; }
        public string PROD_I_CD { get; set; } = "";
        public string PROD_I_NM { get; set; } = "";
        public int QTY { get; set; } = 0;
        public int AMT { get; set; } = 0;
        public int VAT { get; set; } = 0;
        public string UPD_DT { get; set; } = "";
    }

    class OrderListByCash
    {
        /// <summary>
        /// VERSION and WORK_CD default to "0010" and "N541" instead of "", so a new instance
        /// already carries those codes.
        /// </summary>
        public string VERSION { get; set; } = "0010";
        public string WORK_CD { get; set; } = "N541";
        public string ERROR_CD { get; set; } = "";
        public string ERROR_MSG { get; set; } = "";
        public int ORDER_CNT { get; set; } = 0;
        public List<ORDER_LIST_BY_CASH> ORDER_LIST { get; set; } = new List<ORDER_LIST_BY_CASH>();
    }

    /// <summary>
    /// EXP_PAY_AMT is an int here, while PayByCash_Res declares a member of the same name as a
    /// double.
    /// </summary>
    public class ORDER_LIST_BY_CASH
    {
        public string ORDER_NO { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string TBL_NM { get; set; } = "";
        public int EXP_PAY_AMT { get; set; }
        public string PAY_CARD_NO { get; set; } = "";
        public string PAY_STATUS { get; set; } = "";
        public string TABLET_IP { get; set; } = "";
        public string INS_DT { get; set; } = "";
        public string UPD_DT { get; set; } = "";
    }

    class PayByCash_Res
    {
        public string VERSION { get; set; } = "";
        public string WORK_CD { get; set; } = "";
        public string ORDER_NO { get; set; } = "";
        public string TBL_NO { get; set; } = "";
        public string TBL_NM { get; set; } = "";
        /// <summary>
        /// A double, unlike the int EXP_PAY_AMT in ORDER_LIST_BY_CASH, so converting between the
        /// two needs an explicit cast that drops any fraction.
        /// </summary>
        public double EXP_PAY_AMT { get; set; } = 0;
        public string PAY_CARD_NO { get; set; } = "";
        public string TABLET_IP { get; set; } = "";
        public string SALE_DATE { get; set; } = "";
    }
}
