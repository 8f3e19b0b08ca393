namespace GartaZa
{
    /// <summary>
    /// SAMPLE is pinned at 9999, so adding types never moves its value.
    /// </summary>
    public enum PosType // 지원하는 pos 목록.
    {
        NONE,
        META,
        OKPOS,
        SAMPLE = 9999,
    }
}
