namespace GartaZa.data.model.ToTablet
{
    /// <summary>
    /// N920 알람 전문. ALR_CODE 값은 DataAlarmCodes 상수; 호출부가 WORK_CD를 넣지 않으므로 미리 설정한다.
    /// </summary>
    public class SendAlarm_Req
    {
        public string VERSION { get; set; } = "0010";
        public string WORK_CD { get; set; } = "N920";
        public string ALR_CODE { get; set; } = "";
        public string ALR_ATTR1 { get; set; } = "";
        public string ALR_ATTR2 { get; set; } = "";
        public string ALR_ATTR3 { get; set; } = "";
    }
}
