namespace GartaZa
{
    /// <summary>
    /// 시간제 상품 정보 (오늘 요일의 시작/종료 시간 HHmm). DCRate, DCAmt는 int.TryParse의 out 인자로 쓰이므로 필드이다.
    /// </summary>
    public class TimeSaleProdInfo
    {
        public string ProdCd;
        public string ClsTypeCd;
        public string DCTypeCd;
        public string DcProcTypeCd;
        public int DCRate;
        public int DCAmt;
        public string StartTime;
        public string EndTime;
    }
}
