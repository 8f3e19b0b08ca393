/*
 * Contract for a database connection wrapper: it connects and disconnects from a connection
 * string, runs row-returning, scalar and non-query commands with or without DbParam arrays, and
 * controls a transaction. Each call that can fail reports through ref errCode and errMsg.
 */
using System.Data;
using System.Data.Common;

namespace Nice.Com.Data;

public interface IDbBase {
    bool Connect(string conStr, ref int errCode, ref string errMsg);
    void Disconnect();
    DbDataTable ExcuteQuery(string query, ref int errCode, ref string errMsg);
    DbDataTable ExcuteQuery(string query, DbParam[] parameters, ref int errCode, ref string errMsg);
    object ExcuteScalar(string query, ref int errCode, ref string errMsg);
    object ExcuteScalar(string query, DbParam[] parameters, ref int errCode, ref string errMsg);
    bool ExcuteNonQuery(string query, ref int rows, ref int errCode, ref string errMsg);
    bool ExcuteNonQuery(string query, DbParam[] parameters, ref int rows, ref int errCode, ref string errMsg);
    void SetCommandType(CommandType cmdType);
    bool SetTransaction(ref int errCode, ref string errMsg);
    void Commit();
    void Rollback();
    ConnectionState ConnectState { get; }
}
