/*
 * Maps one row of dbo.CDMS_MsgUser, which records that a message went to a user or a user group
 * and when that recipient read it and replied. Setters raise change events and set StatusModify,
 * and Write inserts the row or modifies it through the shared dBSource. Delete can also take the
 * row out of the logged-in user's read and unread lists and out of the message's recipient list;
 * when the last recipient is removed this way, the message itself is deleted. All database work
 * and the lazy Message and User lookups wait on dBSource.muxConsole and release it in finally
 * blocks.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 接收消息表
    /// </summary>
    [global::System.Serializable()]
    [Table(Name = "dbo.CDMS_MsgUser")]
    public class MsgUser : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One empty-name args object is shared by all instances, because every setter raises the
        /// changing event without a property name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// The primary key is MsgID plus UserID. UserType is an ordinary column and is not part of
        /// the row's identity.
        /// </summary>
        private int _MsgID;

        private enMsgUserType _UserType;

        private int _UserID;

        /// <summary>
        /// ReadDate and ReplyDate stay null until the recipient reads or replies. Like ReplyID,
        /// they are left out of LINQ to SQL update checks.
        /// </summary>
        private System.Nullable<System.DateTime> _ReadDate;

        private System.Nullable<System.DateTime> _ReplyDate;

        private System.Nullable<int> _ReplyID;

        #region Batis定义
        private PropertyChangingEventHandler propertyChangingHandler;
        private PropertyChangedEventHandler propertyChangedHandler;
        #endregion

        /// <summary>
        /// Caches for the lazy lookups. Null means not loaded yet or the last lookup failed, and
        /// the getter then queries again.
        /// </summary>
        private Message mmessage;
        private User muser;

        public MsgUser()
        {
        }
        /// <summary>
        /// 消息ID
        /// </summary>
        [Column(Name = "msgID", Storage = "_MsgID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int MsgID
        {
            get
            {
                return this._MsgID;
            }
            set
            {
                // An equal value returns early, so reassigning the same value raises no events and
                // does not set StatusModify.
                if ((this._MsgID != value))
                {
                    this.SendPropertyChanging();
                    this._MsgID = value;
                    this.SendPropertyChanged("MsgID");
                }
            }
        }

        /// <summary>
        /// 消息接收类型（用户或用户组）
        /// </summary>
        [Column(Storage = "_UserType", DbType = "Int NOT NULL")]
        public enMsgUserType UserType
        {
            get
            {
                return this._UserType;
            }
            set
            {
                if ((this._UserType != value))
                {
                    this.SendPropertyChanging();
                    this._UserType = value;
                    this.SendPropertyChanged("UserType");
                }
            }
        }

        /// <summary>
        /// 用户ID/用户组ID
        /// </summary>
        [Column(Storage = "_UserID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int UserID
        {
            get
            {
                return this._UserID;
            }
            set
            {
                if ((this._UserID != value))
                {
                    this.SendPropertyChanging();
                    this._UserID = value;
                    this.SendPropertyChanged("UserID");
                }
            }
        }

        /// <summary>
        /// 读取时间
        /// </summary>
        [Column(Storage = "_ReadDate", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> ReadDate
        {
            get
            {
                return this._ReadDate;
            }
            set
            {
                if ((this._ReadDate != value))
                {
                    this.SendPropertyChanging();
                    this._ReadDate = value;
                    this.SendPropertyChanged("ReadDate");
                }
            }
        }

        /// <summary>
        /// 回复时间
        /// </summary>
        [Column(Storage = "_ReplyDate", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> ReplyDate
        {
            get
            {
                return this._ReplyDate;
            }
            set
            {
                if ((this._ReplyDate != value))
                {
                    this.SendPropertyChanging();
                    this._ReplyDate = value;
                    this.SendPropertyChanged("ReplyDate");
                }
            }
        }

        /// <summary>
        /// 回复消息ID
        /// </summary>
        [Column(Storage = "_ReplyID", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> ReplyID
        {
            get
            {
                return this._ReplyID;
            }
            set
            {
                if ((this._ReplyID != value))
                {
                    this.SendPropertyChanging();
                    this._ReplyID = value;
                    this.SendPropertyChanged("ReplyID");
                }
            }
        }

        #region Batis定义
        public event PropertyChangingEventHandler PropertyChanging
        {
            // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
            // do not lose updates to the delegate field.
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
            // The mutex is acquired first, so the early return when writing is disabled still
            // releases it in finally.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase) return false;
                // WriteDataBase wins over ModifyDataBase. With neither flag set, nothing is
                // submitted and true is returned.
                if (WriteDataBase)
                {
                    this.dBSource.DContext.MsgUser.InsertOnSubmit(this);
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
                // Calls DeleteOnSubmit on this entity to counter the InsertOnSubmit above before
                // the insert error is logged.
                this.dBSource.DContext.MsgUser.DeleteOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }

        }


        public override bool Delete() 
        {
            // The parameterless override deletes only the database row and leaves every in-memory
            // list untouched.
            return Delete(false);
        }

        public bool Delete(bool IsDeleteUserList ) 
        {
            // The whole method, including the message cleanup, runs while this thread owns
            // muxConsole. The message getter waits on the same mutex again, which a Mutex allows
            // for the thread that already owns it.
            dBSource.muxConsole.WaitOne();
            try
            {
                this.dBSource.DContext.MsgUser.DeleteOnSubmit(this);
                // The row is submitted as deleted before any list is touched, so a failing submit
                // jumps to the catch with all lists unchanged.
                this.dBSource.DataBaseSubmit();
                if (IsDeleteUserList)
                {
                    // Each list is checked for null and for membership before removal, so a
                    // recipient found in neither list is skipped.
                    if (dBSource.LoginUser.NoReadMessageList != null && dBSource.LoginUser.NoReadMessageList.Contains(this))
                    {
                        dBSource.LoginUser.NoReadMessageList.Remove(this);
                    }
                    if (dBSource.LoginUser.ReadedMessageList != null && dBSource.LoginUser.ReadedMessageList.Contains(this))
                    {
                        dBSource.LoginUser.ReadedMessageList.Remove(this);
                    }
                    // Reading message here may load it from the database if it is not cached yet.
                    if (message != null && message.UserList != null)
                    {
                        if (message.UserList.Contains(this))
                        {
                            message.UserList.Remove(this);
                        }
                        // For a message sent to two recipients, deleting the first leaves Count at
                        // 1 and keeps the message. Deleting the second empties UserList and
                        // deletes the message too.
                        if (message.UserList.Count() == 0) 
                        {
                            message.Delete();
                        }
                    }

                }

                return true;
            }
            catch (Exception e)
            {
                // This mirrors the recovery in Write: the entity is queued for insert again, then
                // the delete error is logged.
                this.dBSource.DContext.MsgUser.InsertOnSubmit(this);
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
                // Runs without taking muxConsole itself. It submits every pending change in the
                // context with RefreshMode.KeepChanges and sets StatusModifyToDB on success.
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


        public Message message
        {
            get
            {
                if (mmessage == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Single throws unless exactly one message matches. The catch logs it and
                        // leaves mmessage null, so a later read tries again.
                        mmessage = this.dBSource.DContext.Message.Single<Message>(m => m.ID == MsgID);
                        // The loaded message shares this record's dBSource, so its own database
                        // calls use the same context and mutex.
                        if (mmessage != null) mmessage.dBSource = this.dBSource;
                    }
                    catch (Exception e)
                    {
                        this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, e.Message);
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return mmessage;

            }
            set
            {
                mmessage = value;
            }

        }

        /// <summary>
        /// 接收消息的用户
        /// </summary>
        public User user
        {
            get
            {
                // Looks up the User whose O_userno equals UserID whatever the UserType is. If no
                // single row matches, the exception is swallowed and the result stays null.
                if (muser == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        muser = this.dBSource.DContext.User.Single<User>(u => u.O_userno == UserID);
                        if (muser != null) muser.dBSource = this.dBSource;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return muser;

            }
            set
            {
                muser = value;
            }

        }

        /// <summary>
        /// 关键字
        /// </summary>
        public String KeyWord
        {
            get
            {
                // Joins the source code, MsgID, the numeric UserType and UserID with fixed
                // separators. With DBSourceCode D1, MsgID 35, UserType 1 and UserID 8, the result
                // is D1MI35T1UG8.
                return dBSource.DBSourceCode + "MI" + _MsgID + "T" + ((int)_UserType).ToString() + "UG" + _UserID;
            }
        }


    }
}
