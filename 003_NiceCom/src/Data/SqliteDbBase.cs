/*
 * Gives SQLite the same IDbBase surface DbHelper uses for SQL Server, holding one connection, a
 * single command and a data adapter over that command. Connect is the only place the command and
 * adapter are created, so it must succeed before any execute call, and Disconnect tears all three
 * down. Each execute copies optional parameters onto the shared command, runs it, and clears them
 * in a finally block. Failures come back as false or null plus errCode and errMsg rather than as
 * exceptions. ExcuteNonQuery commits on its own only when no transaction is already attached to
 * the command.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace Nice.Com.Data
{
    internal class SqliteDbBase : IDbBase, IDisposable
    {
        /// <summary>
        /// The fields are created in Connect and nulled in Disconnect as a group. The adapter wraps
        /// _sqlCommand, so a Fill uses the command's current text and parameters.
        /// </summary>
        private SQLiteConnection _sqlConnection;   // sqlconnection
        private SQLiteCommand _sqlCommand;         // sqlcommmand
        private SQLiteDataAdapter _sqlDataAdapter; // sqldataadapter

        public SqliteDbBase()
        {
            _sqlConnection = null;
            _sqlCommand = null;
            _sqlDataAdapter = null;
        }

        /// <summary>
        /// The finalizer falls back to Disconnect when Dispose was never called. Dispose suppresses
        /// it afterwards.
        /// </summary>
        ~SqliteDbBase()
        {
            Dispose();
        }

        /// <summary>
        /// Turns the DbParam array into SQLiteParameter objects on the shared command, skipping
        /// null entries. Before Connect the command is null and nothing is set. The array must not
        /// be null, since its Length is read.
        /// </summary>
        private void SetParameters(DbParam[] parameters)
        {
            if (_sqlCommand == null) return;

            // Parameters from the previous statement are dropped first, so each call starts from
            // an empty list.
            _sqlCommand.Parameters.Clear();

            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] != null)
                {
                    SQLiteParameter param = new SQLiteParameter();

                    param.ParameterName = parameters[i].Name;
                    param.DbType = (DbType)parameters[i].Type;
                    param.Direction = parameters[i].Direction;

                    // This writes DBNull back into the caller's DbParam, so the change outlives
                    // the call.
                    if (parameters[i].Value == null)
                        parameters[i].Value = DBNull.Value;

                    // Only blank or whitespace values are rewritten. Type holds a DbType number, so
                    // each SQL_ name below stands for the DbType member of the same value: the first
                    // list is the numeric types (Currency, Decimal, Double, Int16-64, Single,
                    // UInt16-64, VarNumeric) and gets 0; the second is Date, DateTime, Time and the
                    // two SQLite date types, and gets DBNull. Blank text (String, STRING/TEXT) and
                    // values of any other type are sent unchanged.
                    if (parameters[i].Value != DBNull.Value && Convert.ToString(parameters[i].Value).Trim() == "")
                    {
                        if (parameters[i].Type == DbDataType.SQL_DateTime || parameters[i].Type == DbDataType.SQL_Image
                            || parameters[i].Type == DbDataType.SQL_Int || parameters[i].Type == DbDataType.SQL_NChar
                            || parameters[i].Type == DbDataType.SQL_NText || parameters[i].Type == DbDataType.SQL_NVarChar
                            || parameters[i].Type == DbDataType.SQL_SmallDateTime || parameters[i].Type == DbDataType.SQL_Text
                            || parameters[i].Type == DbDataType.SQL_Timestamp || parameters[i].Type == DbDataType.SQL_TinyInt
                            || parameters[i].Type == DbDataType.SQL_VarBinary)
                        {
                            parameters[i].Value = 0;
                        }

                        else if (parameters[i].Type == DbDataType.SQL_Decimal || parameters[i].Type == DbDataType.SQL_Float
                            || parameters[i].Type == DbDataType.SQLite_DateTime2 || parameters[i].Type == DbDataType.SQLite_DateTimeOffset
                            || parameters[i].Type == DbDataType.SQL_SmallMoney)
                        {
                            parameters[i].Value = DBNull.Value;
                        }
                    }

                    // The value is copied only after the blank-value rewrites above, so the SQLite
                    // parameter carries the adjusted value.
                    param.Value = parameters[i].Value;

                    _sqlCommand.Parameters.Add(param);
                }
            }
        }

        /// <summary>
        /// dispose's method
        /// </summary>
        public void Dispose()
        {
            Disconnect();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// DB connect method
        /// </summary>
        /// <param name="conStr"></param>
        /// <param name="errCode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool Connect(string conStr, ref int errCode, ref string errMsg)
        {
            try
            {
                // Reconnecting disposes the old connection, command and adapter first, rolling
                // back any transaction they still hold.
                if (_sqlConnection != null)
                {
                    Disconnect();
                }

                _sqlConnection = new SQLiteConnection(conStr);
                // BusyTimeout is in milliseconds, so a locked database file is waited on for up to
                // three seconds before the operation fails.
                _sqlConnection.BusyTimeout = 3000;
                _sqlCommand = _sqlConnection.CreateCommand();
                _sqlDataAdapter = new SQLiteDataAdapter(_sqlCommand);

                _sqlConnection.Open();

                // True only when the connection actually reached the Open state.
                return _sqlConnection.State == ConnectionState.Open;
            }
            catch (SQLiteException ex)
            {
                // The SQLite result code enum is stored as its integer value. DbHelper treats any
                // nonzero code or non-empty message as failure.
                errCode = (int)ex.ResultCode;
                errMsg = ex.Message;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }

            return false;
        }

        /// <summary>
        /// DB disconnect method
        /// </summary>
        public void Disconnect()
        {
            // Teardown runs from the adapter to the command to the connection, each released and
            // nulled in turn.
            if (_sqlDataAdapter != null)
            {
                _sqlDataAdapter.Dispose();
                _sqlDataAdapter = null;
            }

            if (_sqlCommand != null)
            {
                // The rollback must run here, while the connection is open and the command still
                // exists, because Rollback returns early otherwise. Work left uncommitted is lost
                // on disconnect.
                if (_sqlCommand.Transaction != null)
                {
                    Rollback();
                }

                _sqlCommand.Dispose();
                _sqlCommand = null;
            }

            if (_sqlConnection != null)
            {
                // Close failures are swallowed. The finally block still disposes the connection
                // and nulls the field, so ConnectState reads Closed after this.
                try
                {
                    _sqlConnection.Close();
                }
                catch
                {

                }
                finally
                {
                    _sqlConnection.Dispose();
                    _sqlConnection = null;
                }
            }
        }

        /// <summary>
        /// DB Query 실행
        /// </summary>
        /// <param name="query"></param>
        /// <param name="errCode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public DbDataTable ExcuteQuery(string query, ref int errCode, ref string errMsg)
        {
            try
            {
                // The adapter fills a new table from the command. A failure returns null with the
                // reason in errCode or errMsg, and DbHelper reports it as -1.
                _sqlCommand.CommandText = query;

                DbDataTable dt = new DbDataTable();
                _sqlDataAdapter.Fill(dt);

                return dt;
            }
            catch (SQLiteException ex)
            {
                errCode = (int)ex.ResultCode;
                errMsg = ex.Message;
            }
            catch(Exception ex)
            {
                errMsg = ex.Message;
            }
            finally
            {
                // Clearing in finally keeps parameters from leaking into the next statement,
                // whether or not this one succeeded.
                _sqlCommand.Parameters.Clear();
            }

            return null;
        }

        /// <summary>
        /// DB Query 실행
        /// </summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        /// <param name="errCode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public DbDataTable ExcuteQuery(string query, DbParam[] parameters, ref int errCode, ref string errMsg)
        {
            SetParameters(parameters);

            return ExcuteQuery(query, ref errCode, ref errMsg);
        }

        /// <summary>
        /// DB Scalar 실행
        /// </summary>
        /// <param name="query"></param>
        /// <param name="errCode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public object ExcuteScalar(string query, ref int errCode, ref string errMsg)
        {
            try
            {
                _sqlCommand.CommandText = query;

                object obj = _sqlCommand.ExecuteScalar();

                // A database NULL is folded into null, as is the no-row case. A null result is
                // therefore told apart from a failure only through errCode and errMsg, and
                // DbHelper returns 0 when there is no error.
                if (obj == null || Convert.IsDBNull(obj))
                {
                    obj = null;
                }

                return obj;
            }
            catch (SQLiteException ex)
            {
                errCode = (int)ex.ResultCode;
                errMsg = ex.Message;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
            finally
            {
                _sqlCommand.Parameters.Clear();
            }

            return null;
        }

        /// <summary>
        /// DB Scalar 실행
        /// </summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        /// <param name="errCode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public object ExcuteScalar(string query, DbParam[] parameters, ref int errCode, ref string errMsg)
        {
            SetParameters(parameters);

            return ExcuteScalar(query, ref errCode, ref errMsg);
        }

        /// <summary>
        /// DB NonQuery 실행
        /// </summary>
        /// <param name="query"></param>
        /// <param name="rows"></param>
        /// <param name="errCode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool ExcuteNonQuery(string query, ref int rows, ref int errCode, ref string errMsg)
        {
            // The command already carries a transaction when DbHelper works in transaction mode.
            // The statement then joins it, and commit or rollback stays with the caller.
            bool bTrans = _sqlCommand.Transaction != null;

            try
            {
                _sqlCommand.CommandText = query;

                // Otherwise this call wraps the single statement in its own transaction and
                // commits it. A throw from either the statement or the commit lands in the catch
                // blocks below.
                if (!bTrans)
                {
                    if (!SetTransaction(ref errCode, ref errMsg))
                        return false;

                    // rows receives the changed-row count reported by the provider.
                    rows = _sqlCommand.ExecuteNonQuery();

                    Commit();
                }

                else
                    rows = _sqlCommand.ExecuteNonQuery();

                return true;
            }
            catch (SQLiteException ex)
            {
                // Only the transaction begun by this call is rolled back; an outer transaction is
                // left intact.
                if (!bTrans)
                    Rollback();

                errCode = (int)ex.ResultCode;
                errMsg = ex.Message;
            }
            catch (Exception ex)
            {
                if (!bTrans)
                    Rollback();

                errMsg = ex.Message;
            }
            finally
            {
                _sqlCommand.Parameters.Clear();
            }

            return false;
        }

        /// <summary>
        /// DB NonQuery 실행
        /// </summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        /// <param name="rows"></param>
        /// <param name="errCode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool ExcuteNonQuery(string query, DbParam[] parameters, ref int rows, ref int errCode, ref string errMsg)
        {
            SetParameters(parameters);

            return ExcuteNonQuery(query, ref rows, ref errCode, ref errMsg);
        }

        /// <summary>
        /// Command Type 셋팅
        /// </summary>
        /// <param name="cmdType"></param>
        public void SetCommandType(CommandType cmdType)
        {
            // Has no effect before Connect. DbHelper sets it after connecting and before each
            // execute, so it applies to that next statement.
            if (_sqlCommand == null) return;

            _sqlCommand.CommandType = cmdType;
        }

        /// <summary>
        /// DB Trasaction start
        /// </summary>
        /// <returns></returns>
        public bool SetTransaction(ref int errCode, ref string errMsg)
        {
            // Returns false without filling errCode or errMsg when there is no open connection.
            if (_sqlConnection == null || _sqlConnection.State != ConnectionState.Open) return false;

            try
            {
                // The ReadCommitted transaction is attached to the shared command, so every later
                // statement on it runs inside this transaction until commit or rollback.
                SQLiteTransaction tran = _sqlConnection.BeginTransaction(IsolationLevel.ReadCommitted);
                _sqlCommand.Transaction = tran;

                return true;
            }
            catch (SQLiteException ex)
            {
                errCode = (int)ex.ResultCode;
                errMsg = ex.Message;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }

            return false;
        }

        /// <summary>
        /// DB transaction commit
        /// </summary>
        public void Commit()
        {
            // Silently returns when nothing is open or attached. An exception from the commit
            // propagates to the caller.
            if (_sqlConnection == null || _sqlConnection.State != ConnectionState.Open) return;

            if (_sqlCommand == null || _sqlCommand.Transaction == null) return;

            _sqlCommand.Transaction.Commit();
        }

        /// <summary>
        /// DB transaction rollback
        /// </summary>
        public void Rollback()
        {
            if (_sqlConnection == null || _sqlConnection.State != ConnectionState.Open) return;

            if (_sqlCommand == null || _sqlCommand.Transaction == null) return;

            // Failures are ignored so Disconnect and the ExcuteNonQuery catch blocks can roll back
            // without masking the error being handled.
            try
            {
                _sqlCommand.Transaction.Rollback();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Connection state
        /// </summary>
        public ConnectionState ConnectState
        {
            get
            {
                // Closed covers both never connected and already disconnected. DbHelper reconnects
                // whenever this is not Open.
                if (_sqlConnection == null) return ConnectionState.Closed;

                return _sqlConnection.State;
            }
        }
    }
}
