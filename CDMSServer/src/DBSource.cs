/*
 * One data source: a PostgreSQL database named in the settings file, the LINQ data context over
 * it, the mutex that serialises its use, the logged-in user, the log and the audit trail. The
 * object travels by value (a client gets a copy from the middleware and opens its own connection),
 * so the connection, context and mutex are made again on first use after a copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;

namespace MELNOVO.CDMS.Server
{
    [Serializable]
    public partial class DBSource
    {
        private readonly RealDbConfigure config;
        [NonSerialized] private NpgsqlConnection mConnection;
        [NonSerialized] private CDMSDataContext mDContext;
        [NonSerialized] private Mutex mMuxConsole;
        private User mLoginUser;
        private bool mIsLogin;
        private string mComputerName = Dns.GetHostName();
        private static readonly object logLock = new object();

        public DBSource(RealDbConfigure config, DBManager manager)
        {
            this.config = config;
            this.dBManager = manager;
            DBAppServerName = Dns.GetHostName();
            IPAddress ip = Array.Find(Dns.GetHostAddresses(DBAppServerName), a => a.AddressFamily == AddressFamily.InterNetwork);
            DBAppServerIP = ip != null ? ip.ToString() : "127.0.0.1";
        }

        public string DBSourceCode { get { return config.Code; } }
        public string DBName { get { return config.DataBase; } }
        public string GUID { get { return config.GUID; } }
        public bool IsDebug { get { return config.IsDebug; } }
        /// <summary>Name and address of the machine whose manager holds this source.</summary>
        public string DBAppServerName { get; private set; }
        public string DBAppServerIP { get; private set; }
        public string ComputerName { get { return mComputerName; } }
        public bool IsWriteToDataBase { get; set; } = true;
        public bool TransactionToDataBase { get; set; }
        public string LastError { get; set; }
        public new string ToString { get { return DBSourceCode; } }

        public Mutex muxConsole
        {
            get
            {
                lock (logLock)
                {
                    if (mMuxConsole == null) mMuxConsole = new Mutex();
                    return mMuxConsole;
                }
            }
        }

        public Mutex MuxConsole { get { return muxConsole; } }

        public IDbConnection Connection
        {
            get
            {
                if (mConnection == null) mConnection = new NpgsqlConnection(config.ConnectionString);
                return mConnection;
            }
        }

        public CDMSDataContext DContext
        {
            get
            {
                if (mDContext == null) mDContext = new CDMSDataContext(Connection);
                return mDContext;
            }
        }

        /// <summary>
        /// A fresh copy of this source, with its own context, logged in as the same user.
        /// </summary>
        public DBSource NewDBSource()
        {
            DBSource source = new DBSource(config, dBManager);
            if (IsLogin)
            {
                source.mLoginUser = source.GetUserByID(LoginUser.O_userno);
                source.mIsLogin = source.mLoginUser != null;
                source.mComputerName = mComputerName;
            }
            return source;
        }

        #region Login
        public bool IsLogin { get { return mIsLogin; } }
        public User LoginUser { get { return mLoginUser; } }

        public bool Login(string userName, string password)
        {
            return Login(userName, password, Dns.GetHostName());
        }

        /// <summary>
        /// Checks the user's row: the name (case ignored) and password must match, and a disabled
        /// or deleted user is refused.
        /// </summary>
        public bool Login(string userName, string password, string computerName)
        {
            muxConsole.WaitOne();
            try
            {
                string name = (userName ?? "").Trim().ToUpper();
                User user = DContext.User.FirstOrDefault(u => u.O_username != null && u.O_username.Trim().ToUpper() == name);
                if (user == null || (user.O_password ?? "") != (password ?? "")
                    || user.O_flags == MELNOVO.CDMS.Common.enUserFlage.Disabled
                    || user.O_flags == MELNOVO.CDMS.Common.enUserFlage.deleted)
                    return false;
                user.dBSource = this;
                mLoginUser = user;
                mComputerName = computerName;
                mIsLogin = true;
                return true;
            }
            catch (Exception ex)
            {
                CDMSLog(enLogLevel.Error, "  Class:DBSource  Method:Login", IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
            finally
            {
                muxConsole.ReleaseMutex();
            }
        }

        public void Logout()
        {
            mIsLogin = false;
            mLoginUser = null;
        }

        /// <summary>
        /// No limit on logins is configured, so the limit is never reached.
        /// </summary>
        public bool MaxloginNumber()
        {
            return false;
        }
        #endregion

        #region Submit and refresh
        public void DataBaseSubmit()
        {
            DContext.SubmitChanges();
        }

        /// <summary>
        /// Submits every pending change, going on past rows that changed underneath; the refresh
        /// mode is the callers' wish for such conflicts (KeepChanges everywhere).
        /// </summary>
        public void DataBaseSubmit(RefreshMode refreshMode)
        {
            DContext.SubmitChanges(ConflictMode.ContinueOnConflict);
        }

        public bool DContextRefresh(RefreshMode refreshMode, object entity)
        {
            muxConsole.WaitOne();
            try
            {
                DContext.Refresh(refreshMode, entity);
                return true;
            }
            catch (Exception ex)
            {
                CDMSLog(enLogLevel.Error, "  Class:DBSource  Method:DContextRefresh", IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
            finally
            {
                muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Drops the context and every cached list, so the next read loads from the database.
        /// </summary>
        public void UpDate()
        {
            muxConsole.WaitOne();
            try
            {
                mDContext = null;
                ClearLists();
            }
            finally
            {
                muxConsole.ReleaseMutex();
            }
        }
        #endregion

        #region Log and audit
        public void CDMSLog(enLogLevel level, string text)
        {
            CDMSLog(level, text, null);
        }

        /// <summary>
        /// Appends a line to CDMSServer.log beside the program; Debug lines only when IsDebug.
        /// Errors are also kept in LastError.
        /// </summary>
        public void CDMSLog(enLogLevel level, string where, string message, params object[] details)
        {
            if (level == enLogLevel.Debug && !IsDebug) return;
            string text = string.Join(" ", new object[] { where, message }.Concat(details).Where(t => t != null && t.ToString().Length > 0));
            if (level == enLogLevel.Error) LastError = text;
            try
            {
                lock (logLock)
                    File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CDMSServer.log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + DBSourceCode + " " + text + Environment.NewLine);
            }
            catch (IOException)
            {
            }
        }

        public bool NewAudit(enActionType actionType, int objno)
        {
            return NewAudit(actionType, objno, 0, "");
        }

        public bool NewAudit(enActionType actionType, int objno, string comments)
        {
            return NewAudit(actionType, objno, 0, comments);
        }

        public bool NewAudit(enActionType actionType, int objno, int objno1)
        {
            return NewAudit(actionType, objno, objno1, "");
        }

        /// <summary>
        /// Writes one CDMS_Audit row for the logged-in user at the server's time.
        /// </summary>
        public bool NewAudit(enActionType actionType, int objno, int objno1, string comments)
        {
            Audit audit = new Audit();
            audit.dBSource = this;
            audit.O_userno = LoginUser != null ? LoginUser.O_userno : 0;
            audit.O_actiontype = actionType;
            audit.O_objno = objno;
            audit.O_objno1 = objno1;
            audit.O_acttime = GetServerDateTime();
            audit.O_comments = comments ?? "";
            audit.StatusNew = true;
            return audit.Write();
        }
        #endregion

        #region Server values and SQL
        public DateTime GetServerDateTime()
        {
            return RunCommand("select now()", command => (DateTime)command.ExecuteScalar());
        }

        /// <summary>
        /// Runs the SQL on this source's connection, opened for it and closed after it (back to the
        /// pool) as the data context does, so that a source holds no connection between operations.
        /// </summary>
        private T RunCommand<T>(string sql, Func<IDbCommand, T> run)
        {
            muxConsole.WaitOne();
            bool opened = Connection.State != ConnectionState.Open;
            try
            {
                if (opened) mConnection.Open();
                using (IDbCommand command = mConnection.CreateCommand())
                {
                    command.CommandText = sql;
                    return run(command);
                }
            }
            finally
            {
                if (opened) mConnection.Close();
                muxConsole.ReleaseMutex();
            }
        }

        public string DateTimeToString(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public string DateTimeToString(string dateTime)
        {
            DateTime value;
            return DateTime.TryParse(dateTime, out value) ? DateTimeToString(value) : dateTime;
        }

        /// <summary>
        /// The given SQL is SQL Server's dialect; outside quoted literals it reaches PostgreSQL with
        /// "delete T where" as "delete from T where", "[name]" as name, and "col like" as
        /// "col::text like" (SQL Server matches numbers and dates with LIKE as text), a LIKE pattern
        /// with a [0-9] class going to SIMILAR TO, which knows the class.
        /// </summary>
        private static readonly Regex sqlServerSpelling = new Regex(@"('(?:[^']|'')*')|\bdelete\s+(?!from\b)(\w+)\s+where\b|\[(\w+)\]|([\w.]+)(\s+(?:not\s+)?)like\b(\s*'(?:[^']|'')*')?", RegexOptions.IgnoreCase);

        private static string ToPostgreSql(string sql)
        {
            return sqlServerSpelling.Replace(sql, m => m.Groups[2].Success ? "delete from " + m.Groups[2].Value + " where"
                : m.Groups[3].Success ? m.Groups[3].Value
                : m.Groups[4].Success ? m.Groups[4].Value + "::text" + m.Groups[5].Value
                    + (m.Groups[6].Value.Contains("[") ? "similar to" : "like") + m.Groups[6].Value : m.Value);
        }

        /// <summary>
        /// Runs the SQL (adapted by ToPostgreSql) and returns the first column of every row as text.
        /// </summary>
        public string[] DBExecuteSQL(string sql)
        {
            return RunCommand(ToPostgreSql(sql), command =>
            {
                List<string> values = new List<string>();
                using (IDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        values.Add(reader.IsDBNull(0) ? null : Convert.ToString(reader.GetValue(0)));
                return values.ToArray();
            });
        }

        public int DBExecuteCommand(string sql)
        {
            return RunCommand(ToPostgreSql(sql), command => command.ExecuteNonQuery());
        }
        #endregion

        #region Remote sources
        private DBManager mDBManager;
        private DBSource mRemoteDBSource;

        /// <summary>
        /// The manager holding this source. A local manager set over a copy that came from the
        /// middleware (DBManager(list)) keeps that copy as RemoteDBSource.
        /// </summary>
        public DBManager dBManager
        {
            get { return mDBManager; }
            set
            {
                if (IsRemotingDBSource) mRemoteDBSource = (DBSource)MemberwiseClone();
                mDBManager = value;
            }
        }

        /// <summary>The source is used as the middleware hands it: its manager is a remoting proxy.</summary>
        public bool IsRemotingDBSource { get { return RemotingServices.IsTransparentProxy(mDBManager); } }

        /// <summary>The source whose manager is the middleware's; this one when no middleware is used.</summary>
        public DBSource RemoteDBSource { get { return mRemoteDBSource ?? this; } }

        /// <summary>
        /// The middleware serves every call with a fresh DBManager (SingleCall), so it keeps no
        /// source shared between clients, nor does this program.
        /// </summary>
        public DBSource RemoteShareDBSource { get { return null; } }
        public DBSource ShareLoaclDBSource { get { return null; } }
        public List<DBSource> DBSourceList { get { return dBManager != null ? dBManager.DBSourceList : new List<DBSource>(); } }

        /// <summary>
        /// Reloads what this source keeps of the folder after it changed: the folder itself, or
        /// the root folder lists for 0.
        /// </summary>
        public void UpdateServerData(int projectNo)
        {
            if (projectNo == 0) ClearRootLists();
            else RefreshProject(projectNo);
        }

        public void AddRootProject(int projectNo)
        {
            ClearRootLists();
        }

        public void DeleteRootProject(int projectNo)
        {
            ClearRootLists();
        }

        public void AddRefreshProject(int projectNo)
        {
            RefreshProject(projectNo);
        }
        #endregion

        #region Run state
        public bool ProgramRun { get; set; }
        public bool IsAllRefresh { get; set; }
        [field: NonSerialized] public Thread ThisThread { get; set; }
        public WorkState workstate { get; set; }
        #endregion
    }
}
