/*
 * Row model for a product's price, VAT and tax fields, in which TAX_TYPE is translated from a
 * one-digit code by its setter, plus TBO_PRODM_T_SET_GROUP for each group.
 */
using System;

namespace GartaZa.data.model.DataTable
{
    public class TBO_PRODM_T
    {
        public String PROD_CD { get; set; } = "";
        public String PROD_GB { get; set; } = "";
        public String SET_GROUP { get; set; } = "";
        public String SVC_GB { get; set; } = "0";
        public double SAL_TOT_AMT { get; set; } = 0;
        public double SAL_VAT { get; set; } = 0;
        public double SDS_PROD_UPRC { get; set; } = 0;
        public double SDS_PROD_VAT { get; set; } = 0;
        public int TAX_RATE { get; set; } = 10;  
        private String _TAX_TYPE { get; set; } = "01"; 
        /// <summary>
        /// The setter maps "2" to "01" and "3" to "03", and maps "1" or any other value, null
        /// included, to "02". A new instance reads "01" until the property is set. Writing back a
        /// two-digit value such as "01" falls to default and stores "02".
        /// </summary>
        public String TAX_TYPE
        {
            get
            {
                return _TAX_TYPE;
            }
            set
            {
                switch (value)
                {
                    case "1":
                    default:
                        _TAX_TYPE = "02";
                        break;
                    case "2":
                        _TAX_TYPE = "01";
                        break;
                    case "3":
                        _TAX_TYPE = "03";
                        break;
                }
            }
        }
    }

    /** 세트메뉴 구성 정보 **/
    public class TBO_PRODM_T_SET_GROUP
    {
        public String PROD_CD { get; set; } = "";
        public String GROUP_NO { get; set; } = "";
        public String GROUP_NM { get; set; } = "";
        public String USE_YN { get; set; } = "";
        public String SDS_CLS_CD { get; set; } = "";
        public String SDA_CLS_CD { get; set; } = "";
        /// <summary>
        /// QTY and QTY_MAX are ints starting at 0, unlike the double quantities in SCD_SDSCL_T.
        /// </summary>
        public int QTY { get; set; } = 0;
        public int QTY_MAX { get; set; } = 0;
        public int SEQ { get; set; } = 0;
    }
}
