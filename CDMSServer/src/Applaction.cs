/*
 * Maps one row of dbo.CDMS_Applaction: the external program registered for a user and an action
 * type, with its path, program name and arguments. Besides the LINQ to SQL mapping, it implements
 * ISerializable by writing the seven column values by name and reading them back in a matching
 * constructor. Setters raise change events, set StatusModify and cut the three text values to the
 * 500-character column width through CDMS.SubString. Write, Delete and Modify wait on
 * dBSource.muxConsole around database work, like the other records. KeyWord and ToString build
 * lookup and display strings from the columns.
 */
using System;
using System.Data.Linq.Mapping;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Data.Linq;
using System.Runtime.Serialization;



namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 应用程序定义表
    /// </summary>
    [global::System.Serializable()]
    [Table(Name = "dbo.CDMS_Applaction")]
    public class Applaction : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        #region Batis生成
        /// <summary>
        /// Only these seven column values are added. dBSource and any state held by the Table base
        /// are not written.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new System.ArgumentNullException("info");
            info.AddValue("O_applno", O_applno);
            info.AddValue("O_userno", O_userno);
            info.AddValue("O_actiontype", O_actiontype);
            info.AddValue("O_flags", O_flags);
            info.AddValue("O_progvalue", O_progvalue);
            info.AddValue("O_progname", O_progname);
            info.AddValue("O_args", O_args);

        }

        /// <summary>
        /// Assigns through the public properties, so each value that differs from its default
        /// raises change events and sets StatusModify. An object read back with O_applno 5 is
        /// therefore already marked as modified.
        /// </summary>
        public Applaction(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new System.ArgumentNullException("info");

            // Integers are read through CDMS.InfoGetInt and strings through
            // SerializationInfo.GetString, using the same names that GetObjectData wrote.
            this.O_applno = CDMS.InfoGetInt(info, "O_applno");

            this.O_userno = CDMS.InfoGetInt(info, "O_userno");

            this.O_actiontype = CDMS.InfoGetInt(info, "O_actiontype");

            this.O_flags = CDMS.InfoGetInt(info, "O_flags");

            // The strings pass through the setters again and so get the same 500-character cut.
            this.O_progvalue = info.GetString("O_progvalue");

            this.O_progname = info.GetString("O_progname");

            this.O_args = info.GetString("O_args");

        }

        #endregion
        /// <summary>
        /// One empty-name args object is shared by all instances, because the changing event is
        /// raised without a property name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// O_applno, O_userno, O_actiontype and O_flags together form the four-part primary key.
        /// </summary>
        private int _O_applno;

        private int _O_userno;

        private int _O_actiontype;

        private int _O_flags;

        private string _O_progvalue;

        private string _O_progname;

        private string _O_args;

        #region Batis定义
        private PropertyChangingEventHandler propertyChangingHandler;
        private PropertyChangedEventHandler propertyChangedHandler;
        #endregion


        public Applaction()
        {
        }

        /// <summary>
        /// 程序应用ID
        /// </summary>
        [Column(Name = "o_applno", Storage = "_O_applno", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int O_applno
        {
            get
            {
                return this._O_applno;
            }
            set
            {
                // An equal value returns early, so no events fire and StatusModify stays as it
                // was.
                if ((this._O_applno != value))
                {
                    this.SendPropertyChanging();
                    this._O_applno = value;
                    this.SendPropertyChanged("O_applno");
                }
            }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        [Column(Name = "o_userno", Storage = "_O_userno", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int O_userno
        {
            get
            {
                return this._O_userno;
            }
            set
            {
                if ((this._O_userno != value))
                {
                    this.SendPropertyChanging();
                    this._O_userno = value;
                    this.SendPropertyChanged("O_userno");
                }
            }
        }

        /// <summary>
        /// 动作类型
        /// </summary>
        [Column(Name = "o_actiontype", Storage = "_O_actiontype", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int O_actiontype
        {
            get
            {
                return this._O_actiontype;
            }
            set
            {
                if ((this._O_actiontype != value))
                {
                    this.SendPropertyChanging();
                    this._O_actiontype = value;
                    this.SendPropertyChanged("O_actiontype");
                }
            }
        }

        /// <summary>
        /// 给o_actiontype补充的属性字段
        /// </summary>
        [Column(Name = "o_flags", Storage = "_O_flags", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int O_flags
        {
            get
            {
                return this._O_flags;
            }
            set
            {
                if ((this._O_flags != value))
                {
                    this.SendPropertyChanging();
                    this._O_flags = value;
                    this.SendPropertyChanged("O_flags");
                }
            }
        }

        /// <summary>
        /// 应用的路径
        /// </summary>
        [Column(Name = "o_progvalue", Storage = "_O_progvalue", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string O_progvalue
        {
            get
            {
                return this._O_progvalue;
            }
            set
            {
                // The comparison uses the incoming value before it is shortened, then stores the
                // result of CDMS.SubString(value, 500) to fit the NVarChar(500) column.
                if ((this._O_progvalue != value))
                {
                    this.SendPropertyChanging();
                    this._O_progvalue = CDMS.SubString(value, 500);
                    this.SendPropertyChanged("O_progvalue");
                }
            }
        }

        /// <summary>
        /// 应用的程序名
        /// </summary>
        [Column(Name = "o_progname", Storage = "_O_progname", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string O_progname
        {
            get
            {
                return this._O_progname;
            }
            set
            {
                if ((this._O_progname != value))
                {
                    this.SendPropertyChanging();
                    this._O_progname = CDMS.SubString(value, 500);
                    this.SendPropertyChanged("O_progname");
                }
            }
        }

        /// <summary>
        /// 应用传递的参数
        /// </summary>
        [Column(Name = "o_args", Storage = "_O_args", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
        public string O_args
        {
            get
            {
                return this._O_args;
            }
            set
            {
                if ((this._O_args != value))
                {
                    this.SendPropertyChanging();
                    this._O_args = CDMS.SubString(value, 500);
                    this.SendPropertyChanged("O_args");
                }
            }
        }

        #region Batis定义
        public event PropertyChangingEventHandler PropertyChanging
        {
            // Synchronized locks on this instance, so handler changes from several threads do not
            // overwrite each other.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this.propertyChangingHandler += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this.propertyChangingHandler -= value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this.propertyChangedHandler += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this.propertyChangedHandler -= value;
            }
        }

        protected virtual void SendPropertyChanging()
        {
            if ((this.propertyChangingHandler != null))
            {
                this.propertyChangingHandler(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.propertyChangedHandler != null))
            {
                this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
            // Every real change marks the record through StatusModify on the Table base.
            StatusModify = true;
        }
        #endregion

        public override bool Write()
        {
            // The mutex is held before the write check, so the early false return still releases
            // it in finally.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase) return false;
                // WriteDataBase is checked before ModifyDataBase. When neither is set, nothing is
                // submitted and the result is true.
                if (WriteDataBase)
                {
                    this.dBSource.DContext.Applaction.InsertOnSubmit(this);
                    this.dBSource.DataBaseSubmit();
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    return this.Modify();
                }
                return true;
            }
            catch (Exception e)
            {
                // Counters the InsertOnSubmit above. The log gets the full exception text, stack
                // trace included, when dBSource.IsDebug is set, and only the message otherwise.
                this.dBSource.DContext.Applaction.DeleteOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, dBSource.IsDebug?e.ToString():e.Message);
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
                this.dBSource.DContext.Applaction.DeleteOnSubmit(this);
                this.dBSource.DataBaseSubmit();
                return true;
            }
            catch (Exception e)
            {
                // This mirrors the recovery in Write: the entity is queued for insert again before
                // the delete error is logged.
                this.dBSource.DContext.Applaction.InsertOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, e.Message);

                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }

        }

        public override bool Modify()
        {
            try
            {
                // Submits every pending change in the shared context with RefreshMode.KeepChanges,
                // without taking muxConsole itself, and sets StatusModifyToDB on success.
                if (ModifyDataBase)
                {
                    this.dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    StatusModifyToDB = true;
                }
                return true;
            }
            catch (Exception e)
            {
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, e.Message);
                return false;
            }
        }

        /// <summary>
        /// 关键字
        /// </summary>
        public string KeyWord
        {
            get
            {
                // Uses only the application and user numbers. With DBSourceCode D1, O_applno 3 and
                // O_userno 8 it yields D1AL3U8, so records that differ only in action type or
                // flags share one KeyWord.
                return dBSource.DBSourceCode + "AL" + O_applno + "U" + O_userno;
            }
        }

        /// <summary>
        /// This is a property, not an override of object.ToString. It passes the program name as
        /// Code and the program path as Description to dBSource.ToStrings.
        /// </summary>
        public string ToString { get { return dBSource.ToStrings(Code, Description); } }
        public string Code { get { return O_progname; } }
        public string Description { get { return O_progvalue; } }

    }
}
