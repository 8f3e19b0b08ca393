/*
 * Enumerations shared by the data layer: a column-type enum holding SqlDbType values under SQL_
 * names and DbType values under SQLite_ names plus short aliases, a two-valued transaction flag,
 * and a set of numeric error codes. Because the SQL_ and SQLite_ members reuse the integers of
 * their source enums, the two families share numbers, so a DbDataType value alone does not say
 * which family it was meant for.
 */
namespace Nice.Com.Data;

public enum DbDataType {
    None = 0,

    /// <summary>
    /// Each SQL_ member stores the integer of the SqlDbType member with the same name, so casting
    /// it back to SqlDbType returns that member unchanged. SqlDbType starts at BigInt = 0, which is
    /// why SQL_BigInt equals None.
    /// </summary>
    SQL_BigInt = (int)System.Data.SqlDbType.BigInt,
    SQL_Binary = (int)System.Data.SqlDbType.Binary,
    SQL_Bit = (int)System.Data.SqlDbType.Bit,
    SQL_Char = (int)System.Data.SqlDbType.Char,
    SQL_DateTime = (int)System.Data.SqlDbType.DateTime,
    SQL_Decimal = (int)System.Data.SqlDbType.Decimal,
    SQL_Float = (int)System.Data.SqlDbType.Float,
    SQL_Image = (int)System.Data.SqlDbType.Image,
    SQL_Int = (int)System.Data.SqlDbType.Int,
    SQL_Money = (int)System.Data.SqlDbType.Money,
    SQL_NChar = (int)System.Data.SqlDbType.NChar,
    SQL_NText = (int)System.Data.SqlDbType.NText,
    SQL_NVarChar = (int)System.Data.SqlDbType.NVarChar,
    SQL_Real = (int)System.Data.SqlDbType.Real,
    SQL_UniqueIdentifier = (int)System.Data.SqlDbType.UniqueIdentifier,
    SQL_SmallDateTime = (int)System.Data.SqlDbType.SmallDateTime,
    SQL_SmallInt = (int)System.Data.SqlDbType.SmallInt,
    SQL_SmallMoney = (int)System.Data.SqlDbType.SmallMoney,
    SQL_Text = (int)System.Data.SqlDbType.Text,
    SQL_Timestamp = (int)System.Data.SqlDbType.Timestamp,
    SQL_TinyInt = (int)System.Data.SqlDbType.TinyInt,
    SQL_VarBinary = (int)System.Data.SqlDbType.VarBinary,
    SQL_VarChar = (int)System.Data.SqlDbType.VarChar,
    SQL_Variant = (int)System.Data.SqlDbType.Variant,
    SQL_Xml = (int)System.Data.SqlDbType.Xml,
    SQL_Udt = (int)System.Data.SqlDbType.Udt,
    SQL_Structured = (int)System.Data.SqlDbType.Structured,
    SQL_Date = (int)System.Data.SqlDbType.Date,
    SQL_Time = (int)System.Data.SqlDbType.Time,
    SQL_DateTime2 = (int)System.Data.SqlDbType.DateTime2,
    SQL_DateTimeOffset = (int)System.Data.SqlDbType.DateTimeOffset,

    /// <summary>
    /// SQLite_ members store DbType integers, which also start at 0. So SQLite_AnsiString,
    /// SQL_BigInt and None are all the same value, and ToString on such a shared value may print
    /// any of those names.
    /// </summary>
    SQLite_AnsiString = (int)System.Data.DbType.AnsiString,
    SQLite_Binary = (int)System.Data.DbType.Binary,
    SQLite_Byte = (int)System.Data.DbType.Byte,
    SQLite_Boolean = (int)System.Data.DbType.Boolean,
    SQLite_Currency = (int)System.Data.DbType.Currency,
    SQLite_Date = (int)System.Data.DbType.Date,
    SQLite_DateTime = (int)System.Data.DbType.DateTime,
    SQLite_Decimal = (int)System.Data.DbType.Decimal,
    SQLite_Double = (int)System.Data.DbType.Double,
    SQLite_Guid = (int)System.Data.DbType.Guid,
    SQLite_Int16 = (int)System.Data.DbType.Int16,
    SQLite_Int32 = (int)System.Data.DbType.Int32,
    SQLite_Int64 = (int)System.Data.DbType.Int64,
    SQLite_Object = (int)System.Data.DbType.Object,
    SQLite_SByte = (int)System.Data.DbType.SByte,
    SQLite_Single = (int)System.Data.DbType.Single,
    SQLite_String = (int)System.Data.DbType.String,
    SQLite_Time = (int)System.Data.DbType.Time,
    SQLite_UInt16 = (int)System.Data.DbType.UInt16,
    SQLite_UInt32 = (int)System.Data.DbType.UInt32,
    SQLite_UInt64 = (int)System.Data.DbType.UInt64,
    SQLite_VarNumeric = (int)System.Data.DbType.VarNumeric,
    SQLite_AnsiStringFixedLength = (int)System.Data.DbType.AnsiStringFixedLength,
    SQLite_StringFixedLength = (int)System.Data.DbType.StringFixedLength,
    SQLite_Xml = (int)System.Data.DbType.Xml,
    SQLite_DateTime2 = (int)System.Data.DbType.DateTime2,
    SQLite_DateTimeOffset = (int)System.Data.DbType.DateTimeOffset,

    /// <summary>
    /// Short names used by callers; they equal the SQLite_ (DbType) values.
    /// </summary>
    STRING = SQLite_String,
    /// <summary>
    /// TEXT and STRING are both DbType.String, so parsing either name gives the same value, and
    /// that value compares equal to SQLite_String.
    /// </summary>
    TEXT = SQLite_String,
    /// <summary>
    /// Every short name is defined from an SQLite_ member, so casting any of them to DbType gives
    /// the DbType member its name points to.
    /// </summary>
    INT = SQLite_Int32,
    Int16 = SQLite_Int16,
    Int32 = SQLite_Int32,
    Int64 = SQLite_Int64,
    Decimal = SQLite_Decimal,
    Single = SQLite_Single,
    Double = SQLite_Double
}


/// <summary>
/// Two-valued flag where NO and YES alias No and Yes, so either spelling compares equal and casts
/// to 0 or 1.
/// </summary>
public enum IsDbTrans {
    No = 0,
    Yes = 1,
    NO = No,
    YES = Yes
}


/// <summary>
/// None is 0, so a zero code maps to None. The other members are fixed numbers, and comparing them
/// with a plain integer code needs a cast.
/// </summary>
public enum DbErrors {
    None = 0,
    SQL_InvalidUser = 18456,
    SQL_DuplicateKey = 2627,
    SQL_InvalidIdentifier = 207,
    SQL_NotExistTable = 208,
    SQL_NotFileAccess = 945
}
