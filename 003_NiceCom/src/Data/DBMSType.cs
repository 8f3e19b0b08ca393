/*
 * Names the database engines the data layer can target, plus None.
 */
namespace Nice.Com.Data
{
    public enum DBMSType
    {
        None,
        MsSql,
        SQLite
    }
}
