namespace GartaZa
{
    /// <summary>
    /// 재고수량 초기화 타이머 (ResetTime: HHmm)
    /// </summary>
    public class nStockTimer
    {
        public string ResetTime { get; set; }
        public System.Threading.Timer _Timer { get; set; }
    }
}
