/*
 * Holds database table names as string constants in one static class, so other code can name a
 * table through a compile-checked identifier instead of repeating a string literal. Each
 * constant's value is exactly its own identifier, so a mistyped reference fails to compile rather
 * than producing a wrong table name at runtime.
 */
namespace GartaZa.define.AgentDefine
{
    /// <summary>
    /// DB 테이블명 정의
    /// </summary>
    public static class DbTableName
    {
        /// <summary>
        /// These are const fields, so their values are copied into every referencing assembly at
        /// compile time; a changed value reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string CCD_CODEM_T = "CCD_CODEM_T";
        public const string CCD_ENVDT_T = "CCD_ENVDT_T";
        public const string CCD_ENVHD_T = "CCD_ENVHD_T";
        public const string RECV_SEQ_T = "RECV_SEQ_T";
        public const string SCD_ADVDT_T = "SCD_ADVDT_T";
        public const string SCD_ADVHD_T = "SCD_ADVHD_T";
        public const string SCD_CLSLM_T = "SCD_CLSLM_T";
        public const string SCD_CLSMM_T = "SCD_CLSMM_T";
        public const string SCD_CLSSM_T = "SCD_CLSSM_T";
        public const string SCD_CLSVC_T = "SCD_CLSVC_T";
        public const string SCD_CODEM_T = "SCD_CODEM_T";
        public const string SCD_EMPMS_T = "SCD_EMPMS_T";
        public const string SCD_ENVPS_T = "SCD_ENVPS_T";
        public const string SCD_ENVSH_T = "SCD_ENVSH_T";
        public const string SCD_POSMS_T = "SCD_POSMS_T";
        public const string SCD_PRCDY_T = "SCD_PRCDY_T";
        public const string SCD_PRODM_T = "SCD_PRODM_T";
        public const string SCD_SDACD_T = "SCD_SDACD_T";
        public const string SCD_SDACL_T = "SCD_SDACL_T";
        public const string SCD_SDSCD_T = "SCD_SDSCD_T";
        public const string SCD_SDSCL_T = "SCD_SDSCL_T";
        public const string SCD_SDSGR_T = "SCD_SDSGR_T";
        public const string SCD_SHOPM_T = "SCD_SHOPM_T";
        public const string SCD_SHOPS_T = "SCD_SHOPS_T";
        public const string SCD_SVMST_T = "SCD_SVMST_T";
        public const string SCD_SVTBL_T = "SCD_SVTBL_T";
        public const string SCD_TABLE_T = "SCD_TABLE_T";
        public const string SCD_TCLSD_T = "SCD_TCLSD_T";
        public const string SCD_TCLSL_T = "SCD_TCLSL_T";
        public const string SCD_TCLSM_T = "SCD_TCLSM_T";
        public const string SCD_TMPAY_T = "SCD_TMPAY_T";
        public const string SCD_TMSCL_T = "SCD_TMSCL_T";
        public const string SCD_TMSPD_T = "SCD_TMSPD_T";
        public const string SCD_TMTBL_T = "SCD_TMTBL_T";
        public const string SCD_TOKEY_T = "SCD_TOKEY_T";
        public const string SCD_TOMLD_T = "SCD_TOMLD_T";
        public const string SCD_TOPRD_T = "SCD_TOPRD_T";
        /// <summary>
        /// Entries here follow the SCD_ block, grouped by prefix, but later additions further down
        /// do not keep this grouping.
        /// </summary>
        public const string TBO_CLSVC_T = "TBO_CLSVC_T";
        public const string TBO_ENVSH_T = "TBO_ENVSH_T";
        public const string TBO_ODCSH_T = "TBO_ODCSH_T";
        public const string TBO_ODDTL_T = "TBO_ODDTL_T";
        public const string TBO_ODHDR_T = "TBO_ODHDR_T";
        public const string TBO_ODPAY_T = "TBO_ODPAY_T";
        public const string TBO_ODSET_T = "TBO_ODSET_T";
        /// <summary>
        /// Unlike its neighbours, this name ends in _Q instead of _T, so a reference built by
        /// appending _T to a base name would not match it.
        /// </summary>
        public const string TBO_ORDNO_Q = "TBO_ORDNO_Q";
        public const string TBO_PRODM_T = "TBO_PRODM_T";
        public const string TBO_SOLDOUT_T = "TBO_SOLDOUT_T";
        public const string TBO_SVCMD_T = "TBO_SVCMD_T";
        public const string TBO_TABLE_T = "TBO_TABLE_T";
        public const string TBO_TBLET_T = "TBO_TBLET_T";
        public const string TBO_GUIDEMSG_T = "TBO_GUIDEMSG_T";
        /// <summary>
        /// From here on SCD_ and TBO_ names are mixed and appended unsorted, so search the whole
        /// class before adding one: a repeated identifier will not compile, but a second identifier
        /// holding the same value will.
        /// </summary>
        public const string SCD_FONTM_T = "SCD_FONTM_T";
        public const string SCD_HLDYM_T = "SCD_HLDYM_T";
        public const string SCD_ORGPL_T = "SCD_ORGPL_T";
        public const string SCD_TKHDR_T = "SCD_TKHDR_T";
        public const string SCD_TKDTL_T = "SCD_TKDTL_T";
        public const string TBO_THEMA_T = "TBO_THEMA_T";
        public const string SCD_BGIMG_T = "SCD_BGIMG_T";
        public const string TBO_NOTICE_T = "TBO_NOTICE_T";
        public const string TBO_NOTICE_MSG_T = "TBO_NOTICE_MSG_T";
        public const string TBO_NOTICE_TABLE_T = "TBO_NOTICE_TABLE_T";
        public const string TBO_CLOSE_T = "TBO_CLOSE_T";
        public const string TBO_CLOSE_DTL_T = "TBO_CLOSE_DTL_T";
        public const string TBO_RESERV_T = "TBO_RESERV_T";
        /// <summary>
        /// New names are appended at the end like this one, keeping each value identical to its
        /// identifier as every entry above does.
        /// </summary>
        public const string TBO_STOCK_T = "TBO_STOCK_T";
    }
}
