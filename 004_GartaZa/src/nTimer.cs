namespace GartaZa
{
    /// <summary>
    /// 시간제 상품 타이머 (HHmm 시각)
    /// </summary>
    public class nTimer
    {
        public string HHmm { get; set; }
        public System.Threading.Timer _Timer { get; set; }
    }
}
