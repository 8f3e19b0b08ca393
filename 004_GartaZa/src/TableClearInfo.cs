namespace GartaZa
{
    /// <summary>
    /// OKPOS 테이블 정리(table_clear) 재시도 상태, 테이블별 하나
    /// </summary>
    public class TableClearInfo
    {
        public int RetryCnt;
        public bool IsOKTableClear;
        public System.Threading.Timer timerTableClear;
    }
}
