/*
 * Row model for one product. It holds the product's own codes together with the LCLS_CD, MCLS_CD
 * and SCLS_CD keys of the class models, side-menu links, and stock, price, stamp, deposit and
 * kiosk fields. Every member has a default, so a new instance is already a complete row before any
 * value is set.
 */
namespace GartaZa.data.model.DataTable
{
    public class SCD_PRODM_T
    {
        public string SHOP_CD { get; set; } = "";

        public string PROD_CD { get; set; } = "";

        public string PROD_NM { get; set; } = "";

        public string LCLS_CD { get; set; } = "";

        public string MCLS_CD { get; set; } = "";

        public string SCLS_CD { get; set; } = "";

        /// <summary>
        /// BRAND_CD through SIZE_CLS_CD start as "*" rather than empty, so a test for an empty
        /// string returns false on an unset attribute.
        /// </summary>
        public string BRAND_CD { get; set; } = "*";

        public string STYLE_CD { get; set; } = "*";

        public string YEAR_CD { get; set; } = "*";

        public string SEASON_CD { get; set; } = "*";

        public string COLOR_CD { get; set; } = "*";

        public string SIZE_CD { get; set; } = "*";

        public string SIZE_CLS_CD { get; set; } = "*";

        public string MAP_PROD_CD { get; set; } = "";

        /// <summary>
        /// CORNER_CD starts as "00". VENDOR_CD, PRICE_MGR_FG, SET_PROD_FG, DEPOSIT_FG and
        /// ORD_UNIT_FG start as "0", while PRICE_CTRL_FG starts as "S".
        /// </summary>
        public string CORNER_CD { get; set; } = "00";

        public string CST_ACCDC_YN { get; set; } = "Y";

        public string TAX_YN { get; set; } = "Y";

        public string TIP_MENU_YN { get; set; } = "N";

        public string ORD_PROD_YN { get; set; } = "Y";

        public string SALE_PROD_YN { get; set; } = "Y";

        public string STOCK_MGR_YN { get; set; } = "Y";

        public string PLUS_STOCK_MGR_YN { get; set; } = "N";

        public string STOCK_OUT_YN { get; set; } = "N";

        public string SIDE_MENU_YN { get; set; } = "N";

        /// <summary>
        /// SDA_CLS_CD and SDS_GRP_CD share their field names with the keys of SCD_SDACL_T and
        /// SCD_SDSGR_T, so a product can name a side attribute class and a side selection group.
        /// </summary>
        public string SDA_CLS_CD { get; set; } = "";

        public string SDS_GRP_CD { get; set; } = "";

        public string ORG_PLACE_CD { get; set; } = "";

        public string VENDOR_CD { get; set; } = "0";

        public string PRICE_MGR_FG { get; set; } = "0";

        public string SET_PROD_FG { get; set; } = "0";

        public string DEPOSIT_FG { get; set; } = "0";

        public string ORD_UNIT_FG { get; set; } = "0";

        /// <summary>
        /// These order quantities are doubles starting at 1, while TO_ORD_MIN_QTY and
        /// TO_ORD_UNIT_QTY further down are ints that also start at 1.
        /// </summary>
        public double ORD_UNIT_QTY { get; set; } = 1;

        public double ORD_MIN_QTY { get; set; } = 1;

        public string PRICE_CTRL_FG { get; set; } = "S";

        public double SPLY_UPRC { get; set; } = 0;

        public double TOGO_CHARGE { get; set; } = 0;

        public double DLV_CHARGE { get; set; } = 0;

        public double DEPOSIT_UPRC { get; set; } = 0;

        /// <summary>
        /// USE_YN starts as "N" here, whereas it starts as "Y" in the class models, so a new
        /// product row reads "N" until it is set.
        /// </summary>
        public string USE_YN { get; set; } = "N";

        public string FLOOR_PRT_YN { get; set; } = "N";

        public string INS_DT { get; set; } = "";

        public string UPD_DT { get; set; } = "";

        public string POS_PRT_YN { get; set; } = "N";

        public string PROD_REMARK { get; set; } = "";

        public string STAMP_ACC_YN { get; set; } = "";

        public string STAMP_USE_YN { get; set; } = "";

        public double STAMP_ACC_QTY { get; set; } = 0;

        public double STAMP_USE_QTY { get; set; } = 0;

        public string PROD_DC_FG { get; set; } = "";

        public string KIOSK_IMG_URL { get; set; } = "";

        public string KIOSK_IMG_FILE_NM { get; set; } = "";

        /// <summary>
        /// The stock counts are ints starting at 0. SOLD_OUT_YN and STOCK_OUT_YN are separate "N"
        /// flags, and nothing in this class derives them from the counts.
        /// </summary>
        public int STOCK_INIT_QTY { get; set; } = 0;

        public int STOCK_CUR_QTY { get; set; } = 0;

        public string SOLD_OUT_YN { get; set; } = "N";

        public string HIDE_YN { get; set; } = "N";

        public string DC_RULE_FG { get; set; } = "";

        public string DEPOSIT_TYPE { get; set; } = "";

        public string DEPOSIT_PROD_CD { get; set; } = "";

        public string DEPOSIT_USE_YN { get; set; } = "";

        public string TAX_RFND_CLS_CD { get; set; } = "99";

        public int TO_ORD_MIN_QTY { get; set; } = 1;

        public int TO_ORD_UNIT_QTY { get; set; } = 1;

    }
}
