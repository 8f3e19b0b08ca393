/*
 * Holds the settings for reaching either a SQL Server or a SQLite database and turns them into a
 * connection string. For SQLite, building the string also creates the database file when it is
 * missing, so GetConnectString touches the file system. Callers fill the fields through a
 * constructor or the properties, then call GetConnectString.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace Nice.Com.Data
{
    public class DbConnectInfo
    {
        private DBMSType _dbType;
        private string _dataSource;
        private string _server;
        private string _database;
        private string _userId;
        private string _password;

        public DbConnectInfo(DBMSType dbType, string dataSource, string server, string database, string userId, string password)
        {
            _dbType = dbType;
            _dataSource = dataSource;
            _server = server;
            _database = database;
            _userId = userId;
            _password = password;
        }

        /// <summary>
        /// Short form for SQLite, where only the file path is used; server, database, user and
        /// password all become empty strings.
        /// </summary>
        public DbConnectInfo(DBMSType dbType, string dataSource) : this(dbType, dataSource, "", "", "", "")
        {
        }

        /// <summary>
        /// Any DBMSType other than MsSql or SQLite leaves the result as an empty string.
        /// </summary>
        public string GetConnectString()
        {
            string connString = "";
            if(_dbType == DBMSType.MsSql)
            {
                connString = string.Format("Server={0};Database={1};User ID={2};Password={3}", 
                    _server, _database, _userId, _password);
            }
            else if(_dbType == DBMSType.SQLite)
            {
                // The file is created here before the string is built.
                if (File.Exists(_dataSource) == false)
                {
                    try
                    {
                        SQLiteConnection.CreateFile(_dataSource); //파일을 생성해줌
                    }
                    catch { }
                }
                connString = string.Format("Data Source={0};Version=3", _dataSource);
            }       
            return connString;

        }
        public DBMSType DbmsType { get => _dbType; set => _dbType = value; }
        public string DataSource { get => _dataSource; set => _dataSource = value; }
        public string Server { get => _server; set => _server = value; }
        public string Database { get => _database; set => _database = value; }
        public string UserId { get => _userId; set => _userId = value; }
        public string Password { get => _password; set => _password = value; }
    }
}
