namespace GartaZa
{
    /// <summary>
    /// 매장 VAN 코드(SCD_SHOPS_T.VAN_CD)로 OKPOS 연동 EXTERNAL_CODE / EXTERNAL_KEY를 정한다.
    /// VAN사별 발급 값은 코드에 없으므로 VAN 코드를 그대로 쓴다.
    /// </summary>
    public static class OKDC_Data
    {
        public static string GetExternalCode(string vanCd)
        {
            return vanCd;
        }

        public static string GetExternalKey(string vanCd)
        {
            return vanCd;
        }
    }
}
