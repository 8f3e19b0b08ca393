/*
 * Write modes numbered 0 to 3: Insert, InsertOrUpdate, DeleteAndInsert and Update.
 */
namespace GartaZa
{
    public enum SetDataTableModes
    {
        Insert = 0,
        InsertOrUpdate,
        DeleteAndInsert,
        Update
    }
}
