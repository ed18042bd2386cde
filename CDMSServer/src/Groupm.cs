/*
 * Holds one member row of a group template, identified by the combination of group number, member
 * type and member number, with O_number as a non-key value. Every property setter raises change
 * events and marks the object modified. Write, Delete and Modify then carry that state to the
 * database through dBSource. Write and Delete take dBSource.muxConsole so that only one of them
 * uses the shared DContext at a time. Custom serialization carries the four column values and
 * leaves out the cached KeyWord, which is rebuilt on first read.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Runtime.Serialization;
using CDMSServer.Properties;
namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 分组模板成员表
    /// </summary>
    [Serializable]
    [Table(Name = "dbo.CDMS_Groupm")]
    public partial class Groupm : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// A single instance is shared by every Groupm, so raising PropertyChanging allocates
        /// nothing, but the event never names the property that is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        #region     Definition
        /// <summary>
        /// 分组号
        /// </summary>
        private int _O_groupno;
        /// <summary>
        /// 成员类型
        /// </summary>
        private enUserGroupMeberType _O_memtype;
        /// <summary>
        /// 成员编码
        /// </summary>
        private int _O_memberno;
        /// <summary>
        /// 成员序号
        /// </summary>
        private int _O_number;
        //不用序列化
        private string mKeyWord;
        #endregion
        #region     定义属性和索引值.
        /// <summary>
        /// O_groupno, O_memtype and O_memberno are all marked IsPrimaryKey, so LINQ to SQL
        /// identifies a row by the three of them together.
        /// </summary>
        [Column(Name = "o_groupno", Storage = "_O_groupno", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int O_groupno
        {
            get { return this._O_groupno; }
            set
            {
                // The equality check means that assigning the current value raises no events and
                // leaves StatusModify untouched. PropertyChanging fires before the field is
                // stored, so that a change tracker listening to it can capture the old value.
                if ((this._O_groupno != value))
                {
                    this.SendPropertyChanging();
                    this._O_groupno = value;
                    this.SendPropertyChanged("O_groupno");
                }
            }
        }
        [Column(Name = "o_memtype", Storage = "_O_memtype", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public enUserGroupMeberType O_memtype
        {
            get { return this._O_memtype; }
            set
            {
                if ((this._O_memtype != value))
                {
                    this.SendPropertyChanging();
                    this._O_memtype = value;
                    this.SendPropertyChanged("O_memtype");
                }
            }
        }
        [Column(Name = "o_memberno", Storage = "_O_memberno", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int O_memberno
        {
            get { return this._O_memberno; }
            set
            {
                if ((this._O_memberno != value))
                {
                    this.SendPropertyChanging();
                    this._O_memberno = value;
                    this.SendPropertyChanged("O_memberno");
                }
            }
        }
        /// <summary>
        /// UpdateCheck.Never leaves O_number out of the optimistic-concurrency comparison, so only
        /// the key columns are checked when an update is submitted.
        /// </summary>
        [Column(Name = "o_number", Storage = "_O_number", DbType = "Int NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public int O_number
        {
            get { return this._O_number; }
            set
            {
                if ((this._O_number != value))
                {
                    this.SendPropertyChanging();
                    this._O_number = value;
                    this.SendPropertyChanged("O_number");
                }
            }
        }
        #endregion
        #region 序列化
        /// <summary>
        /// The keys written here must match the names the deserializing constructor reads. mKeyWord
        /// is left out on purpose and is rebuilt lazily.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            info.AddValue("O_groupno", O_groupno);
            info.AddValue("O_memtype", O_memtype);
            info.AddValue("O_memberno", O_memberno);
            info.AddValue("O_number", O_number);
        }
        /// <summary>
        /// Values are assigned through the property setters, so each non-zero value raises change
        /// notification and sets StatusModify on the new object. A zero value equals the field's
        /// default and raises nothing.
        /// </summary>
        public Groupm(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            O_groupno = CDMS.InfoGetInt(info, "O_groupno");
            O_memtype = (enUserGroupMeberType)info.GetValue("O_memtype", typeof(Enum));
            O_memberno = CDMS.InfoGetInt(info, "O_memberno");
            O_number = CDMS.InfoGetInt(info, "O_number");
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
            // StatusModify is set even when no handler is attached, so every real change marks the
            // record as modified.
            StatusModify = true;
        }
        #endregion
        public Groupm() { }
        #region   对象读取，写入，修改和删除
        /// <summary>
        /// WriteDataBase takes priority over ModifyDataBase. If neither flag is set, nothing is
        /// submitted and the method still returns true. The mutex is released in finally on every
        /// path.
        /// </summary>
        public override bool Write()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                #region model
                if (WriteDataBase == true)
                {
                    dBSource.DContext.Groupm.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase == true)
                {
                    // Modify takes no lock of its own, so here it runs under the mutex that Write
                    // already holds.
                    return Modify();
                }
                return true;
                #endregion
            }
            catch (Exception)
            {
                // The failed insert is withdrawn from the context, so a later submit does not try
                // it again. This path returns false without logging.
                dBSource.DContext.Groupm.DeleteOnSubmit(this);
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
                dBSource.DContext.Groupm.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                return true;
            }
            catch (Exception e)
            {
                // Registering the entity for insert again cancels the pending delete that failed,
                // and the error message is logged.
                dBSource.DContext.Groupm.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, Resources.RsDeleteSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// The update is submitted only when ModifyDataBase is set. Otherwise the method returns
        /// true without touching the database. KeepChanges is the LINQ to SQL refresh mode that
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
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, Resources.RsUpDateSQLErr, e.Message);
                return false;
            }
        }
        #endregion
        #region 方法
        public string KeyWord
        {
            get
            {
                // The key is built once and cached, so later changes to the group, type or member
                // number do not change it. For example, with no dBSource, group 3 and member 12
                // give "GMG3T" followed by the member type's enum text and then "M12".
                if (mKeyWord == null)
                    mKeyWord = ((dBSource == null) ? "GM" : dBSource.DBSourceCode) + "G" + _O_groupno + "T" + _O_memtype + "M" + _O_memberno;
                return mKeyWord;
            }
        }
        #endregion
    }
}
