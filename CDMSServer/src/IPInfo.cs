/*
 * Maps one row of the dbo.CDMS_IPInfo table, a server record holding address, host name, admin
 * account, password, linked source code and description, to a LINQ to SQL entity. Each property
 * setter raises change notifications and, through SendPropertyChanged, sets StatusModify. Write,
 * Delete and Modify then push those states to the DataContext held by dBSource, add an audit entry
 * after each successful submit, and log failures. Write and Delete hold dBSource.muxConsole for
 * the whole operation. RefDBSource resolves O_source to a DBSource by code and caches the match.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.Linq.Mapping;
using CDMSServer.Properties;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 描述:物理IP信息对象，返回物理IP信息的属性。
    /// </summary>
    [Serializable()]
    [Table(Name = "dbo.CDMS_IPInfo")]
    public class IPInfo : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// LINQ to SQL needs this parameterless constructor to build instances from query rows.
        /// </summary>
        public IPInfo() { }

        #region 响应参数并调用类的响应事件
        //**********************************************
        private int _O_ipno;
        /// <summary>
        /// Backing fields named by each column's Storage attribute, so LINQ to SQL reads and writes
        /// them directly and does not go through the setters.
        /// </summary>
        private string _O_ipaddr;
        private string _O_server;
        private string _O_admin;
        private string _O_password;
        private string _O_source;
        private string _O_desc;
        //*********************************************
        private static PropertyChangingEventArgs emptyChangingEventArgs =
                new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Identity primary key set by the database. AutoSync.OnInsert copies the generated value
        /// back after insert, so O_ipno is valid when Write audits it right after the submit.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_ipno", Storage = "_O_ipno", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int O_ipno
        {
            get
            {
                return this._O_ipno;
            }
            set
            {
                // Every setter uses the same pattern: return early when the value is unchanged,
                // raise PropertyChanging, assign, then raise PropertyChanged, which also sets
                // StatusModify.
                if ((this._O_ipno != value))
                {
                    this.SendPropertyChanging();
                    this._O_ipno = value;
                    this.SendPropertyChanged("O_ipno");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never here and on the other data columns leaves them out of conflict checks
        /// on update and delete, so only the key identifies the row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_ipaddr", Storage = "_O_ipaddr", DbType = "NVarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string O_ipaddr
        {
            get
            {
                return this._O_ipaddr;
            }
            set
            {
                if ((this._O_ipaddr != value))
                {
                    this.SendPropertyChanging();
                    // The value goes through CDMS.SubString with 50, the same length as the
                    // NVarChar(50) column. The early-return comparison still uses the value as it
                    // was passed in.
                    this._O_ipaddr = CDMS.SubString(value, 50);
                    this.SendPropertyChanged("O_ipaddr");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_server", Storage = "_O_server", DbType = "NVarChar(100) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string O_server
        {
            get
            {
                return this._O_server;
            }
            set
            {
                if ((this._O_server != value))
                {
                    this.SendPropertyChanging();
                    this._O_server = value;
                    this.SendPropertyChanged("O_server");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_admin", Storage = "_O_admin", DbType = "NVarChar(100) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string O_admin
        {
            get
            {
                return this._O_admin;
            }
            set
            {
                if ((this._O_admin != value))
                {
                    this.SendPropertyChanging();
                    this._O_admin = value;
                    this.SendPropertyChanged("O_admin");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_password", Storage = "_O_password", DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
        public string O_password
        {
            get
            {
                return this._O_password;
            }
            set
            {
                if ((this._O_password != value))
                {
                    this.SendPropertyChanging();
                    this._O_password = value;
                    this.SendPropertyChanged("O_password");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_source", Storage = "_O_source", DbType = "NVarChar(100) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string O_source
        {
            get
            {
                return this._O_source;
            }
            set
            {
                if ((this._O_source != value))
                {
                    this.SendPropertyChanging();
                    this._O_source = value;
                    this.SendPropertyChanged("O_source");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_desc", Storage = "_O_desc", DbType = "NVarChar(150)", UpdateCheck = UpdateCheck.Never)]
        public string O_desc
        {
            get
            {
                return this._O_desc;
            }
            set
            {
                if ((this._O_desc != value))
                {
                    this.SendPropertyChanging();
                    this._O_desc = value;
                    this.SendPropertyChanged("O_desc");
                }
            }
        }
        //**********************************************
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Passes the shared static emptyChangingEventArgs, whose property name is empty, so the
        /// changing event never names the property.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            // Sets StatusModify even when nobody has subscribed, so every real property change
            // marks the object as modified.
            StatusModify = true;
        }
        #endregion

        #region 数据库操作实现
        /// <summary>
        /// 写入物理IP信息对象到数据库，如果WriteDataBase状态为真则执行插入操作，如果ModifyDataBase状态为真则执行修改操作
        /// 返回：成功True, 失败False
        /// </summary>
        public override bool Write()
        {
            // The mutex is taken before the try, so the finally always releases it, including
            // after the early return when writing is disabled.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                    return false;
                // A new object is inserted. Otherwise pending changes go through Modify, which
                // runs here under the same mutex. When neither flag is set, the method still
                // returns true and writes nothing.
                if (WriteDataBase)
                {
                    dBSource.DContext.IPInfo.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    // The audit comes after the submit, so it records the identity value the
                    // database just generated.
                    dBSource.NewAudit(enActionType.IPICreate, O_ipno);
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                    return Modify();
                return true;
            }
            catch (Exception vError)
            {
                // Takes the failed pending insert back out of the DataContext, so a later submit
                // does not send it again. The log holds the full exception in debug mode and only
                // the message otherwise.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.IPInfo.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    Resources.RsInsertSQLErr, dBSource.IsDebug ? vError.ToString() : vError.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// 删除数据库相关物理IP信息
        /// 返回：成功True, 失败False
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.IPInfo.DeleteOnSubmit(this);
          dBSource.DataBaseSubmit();
                // The audit text is built from ToString, which is the address and host name
                // formatted by dBSource.ToStrings, and from the computer name.
                dBSource.NewAudit(enActionType.IPIDelete, O_ipno, " IP信息:" + ToString + " 操作计算机:" + dBSource.ComputerName);
                return true;
            }
            catch (Exception vError)
            {
                // Re-queues the entity as an insert to undo the pending delete that failed, so it
                // does not linger in the DataContext.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.IPInfo.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    Resources.RsDeleteSQLErr, dBSource.IsDebug ? vError.ToString() : vError.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// 修改数据库相关物理IP信息
        /// 返回：成功True, 失败False
        /// 如果ModifyDataBase状态为真则修改到数据库
        /// </summary>
        public override bool Modify()
        {
            // Modify takes no mutex itself, and only Write calls it under the lock. It submits
            // with RefreshMode.KeepChanges and audits only when ModifyDataBase is true. Otherwise
            // it returns true with no effect.
            try
            {
                if (ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.IPIModify, O_ipno);
                    StatusModifyToDB = true;
                }
                return true;
            }
            catch (Exception vError)
            {
                // Unlike Write and Delete, this always logs only the exception message, whatever
                // the debug setting.
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name,
                   Resources.RsUpDateSQLErr, vError.Message);
                return false;
            }
        }
        /// <summary>
        /// 检索关键字,检索关系表关键字O_key为IP类型时，元素关键表关键字组成
        /// </summary>
        public string KeyWord
        {
            get
            {
                // Joins the source code, the letter "I" and the key. For example, source code "AB"
                // and O_ipno 12 give "ABI12".
                return dBSource.DBSourceCode + "I" + O_ipno;
            }
        }
        //获得字符串值
        public string ToString
        {
            get
            {
                return dBSource.ToStrings(O_ipaddr, O_server);
            }
        }

        /// <summary>
        /// IP 地址
        /// </summary>
        public string Code
        {
            get
            {
                // Turns a null address into an empty string, so callers always get a non-null
                // code.
                return O_ipaddr != null ? O_ipaddr : "";
            }
        }
        /// <summary>
        /// IP 的描述
        /// </summary>
        public string Description
        {
            get
            {
                // Falls back to the description only when the host name is null. An empty host
                // name is still returned.
                return O_server != null ? O_server : O_desc;
            }
        }
        /// <summary>
        /// ID 为序列号
        /// </summary>
        public int ID
        {
            get { return O_ipno; }
        }

        DBSource mRefDBSource = null;
        /// <summary>
        /// 得到引用元素库  只读  可修改返回值
        /// </summary>
        public DBSource RefDBSource
        {
            get {
                // The lookup runs only while nothing is cached. Codes are compared with ToUpper,
                // so the match ignores case. Once a match is found, or a value is set through the
                // setter, that result is reused on later reads.
                if (mRefDBSource == null && O_source.Length > 0) {
                    foreach (DBSource _PDBSI in dBSource.dBManager.DBSourceList) {
                        if (_PDBSI.DBSourceCode.ToUpper() == O_source.ToUpper()) {
                            mRefDBSource = _PDBSI;
                            break;
                        } }
                    // Also searches the source list held by the first entry of
                    // dBManager.DBSourceList. A match here replaces any match found in the first
                    // loop.
                    foreach (DBSource _PDBSI in dBSource.dBManager.DBSourceList[0].DBSourceList) {
                        if (_PDBSI.DBSourceCode.ToUpper() == O_source.ToUpper()) {
                            mRefDBSource = _PDBSI;
                            break;
                        } } }

                return mRefDBSource; }
            set { mRefDBSource = value; } }

        #endregion
    }
}
