/*
 * Wraps one SQLite database file behind a single shared instance. It offers table reads, bulk row
 * writes, schema version upgrades, master-data syncing, order-number issuing and a set of
 * fixed-purpose updates for tablets, service commands, stock and sync timestamps. Most public
 * methods open their own DbHelper for the call and report failure through a false (or -1) result
 * plus an errMsg string. Multi-step writers take the shared _syncObj lock, and most of them use a
 * transactional helper that is committed only after every step has succeeded. The generic row
 * writers Insert, Update, Delete and CheckExist build parameterized statements from DataTable
 * columns and share a static per-table column cache filled by GetScheme and CheckExist.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Win32;
using Nice.Com.Data;
using Nice.Com;
using System.Linq;

namespace GartaZa
{
    /// <summary>
    /// Callers reach the class only through Instance, because the constructor is private. All
    /// instance methods therefore share one _dbConn, while the column cache and both lock objects
    /// are static.
    /// </summary>
    public class DbManager
    {
        /// <summary>
        /// Holds the one instance once it is created. It is volatile so that a thread reading it
        /// outside the lock in Instance sees a fully published reference.
        /// </summary>
        private static volatile DbManager _dbManager = null;
        /// <summary>
        /// Column cache keyed by table name. Each value is an empty DataTable with the table's
        /// columns and types. Entries are added by GetScheme or CheckExist and are never removed or
        /// refreshed in this class, so a table's column list is fixed at its first lookup. Every
        /// access runs inside a lock on _syncObj, because the only callers are SetDataTable and
        /// SetMasterData.
        /// </summary>
        private static readonly Dictionary<string, DataTable> _schemeDic = new Dictionary<string, DataTable>();
        /// <summary>
        /// Guards only the creation of the instance, so that building the singleton never waits on
        /// the data-writing lock.
        /// </summary>
        private static readonly object _dummy = new object();
        /// <summary>
        /// Lock taken by the multi-row writers, the order-number issuer and the settings and stock
        /// updaters. Other writers, such as ExcuteNonQuery, ResetTabletInfo and the service-command
        /// methods, do not take it.
        /// </summary>
        private static readonly object _syncObj = new object();

        /// <summary>
        /// Connection description built once in the constructor and passed to every DbHelper.Create
        /// call.
        /// </summary>
        private readonly DbConnectInfo _dbConn;

        /// <summary>
        /// DbManager.
        /// </summary>
        /// <returns>DbManager.</returns>
        public static DbManager Instance
        {
            get
            {
                // The first check skips the lock on every access after the instance exists.
                if (_dbManager == null)
                {
                    lock (_dummy)
                    {
                        // The second check is needed because another thread may have created the
                        // instance between the first check and acquiring the lock. Without it, two
                        // instances could be built.
                        if (_dbManager == null)
                            _dbManager = new DbManager();
                    }
                }

                return _dbManager;
            }
        }

        /// <summary>
        /// DbManager.
        /// </summary>
        private DbManager()
        {
            // Targets SQLite with the file name given without a directory.
            _dbConn = new DbConnectInfo(DBMSType.SQLite, "data.db3");
        }

        /// <summary>
        /// 테이블 데이터를 한번에 갖고올 때 사용 데이터 셋은 리턴으로 반환 데이터 있음 true 오류 또는 데이터 없음 false
        /// </summary>
        /// <param name="tname">테이블 명.</param>
        /// <param name="dataTable">데이터 셋.</param>
        /// <param name="errMsg">오류 내역.</param>
        /// <param name="condition">조회 기준.</param>
        /// <param name="sort">정렬 기준.</param>
        /// <param name="manualQry">수동 쿼리.</param>
        /// <returns></returns>
        public bool GetDataTable(string tname, out DataTable dataTable, out string errMsg, string condition = "", string sort = "", string manualQry = "")
        {
            // Both out values are assigned before any work, so a caller sees an empty table and an
            // empty message on the failure path.
            dataTable = new DataTable();
            errMsg = "";

            string qry;
            // A non-empty manualQry is run exactly as given, and tname, condition and sort are
            // then ignored.
            if (string.IsNullOrEmpty(manualQry))
            {
                // Example: tname "T", condition "A = 1" and sort "B DESC" build "SELECT * FROM T
                // WHERE A = 1 ORDER BY B DESC". With condition and sort left empty, only "SELECT *
                // FROM T" is run.
                qry = $"SELECT * FROM {tname}";
                // condition and sort are appended as raw SQL text, so the caller supplies complete
                // expressions, including any quotes around string literals.
                if (!string.IsNullOrEmpty(condition)) qry += $" WHERE {condition}";
                if (!string.IsNullOrEmpty(sort)) qry += $" ORDER BY {sort}";
            }
            else
                qry = manualQry;

            // A read needs no transaction, so the helper is created with IsDbTrans.NO.
            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                // Only a negative result counts as failure. A query that matches zero rows returns
                // true with an empty table.
                if (db.ExcuteQuery(qry) < 0)
                {
                    errMsg = db.ErrorMessage;
                    return false;
                }

                // Copy hands the caller its own DataTable with the same schema and rows, not the
                // helper's ResultDt object.
                dataTable = db.ResultDt.Copy();
                return true;
            }
        }

        /// <summary>
        /// 테이블 데이터를 한번에 갖고올 때 사용 데이터 셋은 리턴으로 반환 데이터 있음 true 오류 또는 데이터 없음 false
        /// </summary>
        /// <param name="dataTable">데이터 셋.</param>
        /// <param name="errMsg">오류 내역.</param>
        /// <param name="condition">조회 기준.</param>
        /// <param name="sort">정렬 기준.</param>
        /// <param name="manualQry">수동 쿼리.</param>
        /// <returns></returns>
        public bool GetDataTable(out DataTable dataTable, out string errMsg, string condition = "", string sort = "", string manualQry = "")
        {
            // Forwards an empty table name. Because manualQry overrides the built query, this
            // overload gives a result when the caller passes a full query there.
            return GetDataTable(string.Empty, out dataTable, out errMsg, condition, sort, manualQry);
        }

        /// <summary>
        /// 파라메터 조회: 쿼리의 @이름(names)에 값(values)을 순서대로 문자열 파라메터로 전달
        /// </summary>
        /// <param name="qry">쿼리문.</param>
        /// <param name="dataTable">데이터 셋.</param>
        /// <param name="errMsg">오류 내역.</param>
        /// <param name="names">파라메터 이름.</param>
        /// <param name="values">파라메터 값.</param>
        /// <returns></returns>
        public bool GetParamDataTable(string qry, out DataTable dataTable, out string errMsg, string[] names, params object[] values)
        {
            dataTable = new DataTable();
            errMsg = "";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                // Each entry in names becomes a STRING DbParam in the same order, and values are
                // bound by position. Example: qry "SELECT * FROM T WHERE A = @A AND B = @B" with
                // names {"A", "B"} and values ("1", "x"). Names are given without the '@', as in
                // the other calls in this class.
                db.Parameters.SetParam(names.Select(x => new DbParam(x, DbDataType.STRING)).ToArray());
                db.Parameters.SetValue(values);
                // The true argument accompanies every query here that uses the Parameters just
                // set.
                if (db.ExcuteQuery(qry, true) < 0)
                {
                    errMsg = db.ErrorMessage;
                    return false;
                }

                dataTable = db.ResultDt.Copy();
                return true;
            }
        }

        /// <summary>
        /// 데이터 입력(인수에 수신한 데이터가 들어가 있고 기본정보는 입력된 상태 사용중)
        /// </summary>
        /// <param name="tname">테이블 명.</param>
        /// <param name="dataTable">인수 데이터 셋.</param>
        /// <param name="errMsg">오류 내역.</param>
        /// <param name="mode">실행 방법.</param>
        /// <param name="keys">체크키.</param>
        /// <returns></returns>
        public bool SetDataTable(string tname, DataTable dataTable, out string errMsg, SetDataTableModes mode = SetDataTableModes.Insert, params string[] keys)
        {
            errMsg = "";

            // Holding _syncObj keeps this batch from interleaving with other locked writers in the
            // process, including SetMasterData, which shares the same cache and helpers.
            lock (_syncObj)
            {
                // Transactional helper: every return before Commit leaves the batch uncommitted.
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
                {
                    // DeleteAndInsert clears the whole table inside the same transaction. The rows
                    // are then inserted, so the table ends up holding exactly the input rows.
                    if (mode == SetDataTableModes.DeleteAndInsert)
                    {
                        if (db.ExcuteNonQuery($"DELETE FROM {tname}") < 0)
                        {
                            errMsg = db.ErrorMessage;
                            return false;
                        }
                    }

                    // With null or empty input, whatever has already run is committed. For
                    // DeleteAndInsert this leaves the table empty. For the other modes nothing has
                    // run, and the method simply returns true.
                    if (dataTable == null || dataTable.Rows.Count < 1)
                    {
                        db.Commit();
                        return true;
                    }

                    // Row dispatch by mode. InsertOrUpdate updates rows whose keys already match
                    // and inserts the rest. Update only updates. Insert and DeleteAndInsert insert
                    // every row. Any other mode value also reaches Insert.
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        if (mode == SetDataTableModes.InsertOrUpdate)
                        {
                            // CheckExist fails when keys is empty or names a column the input
                            // lacks, so InsertOrUpdate needs at least one valid key.
                            if (!CheckExist(db, tname, dataTable, i, keys, out bool exist, out DataTable rDt, out errMsg))
                                return false;

                            if (exist)
                            {
                                if (!Update(db, tname, dataTable, i, keys, out errMsg))
                                    return false;

                                // Skips the Insert below, so a matched row is written once.
                                continue;
                            }
                        }
                        else if (mode == SetDataTableModes.Update)
                        {
                            // Update mode never falls back to Insert. Its WHERE clause is built
                            // from keys, so the keys must be supplied.
                            if (!Update(db, tname, dataTable, i, keys, out errMsg))
                                return false;

                            continue;
                        }

                        // Reached in Insert and DeleteAndInsert mode, and in InsertOrUpdate mode
                        // when no row matched the keys.
                        if (!Insert(db, tname, dataTable, i, out errMsg))
                            return false;
                    }

                    // Reached only when every row succeeded. The first failing row returns with
                    // its errMsg and no commit.
                    db.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// 데이터 입력(인수에 수신한 데이터가 들어가 있고 기본정보는 입력된 상태 사용중)
        /// </summary>
        /// <param name="tname">테이블 명.</param>
        /// <param name="objDataTable">인수 데이터 셋.</param>
        /// <param name="errMsg">오류 내역.</param>
        /// <param name="mode">실행 방법.</param>
        /// <param name="keys">체크키.</param>
        /// <returns></returns>
        public bool SetDataTable(string tname, object objDataTable, out string errMsg, SetDataTableModes mode = SetDataTableModes.Insert, params string[] keys)
        {
            // The try covers serialization, conversion and the inner SetDataTable call, so an
            // exception from any of them becomes a false result.
            try
            {
                // Round-trips the object through JSON, so any shape that Json.NET serializes and
                // Util.JsonToDataTable accepts can be stored. The resulting column names must
                // match the target table for Insert and Update to use them.
                string json = JsonConvert.SerializeObject(objDataTable);
                var dataTable = Util.JsonToDataTable(json);
                return SetDataTable(tname, dataTable, out errMsg, mode, keys);
            }
            catch (Exception ex)
            {
                // The exception message is the only detail returned. The exception itself is not
                // rethrown.
                errMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Insert, Update, Delete
        /// </summary>
        /// <param name="qry">쿼리문.</param>
        /// <param name="errMsg">오류 내역.</param>
        /// <returns></returns>
        public bool ExcuteNonQuery(string qry, out string errMsg)
        {
            errMsg = string.Empty;

            // One statement in its own transaction, committed only when the helper reports no
            // failure.
            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
            {
                if (db.ExcuteNonQuery(qry) < 0)
                {
                    errMsg = db.ErrorMessage;
                    return false;
                }

                db.Commit();
            }

            return true;
        }

        /// <summary>
        /// 스키마 확인 및 버전 업
        /// </summary>
        /// <param name="errMsg">오류 내역.</param>
        /// <returns></returns>
        public int UpdateScheme(out string errMsg)
        {
            errMsg = "";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                // Lists user tables, leaving out SQLite's internal tables whose names start with
                // sqlite_. The returned count is used only to tell an empty file from an existing
                // one.
                int result = db.ExcuteQuery("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'");
                if (result < 0)
                {
                    errMsg = db.ErrorMessage;
                    return -1;
                }

                // Querys is read as a list of statement groups: group 0 builds the base schema,
                // and group N moves the schema from version N to N+1.
                DbScheme dbScheme = new DbScheme();
                // Zero user tables means a new file, so group 0 runs first. The results of these
                // calls are not checked.
                if (result == 0)
                {
                    for (int i = 0; i < dbScheme.Querys[0].Count; i++)
                    {
                        db.ExcuteQuery(dbScheme.Querys[0][i]);
                    }
                }

                // Reads the stored version row. After group 0 this table is expected to exist, so
                // a failure here returns -1.
                if (db.ExcuteQuery($"SELECT * FROM TBO_ENVSH_T WHERE ENV_CD = 'DB_VERSION'") < 0)
                {
                    errMsg = db.ErrorMessage;
                    return -1;
                }

                // A missing DB_VERSION row counts as version 1, meaning only group 0 has been
                // applied.
                int ver = (db.ResultDt.Rows.Count < 1 ? 1 : Util.ToInt(db.ResultDt.Rows[0]["ENV_VAL"]));
                // The copy keeps TBO_ENVSH_T's column layout for the write-back below. It is taken
                // now because later queries on this helper replace ResultDt.
                DataTable sv = db.ResultDt.Copy();

                // Example: with four groups and a stored version of 2, groups 2 and 3 run and
                // version 4 is stored. On a new file, group 0 runs above, ver is 1, and groups 1
                // to 3 run here.
                if (ver < dbScheme.Querys.Count)
                {
                    for (int i = ver; i < dbScheme.Querys.Count; i++)
                    {
                        for (int j = 0; j < dbScheme.Querys[i].Count; j++)
                        {
                            db.ExcuteQuery(dbScheme.Querys[i][j]);
                        }
                    }

                    // The stored version equals the number of groups, so the next call finds
                    // nothing to run until a group is added.
                    ver = dbScheme.Querys.Count;
                    // Rebuilds the copy as a single DB_VERSION row and upserts it keyed on ENV_CD.
                    // SetDataTable opens a separate transactional helper and takes _syncObj while
                    // this helper is still open.
                    sv.Rows.Clear();
                    sv.Rows.Add(sv.NewRow());
                    sv.Rows[0]["ENV_CD"] = "DB_VERSION";
                    sv.Rows[0]["ENV_NM"] = "DB 버전 정보";
                    sv.Rows[0]["ENV_VAL"] = ver.ToString();
                    if (!SetDataTable("TBO_ENVSH_T", sv, out errMsg, SetDataTableModes.InsertOrUpdate, new string[] { "ENV_CD" }))
                        return -1;
                }

                // Returns the current version, or -1 on failure. When no upgrade was needed, it is
                // the stored value.
                return ver;
            }
        }

        /// <summary>
        /// ARSP에서 수신한 마스터 데이터 저장
        /// </summary>
        /// <param name="tname">테이블 이름</param>
        /// <param name="dataTable">데이터 테이블</param>
        /// <param name="reqtNm">수신요청 테이블명</param>
        /// <param name="lastSeq">업데이트 SEQ</param>
        /// <param name="errMsg">오류 메세지</param>
        /// <returns></returns>
        public bool SetMasterData(string tname, DataTable dataTable, string reqtNm, int lastSeq, out string errMsg)
        {
            errMsg = "";

            // Shares _syncObj with SetDataTable because both write through the same Insert, Update
            // and Delete helpers and the static column cache.
            lock (_syncObj)
            {
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
                {
                    // With no rows, the method commits and returns true without touching
                    // RECV_SEQ_T, so lastSeq is not recorded.
                    if (dataTable == null || dataTable.Rows.Count < 1)
                    {
                        db.Commit();
                        return true;
                    }

                    // Keys come only from the fixed table map. A table missing from it is
                    // rejected, even if it exists in the database.
                    string[] keys = CheckAspMasterTableKey(tname);
                    if (keys == null || keys.Length < 1)
                    {
                        errMsg = tname + ": 체크키 목록을 찾을 수 않습니다.";
                        return false;
                    }

                    // Every incoming row must carry PROC_FG. Only the value "D" changes behaviour
                    // below.
                    if (!dataTable.Columns.Contains("PROC_FG"))
                    {
                        errMsg = tname + ": PROC_FG 컬럼이 존재하지 않습니다.";
                        return false;
                    }

                    // PROC_FG values are read into an array once. The loop below then tests each
                    // row's flag by index while columns are added to the table.
                    string[] proc_fg = new string[dataTable.Rows.Count];
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        proc_fg[i] = Util.ToString(dataTable.Rows[i]["PROC_FG"]);
                    }

                    // When SHOP_CD is a key but absent from the data, a string column is added and
                    // filled with the configured shop code for every row, so key lookups match
                    // local rows. The loop stops after the first SHOP_CD match.
                    for (int i = 0; i < keys.Length; i++)
                    {
                        if (keys[i] == "SHOP_CD" && !dataTable.Columns.Contains("SHOP_CD"))
                        {
                            dataTable.Columns.Add(new DataColumn("SHOP_CD", Type.GetType("System.String")));
                            for (int j = 0; j < dataTable.Rows.Count; j++)
                                dataTable.Rows[j]["SHOP_CD"] = AppConfig.Shop.Code;

                            break;
                        }
                    }

                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        // A "D" row is handled in one of two ways. If the data has USE_YN, the row
                        // is marked "N" and then upserted like any other row. Without USE_YN, the
                        // matching database row is deleted by its keys.
                        if (proc_fg[i] == "D")
                        {
                            if (dataTable.Columns.Contains("USE_YN"))
                        {
                                dataTable.Rows[i]["USE_YN"] = "N";
                            }
                            else
                {
                                // After a hard delete the row no longer exists, so the check below
                                // routes it to the insert branch, where a "D" row without USE_YN
                                // is not inserted again.
                                if (!Delete(db, tname, dataTable, i, keys, out errMsg))
                                    return false;
                            }
                        }

                        // CheckExist also returns the matched rows, whose columns tell below
                        // whether the table has UPD_DT and INS_DT.
                        if (!CheckExist(db, tname, dataTable, i, keys, out bool exist, out DataTable rDt, out errMsg))
                            return false;

                        if (exist)
                        {
                            // UPD_DT is added to the data only when the stored table has it, and
                            // is then stamped with the current time for this row before the
                            // update.
                            if (rDt.Columns.Contains("UPD_DT") && !dataTable.Columns.Contains("UPD_DT")) { dataTable.Columns.Add(new DataColumn("UPD_DT", Type.GetType("System.String"))); }
                            if (dataTable.Columns.Contains("UPD_DT")) { dataTable.Rows[i]["UPD_DT"] = Util.GetDateTimeNow(); }

                            if (!Update(db, tname, dataTable, i, keys, out errMsg))
                                return false;
                        }
                        else
                        {
                            // INS_DT follows the same rule as UPD_DT, for rows that are about to
                            // be inserted.
                            if (rDt.Columns.Contains("INS_DT") && !dataTable.Columns.Contains("INS_DT")) { dataTable.Columns.Add(new DataColumn("INS_DT", Type.GetType("System.String"))); }
                            if (dataTable.Columns.Contains("INS_DT")) { dataTable.Rows[i]["INS_DT"] = Util.GetDateTimeNow(); }

                            // A new "D" row is inserted only as an inactive row, with USE_YN set
                            // to "N". Without USE_YN, it is skipped.
                            if (proc_fg[i] == "D")
                            {
                                if (dataTable.Columns.Contains("USE_YN"))
                                {
                                    dataTable.Rows[i]["USE_YN"] = "N";
                                    if (!Insert(db, tname, dataTable, i, out errMsg)) { return false; }
                                }
                            }
                            else
                            { 
                            if (!Insert(db, tname, dataTable, i, out errMsg))
                                return false;
                        }
                        }
                    }

                    // Records the last received sequence for reqtNm in the same transaction, so
                    // the row changes and the progress marker commit together. lastSeq is written
                    // as a number. The timestamp is quoted text from Util.GetDateTimeNow.
                    string qry = $"UPDATE RECV_SEQ_T SET LAST_SEQ = {lastSeq.ToString()}, UPD_DT = '{Util.GetDateTimeNow()}'";
                    qry += " WHERE REQT_NM = @REQT_NM";
                    db.Parameters.SetParam(new DbParam("REQT_NM", DbDataType.STRING));
                    db.Parameters.SetValue(reqtNm);
                    if (db.ExcuteNonQuery(qry, true) < 0)
                        return false;

                    // Reached only after every row and the RECV_SEQ_T update succeeded.
                    db.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// ASP MASTER 데이터 삭제 
        /// </summary>
        /// <returns></returns>
        public bool DeleteOnlyProdInfo()
        {
            // In SQLite, INSTR returns 0 when '%' does not occur in PROD_CD. Product codes without
            // '%' are deleted and those containing it are kept.
            string qry = @"DELETE FROM TBO_PRODM_T 
                           WHERE INSTR(PROD_CD, '%') = 0";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                if (db.ExcuteNonQuery(qry, true) < 0)
                {
                    string errMsg = db.ErrorMessage;
                    // The error goes only to the file log. The caller receives just false.
                    LogManager.Instance.Write("TBO_PRODM_T 일반상품 data 삭제 오류 [TBO_PRODM_T] : " + errMsg, LogOption.File, LogLevel.Error);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 30일 경과 데이터 삭제
        /// </summary>
        /// <param name="tname">테이블 이름</param>
        /// <returns></returns>
        public bool DeleteDataByOrderNo(string tname)
        {
            DateTime cDate = DateTime.Now;
            int addDay = -30;

            // The cutoff is the current local time moved back 30 days, formatted as yyyyMMdd.
            DateTime calDt = cDate.AddDays(addDay);
            string standardDateTime = calDt.ToString("yyyyMMdd");
            // Deletes rows of tname whose ORDER_NO belongs to an order header with an INS_DATE
            // before the cutoff. The comparison is textual, so a same-day value longer than eight
            // characters sorts after the cutoff and is kept. The header table itself is not
            // changed here.
            string qry = "DELETE FROM " + tname + " WHERE ORDER_NO IN (SELECT ORDER_NO FROM TBO_ODHDR_T WHERE (TBO_ODHDR_T.INS_DATE < '" + standardDateTime + "'))";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                if (db.ExcuteNonQuery(qry, true) < 0)
                {
                    string errMsg = db.ErrorMessage;
                    LogManager.Instance.Write("30일 경과 data 삭제 오류 [" + tname + "] : " + errMsg, LogOption.File, LogLevel.Error);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 30일 경과 데이터 삭제
        /// </summary>
        /// <param name="tname">테이블 이름</param>
        /// <returns></returns>
        public bool DeleteDataByInsDate(string tname)
        {
            DateTime cDate = DateTime.Now;
            int addDay = -30;

            DateTime calDt = cDate.AddDays(addDay);
            string standardDateTime = calDt.ToString("yyyyMMdd");
            // Same cutoff as DeleteDataByOrderNo, applied directly to the INS_DATE column of
            // tname. The table must have that column.
            string qry = "DELETE FROM " + tname + " WHERE INS_DATE < '" + standardDateTime + "'";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                if (db.ExcuteNonQuery(qry, true) < 0)
                {
                    string errMsg = db.ErrorMessage;
                    LogManager.Instance.Write("30일 경과 data 삭제 오류 [" + tname + "] : " + errMsg, LogOption.File, LogLevel.Error);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 주문번호 생성
        /// </summary>
        /// <param name="orderNo">주문번호</param>
        /// <param name="errMsg">오류메세지</param>
        /// <returns></returns>
        public bool CreateOrderNo(out string orderNo, out string errMsg)
        {
            orderNo = "";
            errMsg = "";
            // Issuing runs under _syncObj, so two threads in this process cannot read the same
            // maximum and issue the same number.
            lock (_syncObj)
            {
                // Non-transactional: each statement stands on its own, and the queue insert is
                // kept even if a later step fails.
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
                {
                    string regValue = "";
                    try
                    {
                        // Reads the last number written by this method. CreateSubKey opens the
                        // key, creating it when needed. Any registry exception, such as missing
                        // rights on LocalMachine, ends the call with its message.
                        using (RegistryKey registrySubKey = Registry.LocalMachine.CreateSubKey("SOFTWARE").CreateSubKey("NICE").CreateSubKey("PlusTableAgent"))
                        {
                            regValue = Util.ToString(registrySubKey.GetValue("seqno"));
                        }
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                        return false;
                    }

                    // Adds a queue row so that SEQ_NO advances. SEQ_NO is taken to be assigned by
                    // the database, as InitSequence's reset of SQLITE_SEQUENCE for this table
                    // implies.
                    string qry = $"INSERT INTO TBO_ORDNO_Q(INS_DT) VALUES('{Util.GetDateTimeNow()}')";
                    if (db.ExcuteNonQuery(qry) < 0)
                    {
                        errMsg = db.ErrorMessage;
                        return false;
                    }

                    //한건 이상 형성하여 추출
                    qry = "SELECT MAX(SEQ_NO) AS SEQ_NO FROM TBO_ORDNO_Q";
                    // Fewer than one row, including failure, is treated as an error.
                    if (db.ExcuteQuery(qry) < 1)
                    {
                        errMsg = db.ErrorMessage;
                        return false;
                    }

                    string seqNo = Util.ToString(db.ResultDt.Rows[0]["SEQ_NO"]);
                    // The expected layout is 13 characters: yyMMdd, one terminal digit, and a
                    // six-digit counter. Anything empty or shorter is replaced by thirteen zeros,
                    // so the date test below always forces a restart.
                    if (seqNo == "" || seqNo.Length < 13) seqNo = "0000000000000";

                    DateTime now = DateTime.Now;
                    string ymd = now.ToString("yyMMdd");
                    // When the first six characters are not today's yyMMdd, numbering restarts for
                    // the new day.
                    if (seqNo.Substring(0, 6) != ymd)
                {
                        // PosNo contributes one digit. Values outside 0 to 9 become 0.
                        int pos = Util.ToInt(AppConfig.Shop.PosNo);
                        if (pos < 0 || pos > 9) pos = 0;
                        // Example: with today's digits D, terminal 3, an empty registry and a time
                        // of 14:05, the new number is D + "3" + "140501". With a registry value
                        // present, it is D + "3" + "000001".
                        string deq = regValue == "" ? now.ToString("HHmm") + "01" : "000001";
                        seqNo = ymd + pos.ToString() + deq;
                        // Clears the queue and sets its sequence to the new number, so the next
                        // insert continues from it. The number built here is also the one
                        // returned.
                        if (!InitSequence(db, "TBO_ORDNO_Q", seqNo, out errMsg)) return false;
                    }
                    // Compares as 64-bit numbers. If the registry holds a number at or beyond the
                    // database's, numbering continues from the registry. Example: registry
                    // D3000007 against D3000005 gives D3000008. This keeps numbers from repeating
                    // after the queue is reset or replaced.
                    if (Util.ToInt64(regValue) >= Util.ToInt64(seqNo))
                    {
                        seqNo = Util.ToString(Util.ToInt64(regValue) + 1);
                        if (!InitSequence(db, "TBO_ORDNO_Q", seqNo, out errMsg)) return false;
                    }

                    try
                    {
                        // Stores the issued number so the next call can compare against it. A
                        // write failure returns false, and no order number is handed out.
                        using (RegistryKey registrySubKey = Registry.LocalMachine.CreateSubKey("SOFTWARE").CreateSubKey("NICE").CreateSubKey("PlusTableAgent", true))
                        {
                            registrySubKey.SetValue("seqno", seqNo);
                        }
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                        return false;
                    }

                    // Returned only after both the database and the registry steps succeeded.
                    orderNo = seqNo;
                }
            }

            return true;
        }

        /// <summary>
        /// 데이터를 삭제하고 SEQ_NO를 초기화
        /// </summary>
        /// <param name="db"></param>
        /// <param name="seqName"></param>
        /// <param name="seq"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        private static bool InitSequence(DbHelper db, string seqName, string seq, out string errMsg)
        {
            errMsg = "";

            // Empties the sequence table before its counter is set. seqName is pasted into the SQL
            // as given.
            if (db.ExcuteNonQuery($"DELETE FROM {seqName}") < 0)
            {
                errMsg = db.ErrorMessage;
                return false;
            }

            // SQLITE_SEQUENCE holds the highest AUTOINCREMENT value per table. Setting seq to N
            // makes the next insert into seqName receive N + 1. The UPDATE changes nothing if the
            // table has no row there yet.
            string qry = string.Format("UPDATE SQLITE_SEQUENCE SET seq = {0} WHERE name = '{1}'", seq, seqName);
            if (db.ExcuteNonQuery(qry) < 0)
            {
                errMsg = db.ErrorMessage;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 테이블 정보 초기화
        /// </summary>
        /// <param name="tblNo">테이블번호</param>
        /// <param name="errMsg">메세지</param>
        /// <returns></returns>
        public bool ResetTabletInfo(string tblNo, out string errMsg)
        {
            errMsg = "";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {

                // The doubled braces survive interpolation as literal {NAME} markers, which the
                // Replace calls turn into SQL literals. TABLET_ID, IP, app version, type and
                // status become empty strings, and SET_YN becomes 'N'.
                string qry = $@"UPDATE 
                                                TBO_TBLET_T 
                                         SET       
                                                TABLET_ID       = {{TABLET_ID}},
                                                TABLET_IP       = {{TABLET_IP}},
                                                TABLET_APP_VER  = {{TABLET_APP_VER}},
                                                TABLET_TYPE     = {{TABLET_TYPE}}, 
                                                TABLET_STATUS   = {{TABLET_STATUS}}, 
                                                SET_YN          = {{SET_YN}}
                                        WHERE
                                                TBL_NO = @TBL_NO"
                                .Replace("{TABLET_ID}", "''")
                                .Replace("{TABLET_IP}", "''")
                                .Replace("{TABLET_APP_VER}", "''")
                                .Replace("{TABLET_TYPE}", "''")
                                .Replace("{TABLET_STATUS}", "''")
                                .Replace("{SET_YN}", "'N'");

                // Only the table number is bound as a parameter. The reset values are fixed in the
                // SQL text.
                db.Parameters.SetParam(new DbParam("TBL_NO", DbDataType.STRING));
                db.Parameters.SetValue(tblNo);
                // Runs without a transaction and without _syncObj, so the update stands on its
                // own.
                if (db.ExcuteNonQuery(qry, true) < 0)
                {
                    errMsg = db.ErrorMessage;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 테이블 서비스 명령 INSERT
        /// </summary>
        /// <param name="tableCd">테이블번호</param>
        /// <param name="cmd">명령문</param>
        /// <param name="errMsg">메세지</param>
        /// <returns></returns>
        public bool InsertSVCMD(string tableCd, string cmd, out string errMsg)
        {
            errMsg = "";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                // A new command row for the current shop and the given table. SEQ and DONE are not
                // supplied, so they take whatever the table assigns by default.
                string qry = @"INSERT INTO 
                                                TBO_SVCMD_T
                                               (SHOP_CD,
                                                TABLE_CD,
                                                CMD)
                                         VALUES
                                               (@SHOP_CD,
                                                @TABLE_CD,
                                                @CMD) ";

                db.Parameters.SetParam(new DbParam("SHOP_CD", DbDataType.STRING), new DbParam("TABLE_CD", DbDataType.STRING), new DbParam("CMD", DbDataType.STRING));
                // Values bind in the order the three parameters were declared: shop code, table
                // code, command.
                db.Parameters.SetValue(AppConfig.Shop.Code, tableCd, cmd);
                if (db.ExcuteNonQuery(qry, true) < 0)
                {
                    errMsg = db.ErrorMessage;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 테이블 서비스 명령 CONFIRM
        /// </summary>
        /// <param name="seq">SEQ_NO</param>
        /// <param name="done">O : 처리, X : 실패, D : 삭제</param>
        /// <param name="errMsg">메세지</param>
        /// <returns></returns>
        public bool DoneSVCMD(int? seq, string done, out string errMsg)
        {
            errMsg = "";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                // The SEQ value is formatted directly into the SQL text, while the DONE flag is
                // bound as a parameter.
                string qry = string.Format(@"UPDATE 
                                                TBO_SVCMD_T
                                         SET
                                                DONE = @DONE 
                                         WHERE  
                                                SEQ = {0} "
                                , seq);

                db.Parameters.SetParam(new DbParam("DONE", DbDataType.STRING));
                db.Parameters.SetValue(done);
                if (db.ExcuteNonQuery(qry, true) < 0)
                {
                    errMsg = db.ErrorMessage;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 테이블 서비스 명령 전체 삭제
        /// </summary>
        /// <param name="errMsg">메세지</param>
        /// <returns></returns>
        public bool DelSVCMD(out string errMsg)
        {
            errMsg = "";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                // Marks every pending command (DONE = 'N') as 'D' instead of removing rows.
                // Commands already set to 'O' or 'X' are left as they are.
                string qry = string.Format(@"UPDATE 
                                                TBO_SVCMD_T
                                         SET
                                                DONE = '{0}' 
                                         WHERE  
                                                DONE = 'N' "
                                , "D");

                if (db.ExcuteNonQuery(qry) < 0)
                {
                    errMsg = db.ErrorMessage;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 호출서비스 완료
        /// </summary>
        /// <param name="orderNo">주문번호</param>
        /// <param name="errMsg">메세지</param>
        /// <returns></returns>
        public bool CallSvcConfirm(string orderNo, out string errMsg)
        {
            errMsg = "";

            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                db.Parameters.SetParam(new DbParam("ORDER_NO", DbDataType.STRING));
                db.Parameters.SetValue(orderNo);
                // Status '3' is written for every service-call row of the order, without checking
                // the rows' current status.
                if (db.ExcuteNonQuery(@"Update TBO_CLSVC_T Set CALL_SVC_STATUS = '3'
                                                  Where  ORDER_NO = @ORDER_NO", true) < 0)
                {
                    errMsg = db.ErrorMessage;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// PROD_SYNC_DATE 상품 동기화 날짜 확인 
        /// </summary>
        /// <param name="uploadDate">업로드 날짜</param>
        /// <param name="downloadDate">다운로드 날짜</param>
        /// <param name="errMsg">오류 메세지</param>
        /// <returns></returns>
        public bool GetProdSyncDate(out string uploadDate, out string downloadDate, out string errMsg)
        {
            uploadDate = downloadDate = errMsg = "";

            string qry;
            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                // Each scalar subquery yields NULL when no row matches, and a SELECT without FROM
                // still returns one row. A successful run therefore always gives one row, and the
                // "< 1" test catches only failure.
                qry = @"
                        SELECT 
	                        (SELECT ENV_VAL FROM TBO_ENVSH_T WHERE ENV_CD = 'PROD_UP_DATE' LIMIT 1) PROD_UP_DATE,
	                        (SELECT ENV_VAL FROM TBO_ENVSH_T WHERE ENV_CD = 'PROD_DOWN_DATE' LIMIT 1) PROD_DOWN_DATE";

                if (db.ExcuteQuery(qry) < 1)
                {
                    errMsg = db.ErrorMessage;
                    return false;
                }

                uploadDate = Util.ToString(db.ResultDt.Rows[0]["PROD_UP_DATE"]).Trim();
                // A missing or blank value falls back to the fixed default timestamp string, so
                // callers always receive a comparable value.
                if (uploadDate == "") { uploadDate = "19000101000000"; }

                downloadDate = Util.ToString(db.ResultDt.Rows[0]["PROD_DOWN_DATE"]).Trim();
                if (downloadDate == "") { downloadDate = "19000101000000"; }
            }

            return true;
        }

        /// <summary>
        /// PROD_SYNC_DATE 상품 동기화 날짜 저장
        /// </summary>
        /// <param name="uploadDate">업로드 날짜</param>
        /// <param name="downloadDate">다운로드 날짜</param>
        /// <param name="errMsg">오류 메세지</param>
        /// <returns></returns>
        public bool SetProdSyncDate(string uploadDate, string downloadDate, out string errMsg)
        {
            errMsg = "";

            lock (_syncObj)
            {
                // The delete-and-insert pairs for both keys share one transaction, so either both
                // stored timestamps change or neither does.
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
                {
                    string qry = @"INSERT INTO TBO_ENVSH_T(ENV_CD, ENV_NM, ENV_VAL) VALUES(@ENV_CD, @ENV_NM, @ENV_VAL)";
                    // The three parameters are declared once. Each insert below only swaps in new
                    // values for the same statement.
                    db.Parameters.SetParam(new DbParam("ENV_CD", DbDataType.STRING), new DbParam("ENV_NM", DbDataType.STRING), new DbParam("ENV_VAL", DbDataType.STRING));
                    // An empty argument leaves that key's stored value untouched. Passing both
                    // empty commits no change and still returns true.
                    if (!string.IsNullOrEmpty(uploadDate))
                    {
                        // Removing the old row first keeps one row per ENV_CD, since the insert
                        // below always adds a new row.
                        if (db.ExcuteNonQuery("DELETE FROM TBO_ENVSH_T WHERE ENV_CD = 'PROD_UP_DATE'") < 0)
                        {
                            errMsg = db.ErrorMessage;
                            return false;
                        }
                        db.Parameters.SetValue("PROD_UP_DATE", "상품 마스터 업로드 동기화 일시", uploadDate);
                        if (db.ExcuteNonQuery(qry, true) < 0)
                        {
                            errMsg = db.ErrorMessage;
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(downloadDate))
                    {
                        if (db.ExcuteNonQuery("DELETE FROM TBO_ENVSH_T WHERE ENV_CD = 'PROD_DOWN_DATE'") < 0)
                        {
                            errMsg = db.ErrorMessage;
                            return false;
                        }
                        db.Parameters.SetValue("PROD_DOWN_DATE", "상품 마스터 다운로드 동기화 일시", downloadDate);
                        if (db.ExcuteNonQuery(qry, true) < 0)
                        {
                            errMsg = db.ErrorMessage;
                            return false;
                        }
                    }

                    db.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// PROD_SYNC_DATE 상품 동기화 날짜 확인 
        /// </summary>
        /// <param name="envCd">환경코드</param>
        /// <param name="uploadDate">업로드 날짜</param>
        /// <param name="errMsg">오류 메세지</param>
        /// <returns></returns>
        public bool GetAspSyncDate(string envCd, out string uploadDate, out string errMsg)
        {
            uploadDate = errMsg = "";

            string qry;
            using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.NO))
            {
                // Same single-row scalar form as GetProdSyncDate, so success always yields one
                // row, with NULL when envCd is absent.
                qry = "SELECT (SELECT ENV_VAL FROM TBO_ENVSH_T WHERE ENV_CD = @ENV_CD) ENV_VAL";
                db.Parameters.SetParam(new DbParam("ENV_CD", DbDataType.STRING));
                db.Parameters.SetValue(envCd);

                // Reached only when the query fails. The method then tries to store the default
                // timestamp for envCd. If that works, it returns true, and uploadDate keeps the
                // empty value assigned at the start.
                if (db.ExcuteQuery(qry, true) < 1)
                {
                    if (SetAspSyncDate(envCd, "19000101000000", out string meg))
                        return true;

                    uploadDate = "19000101000000";
                    errMsg = db.ErrorMessage;
                    return false;
                }

                // A NULL or blank stored value falls back to the default timestamp.
                uploadDate = Util.ToString(db.ResultDt.Rows[0]["ENV_VAL"]).Trim();
                if (uploadDate == "") { uploadDate = "19000101000000"; }
            }

            return true;
        }

        /// <summary>
        /// PROD_SYNC_DATE 상품 동기화 날짜 저장
        /// </summary>
        /// <param name="envCd">환경코드</param>
        /// <param name="uploadDate">업로드 날짜</param>
        /// <param name="errMsg">오류 메세지</param>
        /// <returns></returns>
        public bool SetAspSyncDate(string envCd, string uploadDate, out string errMsg)
        {
            errMsg = "";

            // Codes of six characters or fewer get "_UP_DATE" appended. Example: "MS010" becomes
            // "MS010_UP_DATE", while "MS010_UP_DATE" is kept as it is.
            envCd = envCd.Length > 6 ? envCd : envCd + "_UP_DATE";

            lock (_syncObj)
            {
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
                {
                    string qry = @"INSERT INTO TBO_ENVSH_T(ENV_CD, ENV_NM, ENV_VAL) VALUES(@ENV_CD, @ENV_NM, @ENV_VAL)";
                    db.Parameters.SetParam(new DbParam("ENV_CD", DbDataType.STRING), new DbParam("ENV_NM", DbDataType.STRING), new DbParam("ENV_VAL", DbDataType.STRING));

                    // An empty uploadDate changes nothing. The transaction commits empty, and the
                    // method returns true.
                    if (!string.IsNullOrEmpty(uploadDate))
                    {
                        string q = @"DELETE FROM TBO_ENVSH_T WHERE ENV_CD = @ENV_CD";
                        // The parameter list is replaced with ENV_CD alone for the delete, then
                        // rebuilt with all three names before the insert.
                        db.Parameters.SetParam(new DbParam("ENV_CD", DbDataType.STRING));
                        db.Parameters.SetValue(envCd);
                        if (db.ExcuteNonQuery(q, true) < 0)
                        {
                            errMsg = db.ErrorMessage;
                            return false;
                        }
                        db.Parameters.SetParam(new DbParam("ENV_CD", DbDataType.STRING), new DbParam("ENV_NM", DbDataType.STRING), new DbParam("ENV_VAL", DbDataType.STRING));
                        // ENV_NM uses the code's text before the first underscore. Example:
                        // "MS010_UP_DATE" gives "MS010" followed by the fixed description.
                        db.Parameters.SetValue(envCd, envCd.Split("_")[0] + " 마스터 업로드 동기화 일시", uploadDate);
                        if (db.ExcuteNonQuery(qry, true) < 0)
                        {
                            errMsg = db.ErrorMessage;
                            return false;
                        }
                    }

                    db.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// Dark Mode <-> Light Mode 
        /// </summary>
        /// <param name="DarkMode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool SetDarkOrLightMode(string DarkMode, out string errMsg)
        {
            errMsg = "";

            lock (_syncObj)
            {
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
                {
                    string qry = "";

                    // Only "DARK" sets 'Y'. "LIGHT", null and any other value set 'N'.
                    switch (DarkMode)
                    {
                        // Applies to every tablet row whose TABLET_TYPE is set. The {"Y"}
                        // interpolation just inserts the letter Y.
                        case "DARK": qry = $@"UPDATE TBO_TBLET_T SET DARK_MODE = '{"Y"}' WHERE TABLET_TYPE IS NOT NULL"; break;
                        case "LIGHT":
                        default: qry = $@"UPDATE TBO_TBLET_T SET DARK_MODE = '{"N"}' WHERE TABLET_TYPE IS NOT NULL"; break;
                    }

                    if (db.ExcuteNonQuery(qry) < 0)
                    {
                        errMsg = db.ErrorMessage;
                        return false;
                    }

                    db.Commit();
                }
            }

            return true;
        }


        /// <summary>
        /// 매점 마감 여부
        /// </summary>
        /// <param name="storeStatus"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool SetStoreCloseFg(string storeStatus, out string errMsg)
        {
            errMsg = "";

            lock(_syncObj)
            {
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
                {
                    string qry = "";

                    // "OPEN" and any unrecognized value write '1'. Only "CLOSE" writes '2'. Like
                    // the dark-mode update, it touches every row with a non-null TABLET_TYPE.
                    if(storeStatus == "OPEN")
                    {
                        qry = $@"UPDATE TBO_TBLET_T SET STORE_CLOSE_FG = '{1}' WHERE TABLET_TYPE IS NOT NULL";
                    }
                    else if(storeStatus == "CLOSE")
                    {
                        qry = $@"UPDATE TBO_TBLET_T SET STORE_CLOSE_FG = '{2}' WHERE TABLET_TYPE IS NOT NULL";
                    }
                    else
                    {
                        qry = $@"UPDATE TBO_TBLET_T SET STORE_CLOSE_FG = '{1}' WHERE TABLET_TYPE IS NOT NULL";
                    }

                    if (db.ExcuteNonQuery(qry) < 0)
                    {
                        errMsg = db.ErrorMessage;
                        return false;
                    }

                    db.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// TBL_STOCK_T FLAG값 설정
        /// </summary>
        /// <param name="key">환경코드</param>
        /// <param name="value">Flag값</param>
        /// <param name="errMsg">오류메시지</param>
        /// <returns></returns>
        public bool UpdateStockSetEnvVal(string key, string value, out string errMsg)
        {
            errMsg = "";

            lock (_syncObj)
            {
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
                {
                    string qry = "";
                    string insDt = Util.GetDateTimeNow();

                    // The value and code are bound as parameters. The timestamp from
                    // Util.GetDateTimeNow is placed into the SQL text without quotes.
                    qry = $@"UPDATE TBO_STOCK_T 
                                      SET ENV_SET_VAL = @ENV_SET_VAL, INS_DT = {insDt} 
                                      WHERE ENV_SET_CD = @ENV_SET_CD";

                    db.Parameters.SetParam(new DbParam("ENV_SET_VAL", DbDataType.STRING), new DbParam("ENV_SET_CD", DbDataType.STRING));
                    db.Parameters.SetValue(value, key);
                    if (db.ExcuteNonQuery(qry, true) < 0)
                    {
                        errMsg = db.ErrorMessage;
                        return false;
                    }

                    db.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// SCD_PRODM_T 전산재고 초기화
        /// </summary>
        /// <param name="stockInitType">재고 수량 초기화 구분(0: 설정된 수량으로 초기화, 1: 0으로 초기화)</param>
        /// <param name="errMsg">오류 메세지</param>
        /// <returns></returns>
        public bool InitStockCurQty(string stockInitType, out string errMsg)
        {
            errMsg = "";

            lock(_syncObj)
            {
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
                {
                    string qry = "";
                    string insDt = Util.GetDateTimeNow();

                    // Type "1" zeroes both the initial and the current quantity. Type "0" resets
                    // the current quantity to the configured initial one.
                    if (stockInitType == "1")
                    {
                        qry = $@"UPDATE SCD_PRODM_T SET STOCK_INIT_QTY = 0, STOCK_CUR_QTY = 0";
                    }
                    else if(stockInitType == "0")
                    {
                        qry = $@"UPDATE SCD_PRODM_T SET STOCK_CUR_QTY = STOCK_INIT_QTY";
                    }
                    else
                    {
                        // Any other type runs nothing and still reports success.
                        return true;
                    }

                    if (db.ExcuteNonQuery(qry) < 0)
                    {
                        errMsg = db.ErrorMessage;
                        return false;
                    }

                    db.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// 주문시 현재 재고량 변경
        /// </summary>
        /// <param name="prodCd">상품코드</param>
        /// <param name="qty">변경 수량</param>
        /// <param name="errMsg">오류 메세지</param>
        /// <returns></returns>
        public bool UpdateOrederedStockCurQty(string prodCd, int qty, out string errMsg)
        {
            errMsg = "";

            lock (_syncObj)
            {
                using (DbHelper db = DbHelper.Create(_dbConn, IsDbTrans.YES))
                {
                    string qry = "";
                    string insDt = Util.GetDateTimeNow();

                    // Subtracts qty from the current stock of one product, so a negative qty adds
                    // stock. Nothing here stops STOCK_CUR_QTY from going below zero.
                    qry = $@"UPDATE SCD_PRODM_T 
                                      SET STOCK_CUR_QTY = STOCK_CUR_QTY - {qty}, UPD_DT = {insDt} 
                                      WHERE PROD_CD = @PROD_CD";

                    db.Parameters.SetParam(new DbParam("PROD_CD", DbDataType.STRING));
                    db.Parameters.SetValue(prodCd);
                    if (db.ExcuteNonQuery(qry, true) < 0)
                    {
                        errMsg = db.ErrorMessage;
                        return false;
                    }

                    db.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// 테이블 데이터 Insert
        /// </summary>
        /// <param name="db">DB 객체</param>
        /// <param name="tname">테이블 이름</param>
        /// <param name="dataTable">Insert 내역</param>
        /// <param name="index">Insert할 Row 번호</param>
        /// <param name="errMsg">ErrorMessage</param>
        /// <returns></returns>
        private static bool Insert(DbHelper db, string tname, DataTable dataTable, int index, out string errMsg)
        {
            // The cached column list decides which input columns are written. A failure to read it
            // returns false.
            if (!GetScheme(db, tname, out DataTable scheme, out errMsg))
                return false;

            // Works on a one-row clone, so dropping columns never alters the caller's table.
            DataTable dt = dataTable.Clone();
            dt.Rows.Add(dataTable.Rows[index].ItemArray);
            // Input columns missing from the stored table are removed. Example: input A, B, X
            // against a table with A and B writes only A and B.
            foreach (DataColumn col in dataTable.Columns)
            {
                if (!scheme.Columns.Contains(col.ColumnName))
                    dt.Columns.Remove(col.ColumnName);
            }

            string cols = "", values = "";
            DbParam[] parms = new DbParam[dt.Columns.Count];
            object[] objs = new object[dt.Columns.Count];
            // Column names, placeholders, parameter types and values are built in the same order,
            // so positional binding lines up.
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                if (j > 0)
                {
                    cols += ", ";
                    values += ", ";
                }

                cols += dt.Columns[j].ColumnName;
                values += "@" + dt.Columns[j].ColumnName;
                parms[j] = GetDbParam(dt.Columns[j]);
                objs[j] = dt.Rows[0][dt.Columns[j].ColumnName];
            }

            // Example: "INSERT INTO T(A, B) VALUES(@A, @B)". Stored columns absent from the input
            // are left to the table's defaults.
            string qry = $"INSERT INTO {tname}({cols}) VALUES({values})";
            db.Parameters.SetParam(parms);
            db.Parameters.SetValue(objs);
            if (db.ExcuteNonQuery(qry, true) < 0)
            {
                errMsg = db.ErrorMessage;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 테이블 데이터 Update
        /// </summary>
        /// <param name="db">DB 객체</param>
        /// <param name="tname">테이블 이름</param>
        /// <param name="dataTable">Update 내역</param>
        /// <param name="index">Update할 Row 번호</param>
        /// <param name="errMsg">ErrorMessage</param>
        /// <returns></returns>
        private static bool Update(DbHelper db, string tname, DataTable dataTable, int index, string[] keys, out string errMsg)
        {
            if (!GetScheme(db, tname, out DataTable scheme, out errMsg))
                return false;

            // Same clone-and-filter step as Insert, so only columns the stored table has take
            // part.
            DataTable dt = dataTable.Clone();
            dt.Rows.Add(dataTable.Rows[index].ItemArray);
            foreach (DataColumn col in dataTable.Columns)
            {
                if (!scheme.Columns.Contains(col.ColumnName))
                    dt.Columns.Remove(col.ColumnName);
            }

            string cols = "", where = "";
            List<DbParam> parms = new List<DbParam>();
            List<object> objs = new List<object>();
            Dictionary<string, string> checkKeys = new Dictionary<string, string>();
            // Key names go into a dictionary for lookup. A key listed twice makes Add throw.
            for (int j = 0; j < keys.Length; j++)
            {
                checkKeys.Add(keys[j], "");
            }

            // Every remaining non-key column goes into SET with its current value, including
            // DBNull values.
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                if (!checkKeys.ContainsKey(dt.Columns[j].ColumnName))
                {
                    if (cols != "")
                        cols += ", ";

                    cols += dt.Columns[j].ColumnName + " = @" + dt.Columns[j].ColumnName;
                    parms.Add(GetDbParam(dt.Columns[j]));
                    objs.Add(dt.Rows[0][dt.Columns[j].ColumnName]);
                }
            }

            // Key columns form the WHERE clause. Their parameters come after the SET parameters,
            // matching the order of the placeholders in the text.
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                if (checkKeys.ContainsKey(dt.Columns[j].ColumnName))
                {
                    if (where != "")
                        where += " AND ";

                    where += dt.Columns[j].ColumnName + " = @" + dt.Columns[j].ColumnName;
                    parms.Add(GetDbParam(dt.Columns[j]));
                    objs.Add(dt.Rows[0][dt.Columns[j].ColumnName]);
                }
            }

            // Example: keys SHOP_CD and EMP_NO with columns SHOP_CD, EMP_NO and NAME give "UPDATE
            // T SET NAME = @NAME WHERE SHOP_CD = @SHOP_CD AND EMP_NO = @EMP_NO".
            string qry = $"UPDATE {tname} SET {cols} WHERE {where}";
            db.Parameters.SetParam(parms.ToArray());
            db.Parameters.SetValue(objs.ToArray());
            if (db.ExcuteNonQuery(qry, true) < 0)
            {
                errMsg = db.ErrorMessage;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 테이블 데이터 Delete
        /// </summary>
        /// <param name="db">DB 객체</param>
        /// <param name="tname">테이블 이름</param>
        /// <param name="dataTable">Delete 내역</param>
        /// <param name="index">Delete할 Row 번호</param>
        /// <param name="errMsg">ErrorMessage</param>
        /// <returns></returns>
        private static bool Delete(DbHelper db, string tname, DataTable dataTable, int index, string[] keys, out string errMsg)
        {
            errMsg = "";

            string where = "";
            DbParam[] parms = new DbParam[keys.Length];
            object[] objs = new object[keys.Length];
            // Every key must be a column of the input table, or the delete is refused before any
            // SQL runs. The stored schema is not consulted here.
            for (int i = 0; i < keys.Length; i++)
            {
                if (!dataTable.Columns.Contains(keys[i]))
                {
                    errMsg = "체크키 필드명이 잘못 입력되었습니다.";
                    return false;
                }

                if (where != "")
                    where += " AND ";

                where += keys[i] + " = @" + keys[i];
                parms[i] = GetDbParam(dataTable.Columns[keys[i]]);
                objs[i] = dataTable.Rows[index][keys[i]];
            }

            // Removes every stored row whose key values equal this input row's values.
            string qry = $"DELETE FROM {tname} WHERE {where}";
            db.Parameters.SetParam(parms);
            db.Parameters.SetValue(objs);
            if (db.ExcuteNonQuery(qry, true) < 0)
            {
                errMsg = db.ErrorMessage;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 테이블 데이터 Check Exist
        /// </summary>
        /// <param name="db">DB 객체</param>
        /// <param name="tname">테이블 이름</param>
        /// <param name="dataTable">Check 내역</param>
        /// <param name="index">Check 할 Row 번호</param>
        /// <param name="keys">Check Keys</param>
        /// <param name="isExist">Check 내용 유무</param>
        /// <param name="existDt"></param>
        /// <param name="errMsg">ErrorMessage</param>
        /// <returns></returns>
        private static bool CheckExist(DbHelper db, string tname, DataTable dataTable, int index, string[] keys, out bool isExist, out DataTable existDt, out string errMsg)
        {
            isExist = false;
            existDt = new DataTable();
            errMsg = "";

            // Without keys there is nothing to match on, so the call fails instead of selecting
            // the whole table.
            if (keys == null || keys.Length < 1)
            {
                errMsg = "체크키 목록이 입력되지 않았습니다.";
                return false;
            }

            string qry = $"SELECT * FROM {tname} WHERE ";
            DbParam[] parms = new DbParam[keys.Length];
            object[] objs = new object[keys.Length];
            // Builds "key1 = @key1 AND key2 = @key2 …" from the input row. Parameter types come
            // from the input column types through GetDbParam.
            for (int i = 0; i < keys.Length; i++)
            {
                if (!dataTable.Columns.Contains(keys[i]))
                {
                    errMsg = "체크키 필드명이 잘못 입력되었습니다.";
                    return false;
                }

                if (i > 0)
                    qry += " AND ";

                qry += keys[i] + " = @" + keys[i];
                parms[i] = GetDbParam(dataTable.Columns[keys[i]]);
                objs[i] = dataTable.Rows[index][keys[i]];
            }

            db.Parameters.SetParam(parms);
            db.Parameters.SetValue(objs);
            // Fetches the whole matching rows, not just a count, so callers can inspect the stored
            // columns.
            int result = db.ExcuteQuery(qry, true);
            if (result < 0)
            {
                errMsg = db.ErrorMessage;
                return false;
            }

            // A positive result means at least one row matched. Zero means none.
            isExist = result > 0;
            // The helper's own ResultDt is returned without copying.
            existDt = db.ResultDt;

            // Because SELECT * returns every column even with no matching rows, its clone can seed
            // the cache and save a later GetScheme query.
            if (!_schemeDic.ContainsKey(tname))
                _schemeDic.Add(tname, existDt.Clone());

            return true;
        }

        /// <summary>
        /// 컬럼 스키마 확인
        /// </summary>
        /// <param name="db">DB 객체</param>
        /// <param name="tname">테이블 이름</param>
        /// <param name="scheme">스키마 내역</param>
        /// <param name="errMsg">ErrorMessage</param>
        /// <returns></returns>
        private static bool GetScheme(DbHelper db, string tname, out DataTable scheme, out string errMsg)
        {
            scheme = new DataTable();
            errMsg = "";

            // A cached table is returned as the same object. Callers only read its columns.
            if (_schemeDic.ContainsKey(tname))
            {
                scheme = _schemeDic[tname];
                return true;
            }

            // "WHERE 0 = 1" matches nothing, so the query returns the table's columns with no
            // rows.
            string qry = "SELECT * FROM " + tname + " WHERE 0 = 1";
            // On failure the helper's message is not copied, so errMsg stays empty.
            if (db.ExcuteQuery(qry) < 0)
                return false;

            // Only the empty clone is cached. Later queries on the helper do not change it.
            _schemeDic.Add(tname, db.ResultDt.Clone());
            scheme = _schemeDic[tname];

            return true;
        }

        /// <summary>
        /// 파라메터 만들기
        /// </summary>
        /// <param name="col">DataColumn 데이터.</param>
        /// <returns></returns>
        private static DbParam GetDbParam(DataColumn col)
        {
            DbParam param;
            // Maps the column's CLR type by name. Int16, Int32, Int64, Decimal, Single and Double
            // keep numeric parameter types, and every other type, such as String, DateTime or
            // Boolean, is bound as STRING.
            switch (col.DataType.ToString())
            {
                case "System.Int16": param = new DbParam(col.ColumnName, DbDataType.Int16); break;
                case "System.Int32": param = new DbParam(col.ColumnName, DbDataType.Int32); break;
                case "System.Int64": param = new DbParam(col.ColumnName, DbDataType.Int64); break;
                case "System.Decimal": param = new DbParam(col.ColumnName, DbDataType.Decimal); break;
                case "System.Single": param = new DbParam(col.ColumnName, DbDataType.Single); break;
                case "System.Double": param = new DbParam(col.ColumnName, DbDataType.Double); break;
                default: param = new DbParam(col.ColumnName, DbDataType.STRING); break;
            }

            return param;
        }

        /// <summary>
        /// ASP-MASTER 대상인지 체크
        /// 대상 리스트에 반드시 주석을 달아 어떤 업무인지 표시
        /// </summary>
        /// <param name="aspWorkCode"></param>
        /// <returns></returns>
        public static bool CheckAspMasterTarget(string aspWorkCode)
        {
            // Returns true only for the listed work codes. Codes grouped under one case list share
            // the same result, and the trailing notes name the table each code feeds.
            switch (aspWorkCode)
            {
                // 기준정보
                case "MS010": // CCD_CODEM_T 
                case "MS110": // SCD_CODEM_T
                case "MU210":         
                case "MU310":
                case "MS120": // CCD_ENVHD_T
                case "MS020": // CCD_ENVDT_T
                case "MU220":
                case "MU320":
                case "MS030": // SCD_SHOPM_T
                case "MS130": // SCD_SHOPS_T
                case "MU230":
                case "MU330":
                case "MS100": // SCD_ENVSH_T
                case "MU200":
                case "MU300":
                case "MU400":
                case "MS150": // SCD_ENVPS_T
                case "MU250":
                case "MU350":
                case "MS160": // SCD_EMPMS_T
                case "MU260":
                case "MU360":
                case "MS170": // SCD_POSMS_T
                case "MU270":
                case "MS370": // SCD_SHOPB_T
                case "MU370":
                // 상품
                case "MU190":
                case "MU290":
                case "MU240": // SCD_TCLSL_T
                case "MS440": // SCD_PRODB_T
                case "MU340":
                case "MU280": // SCD_TCLSM_T
                case "MU380":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// ASP-MASTER 대상 테이블 체크키
        /// </summary>
        /// <param name="tname">테이블이름</param>
        /// <returns></returns>
        public static string[] CheckAspMasterTableKey(string tname)
        {
            // Gives the key columns that SetMasterData uses to match, update and delete rows for
            // each table. An unlisted table returns null, which SetMasterData reports as an error.
            // Keys that include SHOP_CD let SetMasterData fill that column from configuration when
            // the received data lacks it.
            switch (tname)
            {
                case "CCD_CODEM_T": return new string[] { "COM_CD_FG", "COM_CD" };
                case "SCD_CODEM_T": return new string[] { "COM_CD_FG", "COM_CD", "SHOP_CD" };
                case "CCD_ENVHD_T": return new string[] { "ENV_SET_CD" };
                case "CCD_ENVDT_T": return new string[] { "ENV_SET_CD", "ENV_VAL_CD" };
                case "SCD_SHOPM_T": return new string[] { "SHOP_CD" };
                case "SCD_SHOPS_T": return new string[] { "SHOP_CD", "CORNER_CD" };
                case "SCD_ENVSH_T": return new string[] { "SHOP_CD", "ENV_SET_CD" };
                case "SCD_ENVPS_T": return new string[] { "SHOP_CD", "POS_NO", "ENV_SET_CD" };
                case "SCD_EMPMS_T": return new string[] { "SHOP_CD", "EMP_NO" };
                case "SCD_POSMS_T": return new string[] { "SHOP_CD", "POS_NO" };
                case "SCD_TCLSL_T": return new string[] { "SHOP_CD", "TU_LCLS_CD" };
                case "SCD_TCLSM_T": return new string[] { "SHOP_CD", "TU_MCLS_CD" };
                case "SCD_TOKEY_T": return new string[] { "SHOP_CD", "POS_NO", "TU_LCLS_CD", "TU_MCLS_CD", "TU_KEY_CD" };
                case "SCD_TOPRD_T": return new string[] { "SHOP_CD", "PROD_CD", "TO_CLS_CD", "TO_CLS_DTL_CD" };
                case "SCD_CLSVC_T": return new string[] { "SHOP_CD", "CALL_SVC_CD" };
                case "SCD_TCLSD_T": return new string[] { "SHOP_CD", "TO_CLS_CD", "TO_CLS_DTL_CD" };
                case "SCD_TOMLD_T": return new string[] { "SHOP_CD", "NATION_CD", "TO_CLS_CD", "TO_CLS_DTL_CD" };
                case "SCD_ADVHD_T": return new string[] { "SHOP_CD", "GRP_SEQ" };
                case "SCD_ADVDT_T": return new string[] { "SHOP_CD", "GRP_SEQ", "SEQ" };
                case "SCD_TMSCL_T": return new string[] { "SHOP_CD", "CLS_GRP_CD", "CLS_TYPE_CD" };
                case "SCD_TMSPD_T": return new string[] { "SHOP_CD", "CLS_GRP_CD", "CLS_TYPE_CD", "PROD_CD" };
                case "SCD_SVMST_T": return new string[] { "SHOP_CD", "USER_NO" };
                case "SCD_SVTBL_T": return new string[] { "SHOP_CD", "TABLE_CD" };
                case "SCD_TABLE_T": return new string[] { "SHOP_CD", "TABLE_CD" };
                case "SCD_TMPAY_T": return new string[] { "SHOP_CD", "WEEK", "SEQ" };
                case "SCD_TMTBL_T": return new string[] { "SHOP_CD", "WEEK", "SEQ", "TABLE_CD" };
                case "SCD_FONTM_T": return new string[] { "SHOP_CD", "FONT_KIND_CODE" };
                case "SCD_SDSCL_T": return new string[] { "SHOP_CD", "SDS_CLS_CD" };
                case "SCD_HLDYM_T": return new string[] { "SHOP_CD", "HOLIDAY_CD" };
                case "SCD_ORGPL_T": return new string[] { "SHOP_CD", "ORG_PLACE_SEQ" };
                case "SCD_TKHDR_T": return new string[] { "SHOP_CD", "TK_CD" };
                case "SCD_TKDTL_T": return new string[] { "SHOP_CD", "TK_CD", "PROD_CD", "PROD_KIND_CD" };
                case "SCD_BGIMG_T": return new string[] { "SHOP_CD" };
                default: return null;
            }
        }
    }
}
