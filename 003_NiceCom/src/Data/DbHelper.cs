using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;

namespace Nice.Com.Data
{
    #region Interface

    /// <summary>
    /// 공통 DB 클래스
    /// </summary>
    public abstract class DbHelper : IDisposable
    {
        protected IDbBase _dbBase;              // dbBase
        protected IQueryFactory _qryFac;        // query factory
        protected string _conStr = "";          // connection string
        protected bool _bTrans;                 // transaction

        private string _errMsg = "";            // error message
        private int _rowCnt;                    // row count
        private int _errCode;                   // error code
        private object _rtnObj = new object();  // return object value
        private DbDataTable _rtnDt = new DbDataTable();    // return object datatable
        private DbParamCollection _dbParams = new DbParamCollection();  // parameter list

        /// <summary>
        /// Create static mehtod
        /// </summary>
        /// <param name="cInfo"></param>
        /// <param name="trs"></param>
        /// <returns></returns>
        public static DbHelper Create(DbConnectInfo cInfo, IsDbTrans trs = IsDbTrans.No)
        {
            DbHelper db;

            switch (cInfo.DbmsType)
            {
                case DBMSType.MsSql:
                    db = new MssqlDbHelper();
                    break;
                case DBMSType.SQLite:
                    db = new SqliteDbHelper();
                    break;
                default:
                    return null;
            }

            // Create leaves Setting to the concrete class. Any DbmsType other than MsSql or SQLite
            // returns null, so the caller must check for null before use.
            db.Setting(cInfo, trs);

            return db;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DbHelper()
        {
            // The finalizer uses the same path as Dispose, so an open transaction is rolled back,
            // not committed, if the object is never disposed.
            Dispose();
        }

        /// <summary>
        /// Dispose's method
        /// </summary>
        public void Dispose()
        {
            if (_dbBase != null)
            {
                // Roll back before Disconnect so uncommitted work from a transactional helper is
                // undone explicitly, not left to the connection close.
                if (_bTrans) _dbBase.Rollback();

                _dbBase.Disconnect();
                _dbBase = null;
            }

            _bTrans = false;
            _conStr = "";
            _dbParams.Clear();

            // Results and error state are reset after release, so a disposed helper reports no
            // rows, no error and an empty table.
            Initialize();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the per-call results. Parameters are not touched here; they persist until the
        /// caller changes them or Dispose runs.
        /// </summary>
        private void Initialize()
        {
            if (_dbParams == null) _dbParams = new DbParamCollection();

            _rtnDt = new DbDataTable();
            _rtnObj = new object();
            _errMsg = "";
            _rowCnt = _errCode = 0;
        }

        private bool SetConnection()
        {
            // Every Excute call starts from cleared results, so ErrorCode, ErrorMessage and
            // RowCount describe only the latest call.
            Initialize();

            if (_dbBase == null) return false;

            // An already open connection is reused. That only happens in transactional mode,
            // because non-transactional calls disconnect after success.
            if(_dbBase.ConnectState != ConnectionState.Open)
            {
                if (!_dbBase.Connect(_conStr, ref _errCode, ref _errMsg))
                    return false;

                // In transactional mode the transaction starts right after connecting, so all
                // later calls share it until Commit or Dispose.
                if (_bTrans && !_dbBase.SetTransaction(ref _errCode, ref _errMsg))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// DB query execute (text select)
        /// </summary>
        /// <param name="query">sql</param>
        /// <returns></returns>
        public int ExcuteQuery(string query)
        {
            return ExcuteQuery(query, false, CommandType.Text);
        }

        /// <summary>
        /// DB query execute (text select)
        /// </summary>
        /// <param name="query">sql</param>
        /// <param name="bParam">파라미터 포함 여부</param>
        /// <returns></returns>
        public int ExcuteQuery(string query, bool bParam)
        {
            return ExcuteQuery(query, bParam, CommandType.Text);
        }

        /// <summary>
        /// DB query execute (query,sp select)
        /// </summary>
        /// <param name="query">sql</param>
        /// <param name="bParam">파라미터 포함 여부</param>
        /// <param name="cmdType">Type</param>
        /// <returns></returns>
        public int ExcuteQuery(string query, bool bParam, CommandType cmdType)
        {
            if (!SetConnection()) return -1;

            _dbBase.SetCommandType(cmdType);

            if (!bParam)
                _rtnDt = _dbBase.ExcuteQuery(query, ref _errCode, ref _errMsg);
            else
                _rtnDt = _dbBase.ExcuteQuery(query, _dbParams.ToArray(), ref _errCode, ref _errMsg);

            // A failure shows up as a non-zero code or a non-empty message. Exceptions that carry
            // no provider number set only the message, so both are checked.
            if (_errCode != 0 || _errMsg != "") return -1;

            // A successful call always leaves ResultDt non-null, so callers can read Rows without
            // a null check.
            if (_rtnDt == null) _rtnDt = new DbDataTable();

            // Without a transaction each call opens and closes its own connection. With one, the
            // connection stays open for the next call.
            if (!_bTrans) _dbBase.Disconnect();

            _rowCnt = _rtnDt.Rows.Count;

            return _rowCnt;
        }

        /// <summary>
        /// DB Execute Scalar
        /// </summary>
        /// <param name="query">sql</param>
        /// <returns></returns>
        public int ExcuteScalar(string query)
        {
            return ExcuteScalar(query, false, CommandType.Text);
        }

        /// <summary>
        /// DB Execute Scalar
        /// </summary>
        /// <param name="query">sql</param>
        /// <param name="bParam">파라미터 포함 여부</param>
        /// <returns></returns>
        public int ExcuteScalar(string query, bool bParam)
        {
            return ExcuteScalar(query, bParam, CommandType.Text);
        }

        /// <summary>
        /// DB Query Scalar
        /// </summary>
        /// <param name="query">sql</param>
        /// <param name="bParam">파라미터 포함 여부</param>
        /// <param name="cmdType">Type</param>
        /// <returns></returns>
        public int ExcuteScalar(string query, bool bParam, CommandType cmdType)
        {
            if (!SetConnection()) return -1;

            _dbBase.SetCommandType(cmdType);

            if (!bParam)
                _rtnObj = _dbBase.ExcuteScalar(query, ref _errCode, ref _errMsg);
            else
                _rtnObj = _dbBase.ExcuteScalar(query, _dbParams.ToArray(), ref _errCode, ref _errMsg);

            // Return values: -1 on error, 0 when the query yields no value (null or DBNull), and 1
            // when ResultObj holds a value.
            if (_errCode != 0 || _errMsg != "") return -1;

            if (_rtnObj == null) return 0;

            if (!_bTrans) _dbBase.Disconnect();

            return 1;
        }

        /// <summary>
        /// DB query execute (text)
        /// </summary>
        /// <param name="query">sql</param>
        /// <returns></returns>
        public int ExcuteNonQuery(string query)
        {
            return ExcuteNonQuery(query, false, CommandType.Text);
        }

        /// <summary>
        /// DB query execute (text)
        /// </summary>
        /// <param name="query">sql</param>
        /// <param name="bParam">파라미터 포함 여부</param>
        /// <returns></returns>
        public int ExcuteNonQuery(string query, bool bParam)
        {
            return ExcuteNonQuery(query, bParam, CommandType.Text);
        }

        /// <summary>
        /// DB query execute (query,sp)
        /// </summary>
        /// <param name="query">sql</param>
        /// <param name="bParam">파라미터 포함 여부</param>
        /// <param name="cmdType">Type</param>
        /// <returns></returns>
        public int ExcuteNonQuery(string query, bool bParam, CommandType cmdType)
        {
            if (!SetConnection()) return -1;

            _dbBase.SetCommandType(cmdType);

            bool bRet;

            if (!bParam)
                bRet = _dbBase.ExcuteNonQuery(query, ref _rowCnt, ref _errCode, ref _errMsg);
            else
                bRet = _dbBase.ExcuteNonQuery(query, _dbParams.ToArray(), ref _rowCnt, ref _errCode, ref _errMsg);

            // The provider's false return is checked as well, because it can fail without setting
            // a code or message, for example when the transaction cannot start on a closed
            // connection.
            if (!bRet || _errCode != 0 || _errMsg != "") return -1;

            if (!_bTrans) _dbBase.Disconnect();

            // The row count comes from the provider's ExecuteNonQuery, e.g. an UPDATE touching 3
            // rows returns 3.
            return _rowCnt;
        }

        /// <summary>
        /// connection close
        /// </summary>
        public void Commit()
        {
            // Commit only acts in transactional mode. After it, the next call reconnects and, with
            // _bTrans still set, begins a new transaction.
            if (!_bTrans || _dbBase == null) return;

            _dbBase.Commit();
            _dbBase.Disconnect();
        }

        /// <summary>
        /// DB setting
        /// </summary>
        /// <param name="cInfo">db info</param>
        /// <param name="trs">db transaction</param>
        protected abstract void Setting(DbConnectInfo cInfo, IsDbTrans trs);

        /// <summary>
        /// Query Factory
        /// </summary>
        public IQueryFactory QueryFactory
        {
            get { return _qryFac; }
            set { _qryFac = value; }
        }

        /// <summary>
        /// DB parameters set or get
        /// </summary>
        public DbParamCollection Parameters
        {
            // The same collection is sent with every call that passes bParam true, so callers must
            // clear or replace it between unrelated queries.
            get { return _dbParams; }
            set { _dbParams = value; }
        }

        /// <summary>
        /// Return datatable
        /// </summary>
        public DbDataTable ResultDt
        {
            get { return _rtnDt; }
            set { _rtnDt = value; }
        }

        /// <summary>
        /// Return object - Scalar
        /// </summary>
        public object ResultObj
        {
            get { return _rtnObj; }
            set { _rtnObj = value; }
        }

        /// <summary>
        /// Return Error code
        /// </summary>
        public DbErrors ErrorCode
        {
            get
            {
                // Only codes defined in DbErrors are reported. Any other provider number maps to
                // DbErrors.None, and the raw number is not exposed.
                Array arrCode = Enum.GetValues(typeof(DbErrors));

                for (int i = 0; i < arrCode.Length; i++)
                {
                    if (Convert.ToInt32(arrCode.GetValue(i)) == _errCode)
                        return (DbErrors)_errCode;
                }

                return DbErrors.None;
            }
        }

        /// <summary>
        /// Return Error Message
        /// </summary>
        public string ErrorMessage
        {
            get { return _errMsg; }
        }

        /// <summary>
        /// Return Row Count
        /// </summary>
        public int RowCount
        {
            get { return _rowCnt; }
        }
    }
    #endregion
}
