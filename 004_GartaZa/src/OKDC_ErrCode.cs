namespace GartaZa
{
    /// <summary>
    /// OKDC 결과코드 메시지. 목록에 없는 코드는 "" (호출부는 빈 값이면 원래 메시지를 둔다)
    /// </summary>
    public static class OKDC_ErrCode
    {
        public static string GetOKDCErrorMsg(string code)
        {
            switch (code)
            {
                case DataNKErrorCodes.DATA_READ:
                    return "데이터 읽기 오류";
                case DataNKErrorCodes.DATA_NULL:
                    return "데이터 없음";
                case DataNKErrorCodes.CONNKEY_NULL:
                    return "연동키 없음";
                case DataNKErrorCodes.CONNKEY_DISCORD:
                    return "연동키 불일치";
                case DataNKErrorCodes.COMMAND_DISCORD:
                    return "명령어 불일치";
                case DataNKErrorCodes.NO_RESPONSE:
                    return "POS 응답 없음";
                case DataNKErrorCodes.DUPLICATE_ORDER:
                    return "주문연동데이터 중복";
                default:
                    return "";
            }
        }

        /// <summary>
        /// OKDC.dll 반환값(0 이하)
        /// </summary>
        public static string GetOKDCErrorMsg(int code)
        {
            return GetOKDCErrorMsg(code.ToString());
        }
    }
}
