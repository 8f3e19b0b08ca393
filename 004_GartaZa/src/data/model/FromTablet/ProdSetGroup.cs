/*
 * Wraps a list of set group entries. SET_GROUP has no initializer and is null until assigned, and
 * SetGrpInfo has the same members as SETGRP_INFO but is a separate type.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
    class ProdSetGroup
    {
        public List<SetGrpInfo> SET_GROUP { get; set; }
    }

    public class SetGrpInfo
    {
        public string PROD_CD { get; set; } = "";
        public string GROUP_NO { get; set; } = "";
        public string GROUP_NM { get; set; } = "";
        public int QTY_MIN { get; set; } = 0;
        public int QTY_MAX { get; set; } = 0;
        public string USE_YN { get; set; } = "";
        public string SDS_CLS_CD { get; set; } = "";
        public string SDA_CLS_CD { get; set; } = "";
        public int SEQ { get; set; } = 0;
    }
}
