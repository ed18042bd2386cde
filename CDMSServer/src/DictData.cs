/*
 * Represents one node of a data dictionary. Each row carries a database-generated O_ID, a parent
 * number, key values, a code, a description, five string values and two nullable integers. String
 * setters pass their input through CDMS.SubString with a length limit before storing it, and every
 * change raises notifications and sets StatusModify. Write inserts the row, or hands over to
 * Modify, under dBSource.muxConsole, but only when dBSource permits database writes. Delete
 * removes the row under the same lock. Failures are logged, with the full exception text in debug
 * mode and only the message otherwise. The ToString property gives a display text that depends on
 * O_datatype.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CDMSServer.Properties;
namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 数据字典表
    /// </summary>
    [Serializable()]
    [Table(Name = "dbo.CDMS_DictData")]
    public partial class DictData : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// This field carries no Column attribute, so it is never stored in the table. Assigning it
        /// raises no change events and does not set StatusModify.
        /// </summary>
        public DictData HeadDictData;
        #region     Definition
        /// <summary>
        /// 编码
        /// </summary>
        private int _O_ID;
        /// <summary>
        /// 父节点编码
        /// </summary>
        private int _O_parentno;
        /// <summary>
        /// 数据类型
        /// </summary>
        private int _O_datatype;
        /// <summary>
        /// 数值编码
        /// </summary>
        private int _O_ikey;
        /// <summary>
        /// 文本编码
        /// </summary>
        private string _O_skey;
        /// <summary>
        /// 代码
        /// </summary>
        private string _O_Code;
        /// <summary>
        /// 描述
        /// </summary>
        private string _O_Desc;
        /// <summary>
        /// 字符串值1
        /// </summary>
        private string _O_sValue1;
        /// <summary>
        /// 字符串值2
        /// </summary>
        private string _O_sValue2;
        /// <summary>
        /// 字符串值3
        /// </summary>
        private string _O_sValue3;
        /// <summary>
        /// 字符串值4
        /// </summary>
        private string _O_sValue4;
        /// <summary>
        /// 字符串值5
        /// </summary>
        private string _O_sValue5;
        /// <summary>
        /// 整数值1
        /// </summary>
        private System.Nullable<int> _O_iValue1;
        /// <summary>
        /// 整数值2
        /// </summary>
        private System.Nullable<int> _O_iValue2;
        #endregion
        #region 定义属性和索引值.
        /// <summary>
        /// The database assigns this identity value. AutoSync.OnInsert makes LINQ to SQL read the
        /// value back after the insert. It writes it through the _O_ID storage field, so the sync
        /// itself does not run this setter or raise events.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_ID", Storage = "_O_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int O_ID
        {
            get
            {
                return this._O_ID;
            }
            set
            {
                if ((this._O_ID != value))
                {
                    this.SendPropertyChanging();
                    this._O_ID = value;
                    this.SendPropertyChanged("O_ID");
                }
            }
        }
        /// <summary>
        /// O_parentno is neither a key nor checked for concurrency, so a row can be moved to
        /// another parent without affecting its identity.
        /// </summary>
        [Column(Name = "o_parentno", Storage = "_O_parentno", DbType = "Int NOT NULL", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
        public int O_parentno
        {
            get { return this._O_parentno; }
            set
            {
                if ((this._O_parentno != value))
                {
                    this.SendPropertyChanging();
                    this._O_parentno = value;
                    this.SendPropertyChanged("O_parentno");
                }
            }
        }
        /// <summary>
        /// O_datatype, O_ikey and O_skey join O_ID in the key, so LINQ to SQL identifies a row by
        /// all four columns together.
        /// </summary>
        [Column(Name = "o_datatype", Storage = "_O_datatype", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int O_datatype
        {
            get { return this._O_datatype; }
            set
            {
                if ((this._O_datatype != value))
                {
                    this.SendPropertyChanging();
                    this._O_datatype = value;
                    this.SendPropertyChanged("O_datatype");
                }
            }
        }
        [Column(Name = "o_ikey", Storage = "_O_ikey", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int O_ikey
        {
            get { return this._O_ikey; }
            set
            {
                if ((this._O_ikey != value))
                {
                    this.SendPropertyChanging();
                    this._O_ikey = value;
                    this.SendPropertyChanged("O_ikey");
                }
            }
        }
        [Column(Name = "o_skey", Storage = "_O_skey", DbType = "NVarChar(50) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string O_skey
        {
            get { return this._O_skey; }
            set
            {
                // The comparison uses the raw input, but the stored value is the result of
                // CDMS.SubString with a limit of 50. An input that differs from the stored text
                // only beyond the limit therefore still counts as a change and raises events.
                if ((this._O_skey != value))
                {
                    this.SendPropertyChanging();
                    this._O_skey = CDMS.SubString(value, 50);
                    this.SendPropertyChanged("O_skey");
                }
            }
        }
        [Column(Name = "o_Code", Storage = "_O_Code", DbType = "NVarChar(200) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string O_Code
        {
            get { return this._O_Code; }
            set
            {
                if ((this._O_Code != value))
                {
                    this.SendPropertyChanging();
                    // The limit passed here is 200, matching the column length.
                    this._O_Code = CDMS.SubString(value, 200);
                    this.SendPropertyChanged("O_Code");
                }
            }
        }
        [Column(Name = "o_Desc", Storage = "_O_Desc", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string O_Desc
        {
            get { return this._O_Desc; }
            set
            {
                if ((this._O_Desc != value))
                {
                    this.SendPropertyChanging();
                    this._O_Desc = CDMS.SubString(value, 500);
                    this.SendPropertyChanged("O_Desc");
                }
            }
        }
        [Column(Name = "o_sValue1", Storage = "_O_sValue1", DbType = "NVarChar(200)", UpdateCheck = UpdateCheck.Never)]
        public string O_sValue1
        {
            get { return this._O_sValue1; }
            set
            {
                if ((this._O_sValue1 != value))
                {
                    this.SendPropertyChanging();
                    this._O_sValue1 = CDMS.SubString(value, 200);
                    this.SendPropertyChanged("O_sValue1");
                }
            }
        }
        [Column(Name = "o_sValue2", Storage = "_O_sValue2", DbType = "NVarChar(200)", UpdateCheck = UpdateCheck.Never)]
        public string O_sValue2
        {
            get { return this._O_sValue2; }
            set
            {
                if ((this._O_sValue2 != value))
                {
                    this.SendPropertyChanging();
                    this._O_sValue2 = CDMS.SubString(value, 200);
                    this.SendPropertyChanged("O_sValue2");
                }
            }
        }
        [Column(Name = "o_sValue3", Storage = "_O_sValue3", DbType = "NVarChar(200)", UpdateCheck = UpdateCheck.Never)]
        public string O_sValue3
        {
            get { return this._O_sValue3; }
            set
            {
                if ((this._O_sValue3 != value))
                {
                    this.SendPropertyChanging();
                    this._O_sValue3 = CDMS.SubString(value, 200);
                    this.SendPropertyChanged("O_sValue3");
                }
            }
        }
        [Column(Name = "o_sValue4", Storage = "_O_sValue4", DbType = "NVarChar(200)", UpdateCheck = UpdateCheck.Never)]
        public string O_sValue4
        {
            get { return this._O_sValue4; }
            set
            {
                if ((this._O_sValue4 != value))
                {
                    this.SendPropertyChanging();
                    this._O_sValue4 = CDMS.SubString(value, 200);
                    this.SendPropertyChanged("O_sValue4");
                }
            }
        }
        [Column(Name = "o_sValue5", Storage = "_O_sValue5", DbType = "NVarChar(200)", UpdateCheck = UpdateCheck.Never)]
        public string O_sValue5
        {
            get { return this._O_sValue5; }
            set
            {
                if ((this._O_sValue5 != value))
                {
                    this.SendPropertyChanging();
                    this._O_sValue5 = CDMS.SubString(value, 200);
                    this.SendPropertyChanged("O_sValue5");
                }
            }
        }
        [Column(Name = "o_iValue1", Storage = "_O_iValue1", DbType = "Int", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> O_iValue1
        {
            get { return this._O_iValue1; }
            set
            {
                // Comparing Nullable<int> values this way treats null as equal to null but
                // different from 0, so changing null to 0 raises change events.
                if ((this._O_iValue1 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iValue1 = value;
                    this.SendPropertyChanged("O_iValue1");
                }
            }
        }
        [Column(Name = "o_iValue2", Storage = "_O_iValue2", DbType = "Int", IsPrimaryKey = false, UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> O_iValue2
        {
            get { return this._O_iValue2; }
            set
            {
                if ((this._O_iValue2 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iValue2 = value;
                    this.SendPropertyChanged("O_iValue2");
                }
            }
        }
        #endregion
        #region 事件处理
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void SendPropertyChanging()
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            // Every real change marks the record as modified, whether or not anyone is listening.
            StatusModify = true;
        }
        #endregion
        public DictData() { }
        #region   对象读取，写入，修改和删除
        /// <summary>
        /// The mutex is taken before any check, so the release in finally also covers the early
        /// return when writes are disabled.
        /// </summary>
        public override bool Write()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                #region model
                // When dBSource does not allow database writes, nothing is inserted or updated.
                // Callers get the same false that a failed insert returns.
                if (dBSource.IsWriteToDataBase == false) return false;
                if (WriteDataBase == true)
                {
                    dBSource.DContext.DictData.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase == true)
                {
                    // Modify takes no lock of its own, so here it runs under the mutex that Write
                    // already holds.
                    if (Modify() == false) return false;
                }
                return true;
                #endregion
            }
            catch (Exception e)
            {
                // The failed insert is withdrawn from the context, so a later submit does not send
                // it again. The error is then logged as an insert failure.
                dBSource.DContext.DictData.DeleteOnSubmit(this);
                // In debug mode the whole exception text, including the stack trace, is logged.
                // Otherwise only the message is logged.
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, Resources.RsInsertSQLErr, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.DictData.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                return true;
            }
            catch (Exception e)
            {
                // Registering the entity for insert again cancels the pending delete that failed,
                // so the context is back to its earlier state.
                dBSource.DContext.DictData.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, Resources.RsDeleteSQLErr, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// The update is submitted only when ModifyDataBase is set. Otherwise the method returns
        /// true without submitting. It takes no lock, so concurrent callers depend on the caller
        /// holding muxConsole, as Write does. KeepChanges is the LINQ to SQL refresh mode that
        /// keeps local edits when it resolves conflicts.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (ModifyDataBase == true)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    StatusModifyToDB = true;
                }
                return true;
            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, Resources.RsUpDateSQLErr, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
        }
        #endregion
        #region 方法
        public string ToString
        {
            get
            {
                // A data type of 1 yields the text key alone. Any other type joins code and
                // description, so code "A01" with description "Steel" gives "A01_Steel". A null
                // description gives "A01_", because string concatenation treats null as empty.
                if (O_datatype == 1)
                {
                    return O_skey;
                }
                else
                {
                    return O_Code + "_" + O_Desc;
                }
            }
        }
        #endregion
    }
}
