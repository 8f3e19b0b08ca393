/*
 * Two product-sync choices, All as 0 and CheckDate as 1, declared without [Flags].
 */
namespace GartaZa
{
    public enum SyncProductFlags
    {
        All,
        CheckDate
    }
}
