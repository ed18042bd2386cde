/*
 * Maps one row of the message table through LINQ to SQL and adds lazy loaders for the rows linked
 * to it: recipients (MsgUser), attachments (MsgFile, split into docs and projects), continuation
 * messages whose IDs are kept in O_suser2 to O_suser5, a Task, a WorkFlow, and an attribute
 * template with its values. Every mapped setter goes through SendPropertyChanging and
 * SendPropertyChanged, which raise the change events and set StatusModify; Write and Modify later
 * flush the changes through the source's shared data context. Write, Delete and the loaders hold
 * the source's muxConsole mutex while they use that context. Each lazy list is cached after its
 * first read, so later database changes are not seen by the same instance. Recipients, attachments
 * and the template link store this message's generated ID, so the message is written first;
 * otherwise those rows store ID 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Data.Linq.Mapping;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Common.Exceptions;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 消息
    /// 字段：
    ///     ID : 序号
    ///     SenderID : 发消息人编号
    ///     Title : 标题 
    ///     Message : 消息正文
    ///     TaskID : 任务编号
    ///     WorkFlowID : 工作流编号
    ///     Note : 描述
    ///     
    /// 方法：
    ///         SendPropertyChanged : 属性已修改通知
    ///         Write               : 写数据
    ///         Delete              : 删除数据
    ///         Modify              : 修改数据
    ///         AddUser             : 添加收件人
    ///         AddDoc              : 添加附件(具体文件)
    ///         AddProject          : 添加附件(项目)
    ///         DeleteUser          : 删除收件人
    ///         DeleteDoc           : 删除附件 (具体文件)
    ///         DeleteProject       : 删除附件 (项目)
    ///     
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_Message")]
    [Serializable]
    public class Message : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Identity key. It is 0 until Write inserts the row; AutoSync.OnInsert then fills it from
        /// the database during the submit.
        /// </summary>
        private int _ID;
        private int _SenderID;
        private System.Nullable<System.DateTime> _SendDate;
        private string _Title;
        /// <summary>
        /// Holds only this row's Message column. Messages builds the full text from it plus the
        /// continuation rows.
        /// </summary>
        private string _Message = null;
        private System.Nullable<int> _TaskID;
        private System.Nullable<int> _WorkFlowID;
        private string _Note;

        /// <summary>
        /// Spare user columns. O_suser2 to O_suser5 together hold the comma-separated IDs of
        /// continuation messages read by MoreMessage, and O_iuser1 holds the draft flag read by
        /// IsDraft. The other spare columns are not read in this class.
        /// </summary>
        private string _O_suser1;
        private string _O_suser2;
        private string _O_suser3;
        private string _O_suser4;
        private string _O_suser5;
        private System.Nullable<int> _O_iuser1;
        private System.Nullable<int> _O_iuser2;
        private System.Nullable<int> _O_iuser3;
        private System.Nullable<int> _O_iuser4;
        private System.Nullable<int> _O_iuser5;


        /// <summary>
        /// Storage for the FK_Message_Task association, keyed by TaskID. Once this reference has a
        /// value, the key can only be changed through task.
        /// </summary>
        private EntityRef<Task> _Task;
        /// <summary>
        /// Cached workflow, loaded on demand from WorkFlowID. Unlike the task, it is not a mapped
        /// association, so LINQ to SQL never fills it.
        /// </summary>
        private WorkFlow _WorkFlow;
        
        /// <summary>
        /// Continuation messages. This is null until MoreMessage first reads it, and never null
        /// afterwards.
        /// </summary>
        private List<Message> mMoreMessage = null;

        /// <summary>
        /// Backing delegates for PropertyChanging and PropertyChanged. Each is null while nobody is
        /// subscribed, which the two Send methods test before invoking.
        /// </summary>
        private PropertyChangingEventHandler emptyPropertyChanging;
        private PropertyChangedEventHandler emptyPropertyChanged;

        public Message()
        {
            // Starts the Task reference with no loaded or assigned value, which lets TaskID be set
            // freely until task is read or assigned.
            this._Task = default(EntityRef<Task>);
        }

        //消息
        [global::System.Data.Linq.Mapping.ColumnAttribute(
            Storage = "_ID",
            AutoSync = AutoSync.OnInsert,
            DbType = "Int NOT NULL IDENTITY",
            IsPrimaryKey = true,
            IsDbGenerated = true)]
        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                // Assigning the current value raises no events and leaves StatusModify untouched;
                // every mapped setter below follows this rule.
                if ((this._ID != value))
                {
                    this.SendPropertyChanging();
                    this._ID = value;
                    this.SendPropertyChanged("ID");
                }
            }
        }
        //发送人
        [global::System.Data.Linq.Mapping.ColumnAttribute(
            Storage = "_SenderID",
            DbType = "Int",
            UpdateCheck = UpdateCheck.Never)]
        public int SenderID
        {
            // Like most text and date columns here, SenderID is mapped with UpdateCheck.Never, so
            // LINQ to SQL leaves it out of the optimistic concurrency check when the row is
            // updated.
            get
            {
                return _SenderID;
            }
            set
            {
                if (_SenderID != value)
                {
                    SendPropertyChanging();
                    _SenderID = value;
                    SendPropertyChanged("SenderID");
                }
            }
        }
        //发送日期
        [global::System.Data.Linq.Mapping.ColumnAttribute(
            Storage = "_SendDate", 
            DbType = "DateTime", 
            UpdateCheck = UpdateCheck.Never)]
        public global::System.Nullable<System.DateTime> SendDate
        {
            get
            {
                return _SendDate;
            }
            set
            {
                if (_SendDate != value)
                {
                    SendPropertyChanging();
                    _SendDate = value;
                    SendPropertyChanged("SendDate");
                }
            }
        }
        //主题
        [global::System.Data.Linq.Mapping.ColumnAttribute(
            Storage = "_Title", 
            DbType = "NVarChar(200)", 
            UpdateCheck = UpdateCheck.Never)]
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (_Title != value)
                {
                    this.SendPropertyChanging();
                    // The value passes through SubString with 200, the width of the NVarChar(200)
                    // column, before it is stored.
                    _Title = CDMS.SubString(value, 200);
                    this.SendPropertyChanged("Title");
                }
            }
        }
        /// <summary>
        /// Loads the continuation rows named by the ID list in O_suser2 to O_suser5 with a single
        /// query. The result is cached, and an empty list stands in when there is nothing to load.
        /// A load error is logged and passed on, and nothing is cached.
        /// </summary>
        private List<Message> MoreMessage
        {
            get
            {
                if (mMoreMessage == null)
                {
                    // Only O_suser2 decides whether continuations exist. O_suser3 to O_suser5 are
                    // read only when it is non-empty.
                    if (_O_suser2 != null && _O_suser2.Length > 0)
                    {
                        try
                        {
                            // The four fields are joined with no separator, and null fields add
                            // nothing, so one number can run across two fields. For example,
                            // O_suser2 "12,1" and O_suser3 "5,20" give "12,15,20".
                            string ids = _O_suser2 + _O_suser3 + _O_suser4 + _O_suser5;
                            List<string> idList = new List<string>();
                            foreach (string idText in ids.Split(','))
                            {
                                int id;
                                // Each entry is trimmed and kept only if it parses as an int, then
                                // written back from the parsed number. So " 15 " becomes "15", and
                                // "x" or the empty entry after a trailing comma is skipped.
                                if (int.TryParse(idText.Trim(), out id))
                                    idList.Add(id.ToString());
                            }
                            // With no valid ID, no query runs and the empty-list fallback below
                            // applies.
                            if (idList.Count > 0)
                                mMoreMessage = dBSource.SelectMessage("SELECT * FROM CDMS_Message where id in (" + string.Join(",", idList) + ")");
                        }
                        catch (Exception e)
                        {
                            dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                            throw;
                        }
                    }
                    // An empty ID list leaves an empty list cached, so this instance never
                    // queries again.
                    if (mMoreMessage == null)
                        mMoreMessage = new List<Message>();
                }
                return mMoreMessage;
            }
        }
        /// <summary>
        /// Cached full text: this row's message followed by the full text of every continuation.
        /// </summary>
        private string mmessages = null;
        public string Messages
        {
            get 
            {
                if (mmessages == null)
                {
                    // Each continuation contributes its own Messages, so nested continuations are
                    // appended too. For example, own text "A" with continuations "B" and "C" gives
                    // "ABC". A null own text adds nothing in C# concatenation.
                    mmessages = _Message;
                    foreach(Message msg in MoreMessage)
                    {
                        mmessages += msg.Messages;
                    }
                }
                return mmessages;
            }
            set
            {
                // The setter writes only this row's Message column, through MMessage.
                MMessage = value;
            }
        }
        //消息
        [global::System.Data.Linq.Mapping.ColumnAttribute(
            Storage = "_Message",
            Name = "Message",
            DbType = "NVarChar(1000)",
            UpdateCheck = UpdateCheck.Never)]
        private string MMessage
        {
            // Private mapped property for the column named Message. It stays separate from
            // Messages because Messages returns the joined text, not the stored column.
            get
            {
                return _Message;
            }
            set
            {
                if (_Message != value)
                {
                    SendPropertyChanging();
                    // The value passes through SubString with 1000, the column width. The change
                    // event reports "Message", the column name.
                    _Message = CDMS.SubString(value, 1000);
                    SendPropertyChanged("Message");
                }
            }
        }
        //任务          
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TaskID", DbType = "Int")]
        public global::System.Nullable<int> TaskID
        {
            get
            {
                return this._TaskID;
            }
            set
            {
                if ((this._TaskID != value))
                {
                    // After task has been read or assigned, LINQ to SQL requires key changes to go
                    // through task. The ForeignKeyReferenceAlreadyHasValueException keeps the key
                    // and the loaded entity from diverging.
                    if (this._Task.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._TaskID = value;
                    this.SendPropertyChanged("TaskID");
                }
            }
        }
        //工作流
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_WorkFlowID", DbType = "Int")]
        public global::System.Nullable<int> WorkFlowID
        {
            get
            {
                return this._WorkFlowID;
            }
            set
            {
                // The workFlow setter also writes through here, so choosing a workflow raises
                // these events and marks the object modified.
                if ((this._WorkFlowID != value))
                {
                    this.SendPropertyChanging();
                    this._WorkFlowID = value;
                    this.SendPropertyChanged("WorkFlowID");
                }
            }
        }
        //说明
        [global::System.Data.Linq.Mapping.ColumnAttribute(
            Storage = "_Note", 
            DbType = "NVarChar(100)", 
            UpdateCheck = UpdateCheck.Never)]
        public string Note
        {
            get
            {
                return _Note;
            }
            set
            {
                if (_Note != value)
                {
                    this.SendPropertyChanging();
                    _Note = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("Note");
                }
            }
        }
        

        //附加属性字符串
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_suser1", Name = "O_suser1", DbType = "NVarChar(100)")]
        public string O_suser1
        {
            get
            {
                return this._O_suser1;
            }
            set
            {
                if ((this._O_suser1 != value))
                {
                    this.SendPropertyChanging();
                    // Each spare text column passes through SubString with 100, its NVarChar(100)
                    // width.
                    this._O_suser1 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser1");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_suser2", Name = "O_suser2", DbType = "NVarChar(100)")]
        public string O_suser2
        {
            get
            {
                return this._O_suser2;
            }
            set
            {
                if ((this._O_suser2 != value))
                {
                    this.SendPropertyChanging();
                    this._O_suser2 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser2");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_suser3", Name = "O_suser3", DbType = "NVarChar(100)")]
        public string O_suser3
        {
            get
            {
                return this._O_suser3;
            }
            set
            {
                if ((this._O_suser3 != value))
                {
                    this.SendPropertyChanging();
                    this._O_suser3 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser3");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_suser4", Name = "O_suser4", DbType = "NVarChar(100)")]
        public string O_suser4
        {
            get
            {
                return this._O_suser4;
            }
            set
            {
                if ((this._O_suser4 != value))
                {
                    this.SendPropertyChanging();
                    this._O_suser4 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser4");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_suser5", Name = "O_suser5", DbType = "NVarChar(100)")]
        public string O_suser5
        {
            get
            {
                return this._O_suser5;
            }
            set
            {
                if ((this._O_suser5 != value))
                {
                    this.SendPropertyChanging();
                    this._O_suser5 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser5");
                }
            }
        }

        //附加属性
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_iuser1", Name = "O_iuser1", DbType = "Int")]
        public global::System.Nullable<int> O_iuser1
        {
            get
            {
                return this._O_iuser1;
            }
            set
            {
                if ((this._O_iuser1 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser1 = value;
                    this.SendPropertyChanged("O_iuser1");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_iuser2", Name = "O_iuser2", DbType = "Int")]
        public global::System.Nullable<int> O_iuser2
        {
            get
            {
                return this._O_iuser2;
            }
            set
            {
                if ((this._O_iuser2 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser2 = value;
                    this.SendPropertyChanged("O_iuser2");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_iuser3", Name = "O_iuser3", DbType = "Int")]
        public global::System.Nullable<int> O_iuser3
        {
            get
            {
                return this._O_iuser3;
            }
            set
            {
                if ((this._O_iuser3 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser3 = value;
                    this.SendPropertyChanged("O_iuser3");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_iuser4", Name = "O_iuser4", DbType = "Int")]
        public global::System.Nullable<int> O_iuser4
        {
            get
            {
                return this._O_iuser4;
            }
            set
            {
                if ((this._O_iuser4 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser4 = value;
                    this.SendPropertyChanged("O_iuser4");
                }
            }
        }
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_O_iuser5", Name = "O_iuser5", DbType = "Int")]
        public global::System.Nullable<int> O_iuser5
        {
            get
            {
                return this._O_iuser5;
            }
            set
            {
                if ((this._O_iuser5 != value))
                {
                    this.SendPropertyChanging();
                    this._O_iuser5 = value;
                    this.SendPropertyChanged("O_iuser5");
                }
            }
        }

        
        [global::System.Data.Linq.Mapping.AssociationAttribute(
            Name="FK_Message_Task", Storage="_Task", 
            ThisKey="TaskID", IsForeignKey=true)]
        public Task task
        {
            get
            {
                // A task that comes back from deferred loading may have no source, so it is given
                // this message's dBSource before it is returned.
                Task task = this._Task.Entity;
                if (task != null && task.dBSource == null)
                    task.dBSource = this.dBSource;
                return task;
            }
            set
            {
                Task previousValue = this._Task.Entity;
                // Runs on a new value, or on the first assignment even when the value is
                // unchanged, because the reference has not yet been loaded or assigned.
                if (((previousValue != value) 
                            || (this._Task.HasLoadedOrAssignedValue == false)))
                {
                    // Only when this message has a source, the incoming task is passed through
                    // TranObjectToThisDBSource. SaveObjectField is then given the task's O_No
                    // field and this object's TaskID.
                    if (this.dBSource != null)
                        value = (Task)dBSource.TranObjectToThisDBSource(value);
                    if (this.dBSource != null)
                        this.dBSource.SaveObjectField(value, "O_No", this, "TaskID");
                    this.SendPropertyChanging();
                    // Clearing the old entity before assigning the new one follows the LINQ to SQL
                    // pattern for replacing an association.
                    if ((previousValue != null))
                    {
                        this._Task.Entity = null;
                    }
                    this._Task.Entity = value;
                    // The key is written to the field directly rather than through TaskID, whose
                    // setter would throw now that the reference has a value. A null task sets the
                    // key back to null.
                    if ((value != null))
                    {
                        this._TaskID = value.O_No;
                    }
                    else
                    {
                        this._TaskID = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("CDMS_Task");
                }
            }
        }

        public WorkFlow workFlow
        {
            get
            {
                // Loads once, and only for a positive WorkFlowID. A null ID compares false with 0,
                // so null and 0 both skip the lookup. A lookup that returns null leaves the cache
                // null, so the next read tries again.
                if (_WorkFlow == null)
                {
                    if (WorkFlowID > 0 && WorkFlowID != null)
                        _WorkFlow = this.dBSource.GetWorkFlowByID((int)WorkFlowID);
                }
                return _WorkFlow;
            }
            set
            {
                if (value != _WorkFlow)
                {
                    // As with task, the value is moved to this source and SaveObjectField is
                    // called only when this message has a source.
                    if (this.dBSource != null)
                        value = (WorkFlow)dBSource.TranObjectToThisDBSource(value);
                    if (this.dBSource != null)
                        this.dBSource.SaveObjectField(value, "O_WorkFlowno", this, "WorkFlowID");
                    _WorkFlow = value;
                    // The ID goes through the WorkFlowID setter, so change events fire. Clearing
                    // the workflow stores 0, not null, which the getter also treats as no
                    // workflow.
                    if (value != null)
                    {
                        this.WorkFlowID = value.O_WorkFlowno;
                    }
                    else
                    {
                        this.WorkFlowID = 0;
                    }
                }
            }
        }


        public event PropertyChangingEventHandler PropertyChanging
        {
            // Synchronized locks on this instance while a handler is added or removed, so
            // concurrent subscriptions do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.emptyPropertyChanging += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.emptyPropertyChanging -= value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.emptyPropertyChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.emptyPropertyChanged -= value;
            }
        }

        protected virtual void SendPropertyChanging()
        {
            if ((this.emptyPropertyChanging != null))
            {
                // One shared args object with an empty property name is passed, so subscribers
                // learn that a change is coming but not which property.
                this.emptyPropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.emptyPropertyChanged != null))
            {
                this.emptyPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }            
            // StatusModify is set on every change, whether or not anyone is subscribed.
            StatusModify = true;
        }

        /// <summary>
        /// Static and shared by every instance.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);


        /// <summary>
        /// 写数据
        /// </summary>
        /// <returns></returns>
        public override bool Write()
        {
            // The mutex is held for the whole write, including the link and attribute saves. The
            // early return inside try still passes through finally, so the mutex is released on
            // every path.
            dBSource.muxConsole.WaitOne();
            try
            {
                // When the source is not writing to the database, nothing is inserted or saved and
                // false is returned.
                if (!dBSource.IsWriteToDataBase)
                    return false;

                // A new object is inserted and submitted first so that AutoSync fills ID, which
                // the audit record and the template link below both use.
                if (this.WriteDataBase)
                {
                    this.dBSource.DContext.Message.InsertOnSubmit(this);
                    this.dBSource.DataBaseSubmit();
                    this.StatusWriteToDB = true;
                    // An audit record is added only when the source has a current workstate. It
                    // ties that state's number to the new message ID.
                    if (this.dBSource.workstate != null)
                        this.dBSource.NewAudit(enActionType.WFRebackWorkFlowCreateMessage, this.dBSource.workstate.O_stateno, this.ID);
                }
                else if(this.ModifyDataBase)
                {
                    // Modify takes no mutex of its own, so here it runs under this method's hold.
                    if (!this.Modify())
                        return false;
                }

                if (this.linkattr != null)
                {
                    // A link created by the TempDefn setter before the first insert carries item
                    // number 0, because ID was 0 then. It is pointed at the real ID here before it
                    // is saved. For example, O_ItemNo 0 with a new ID of 57 becomes 57.
                    if (mLinkAttr.O_ItemNo < 1)
                        mLinkAttr.O_ItemNo = this.ID;
                    if (mLinkAttr.StatusNew)
                        mLinkAttr.Write();
                    else
                        mLinkAttr.Modify();
                }
                // Attribute values are saved only when a template exists. The AttrDataList getter
                // creates the list on first access.
                if (TempDefn != null && AttrDataList != null)
                {
                    AttrDataList.SaveData();
                }

                return true;
            }
            catch (Exception e)
            {
                // Withdraws this object's pending insert from the shared context, so a later
                // submit by another object does not attempt it again.
                if (this.dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    this.dBSource.DContext.Message.DeleteOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <returns></returns>
        public override bool Delete()
        {
            // Continuation messages are deleted through their own Delete, which waits on the same
            // mutex again. A Mutex allows this for the thread that already owns it.
            dBSource.muxConsole.WaitOne();
            bool isDelete = false;
            try
            {
                // Dependants go first (continuations, attachment rows, recipient rows) before this
                // row is marked for deletion. Their return values are not checked.
                foreach(Message msg in MoreMessage)
                {
                    msg.Delete();
                }

                foreach(MsgFile msgfile in MsgFileList)
                {
                    msgfile.Delete();
                }
                foreach (MsgUser msguser in this.UserList)
                {
                    msguser.Delete();
                }
                this.dBSource.DContext.Message.DeleteOnSubmit(this);

                // isDelete is set before the submit, so a submit that throws leads the catch to
                // re-queue the row.
                isDelete = true;
                this.dBSource.DataBaseSubmit();

                // The template link and the attribute values are removed only after the message
                // row has been submitted as deleted.
                if (linkattr != null)
                {
                    linkattr.Delete();
                }
                // The getter builds the attribute list on demand, so this call runs even if the
                // list was never read before.
                if (this.AttrDataList != null)
                    this.AttrDataList.Delete();
      
                return true;
            }
            catch (Exception e)
            {
                // Queues the row as an insert again while its delete is still pending, so the
                // shared context no longer holds a delete for it.
                if (isDelete && this.dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    this.dBSource.DContext.Message.InsertOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// 修改数据
        /// </summary>
        /// <returns></returns>
        public override bool Modify()
        {
            // Takes no mutex itself. Write and the IsDraft setter call it under the mutex.
            try
            {
                if (this.ModifyDataBase)
                {
                    this.dBSource.DataBaseSubmit(System.Data.Linq.RefreshMode.KeepChanges);
                    this.StatusModifyToDB = true;
                }
                // Attribute values are saved whenever a template exists, even when ModifyDataBase
                // is false and no row update is submitted.
                if (TempDefn != null && AttrDataList != null)
                {
                    AttrDataList.SaveData();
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
        /// 是否是草稿
        /// </summary>
        public bool IsDraft
        {
            get
            {
                // O_iuser1 equal to 1 marks a draft. Null or any other number reads as not a
                // draft.
                if (O_iuser1 != null && O_iuser1 == 1)
                    return true;
                return false;
            }
            set
            {
                // Clearing the flag stores null rather than 0.
                if (value)
                    this.O_iuser1 = 1;
                else
                    this.O_iuser1 = null;
                // Setting the flag persists at once through Modify, which also saves the attribute
                // values.
                dBSource.muxConsole.WaitOne();
                try
                {
                    this.Modify();
                }
                finally
                {
                    dBSource.muxConsole.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Filled together by GetObject and cached for the life of this instance.
        /// </summary>
        private List<Doc> mdocList = null;
        private List<Project> mprojectList = null;
        private List<MsgFile> mMsgFileList = null;
        private void GetObject()
        {
            // The doc and project lists are created before the query, so they exist, possibly
            // empty, even if the query fails.
            if (mdocList == null)
                mdocList = new List<Doc>();
            if (mprojectList == null)
                mprojectList = new List<Project>();
            dBSource.muxConsole.WaitOne();
            try
            {
                //附件信息
                mMsgFileList = (from mf in dBSource.DContext.MsgFile where mf.MsgID == this._ID select mf).ToList();

                foreach (MsgFile mf in mMsgFileList)
                {
                    // Each row gets this message's source before its project or doc is read.
                    mf.dBSource = this.dBSource;
                    // Projects of type Delete and docs with status Delete are left out of the
                    // public lists. Their MsgFile rows stay in mMsgFileList, so Delete and the
                    // DeleteDoc and DeleteProject methods still reach them.
                    if (mf.project != null && mf.project.O_type != enProjectType.Delete)
                    {
                        mprojectList.Add(mf.project);
                    }
                    if (mf.doc != null && mf.doc.O_dmsstatus != enDocStatus.Delete)
                    {
                        mdocList.Add(mf.doc);
                    }
                }
                
            }
            catch
            {
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }


        public List<MsgFile> MsgFileList
        {
            get
            {
                // If GetObject failed, mMsgFileList can still be null. An empty list is then
                // cached, so callers can iterate and Add, and GetObject is not retried.
                if (mMsgFileList == null)
                    GetObject();
                if (mMsgFileList == null)
                    mMsgFileList = new List<MsgFile>();
                return mMsgFileList;
            }
        }
        /// <summary>
        /// 获得和该消息有关的所有文件
        /// <returns></returns>
        public List<Doc> docList
        {
            get
            {
                if (mdocList == null)
                    GetObject();
                return mdocList;
            }
        }
        /// <summary>
        /// 获得和该消息有关的所有项目
        /// <returns></returns>
        public List<Project> projectList
        {
            get
            {
                if (mprojectList == null)
                    GetObject();
                return mprojectList;
            }
        }
        /// <summary>
        /// Recipient rows, cached after the first successful query.
        /// </summary>
        private List<MsgUser> mUserList = null;
        /// <summary>
        /// 消息发送者列表
        /// </summary>
        public List<MsgUser> UserList
        {
            get
            {
                if (mUserList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Matches on the current ID. A message that has not been written yet has
                        // ID 0.
                        mUserList = (from mu in dBSource.DContext.MsgUser where mu.MsgID == this.ID select mu).ToList();

                        foreach (MsgUser mu in mUserList)
                        {
                            mu.dBSource = this.dBSource;
                            // Each recipient gets the source and a back-reference to this message.
                            mu.message = this;
                        }
                    }
                    catch (Exception e)
                    {
                        // Logs the full exception text only in debug mode. mUserList can stay null
                        // here, so this getter may return null, and the next read queries again.
                        dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return mUserList;
            }
        }
        private AttrDataList mAttrDataList = null;
        /// <summary>
        /// Built once, with whatever TempDefn returns at first access. A later template change does
        /// not rebuild it.
        /// </summary>
        public AttrDataList AttrDataList
        {
            get
            {
                if (mAttrDataList == null)
                {
                    mAttrDataList = new AttrDataList(this, TempDefn);
                }
                return mAttrDataList;
            }
        }
        private bool ReadLinkAttr = false;
        /// <summary>
        /// Link row between this message and its attribute template. Within this class it is set
        /// only by the TempDefn setter, so it stays null until that setter is used.
        /// </summary>
        private LinkAttr mLinkAttr = null;
        private LinkAttr linkattr
        {
            set
            {
                mLinkAttr = value;
            }
            get
            {
                return mLinkAttr;
            }
        }
        public TempDefn TempDefn
        {
            get
            {
                // A template chosen through the setter wins. Otherwise the first template found
                // under the keyword "MessageAttach" is used. Null is returned when none exists or
                // the lookup throws, and the error is logged.
                if (linkattr != null)
                    return linkattr.TempDefn;

                try
                {
                    List<TempDefn> tempdefnlist = dBSource.GetTempDefnByKeyWord("MessageAttach");
                    if (tempdefnlist != null && tempdefnlist.Count() > 0)
                        return tempdefnlist[0];
                }
                catch (Exception e)
                {
                    dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                }

                return null;
            }
            set
            {
                if (value == null && linkattr == null)
                    return;

                // Removing the template deletes the link row and, once that succeeds, clears
                // mLinkAttr, so later reads no longer take the template from it.
                if (value == null && linkattr != null)
                {
                    if (linkattr.Delete())
                        linkattr = null;
                    return;
                }
                else
                {
                    if (linkattr == null)
                    {
                        // The first template choice creates a new link object marked StatusNew, so
                        // the save below inserts it rather than updating.
                        this.mLinkAttr = new LinkAttr();
                        this.mLinkAttr.dBSource = this.dBSource;
                        this.mLinkAttr.StatusNew = true;
                    }
                    // The link is saved only when the template number changes. O_ItemNo takes the
                    // current ID, which is 0 before the first Write; Write corrects it then.
                    if (value.DefnID != mLinkAttr.O_TempDefnNo)
                    {
                        mLinkAttr.O_ProjectNo = -3;
                        mLinkAttr.O_ItemNo = this.ID;
                        mLinkAttr.O_TempDefnNo = value.DefnID;
                        if (mLinkAttr.StatusNew)
                            mLinkAttr.Write();
                        else
                            mLinkAttr.Modify();
                    }
                }

            }
        }
        public string KeyWord
        {
            get
            {
                // Source code, the letter M and the ID. For example, DBSourceCode "P1" and ID 42
                // give "P1M42"; without a source the key is "M42".
                return (dBSource == null ? "" : dBSource.DBSourceCode) + "M" + this.ID.ToString();
            }
        }
        public string ToString
        {
            get
            {
                // Joins Code and Description with "_". For example, title "Review" and text
                // "Please check" give "Review_Please check". Only this row's text is used, not the
                // continuations.
                return this.Code + "_" + this.Description;
            }
        }
        public string Code
        {
            get
            {
                if (_Title != null)
                    return _Title;
                else
                    return "";
            }
        }
        public string Description
        {
            get
            {
                if (_Message != null)
                    return (_Message);
                else
                    return "";
            }
        }
        /// <summary>
        /// 添加消息接收人
        /// </summary>
        /// <param name="user"></param>
        /// <param name="usertype"></param>
        /// <returns></returns>
        public bool AddUser(User user, enMsgUserType usertype)
        {
            // A recipient with the same user number already in the list counts as success and
            // nothing is written, so repeated calls add no duplicate row. The user type of the
            // existing row is left unchanged.
            if (UserList != null)
            {
                //查询中是否存在当前用户
                foreach (MsgUser msgu in this.UserList)
                {
                    if (msgu.UserID == user.O_userno)
                        return true;
                }
            }
            MsgUser msguser = new MsgUser();
            msguser.dBSource = this.dBSource;
            // The new row takes the current ID, so a message that has not been written yet links
            // the recipient to 0.
            msguser.MsgID = this.ID;
            msguser.UserType = usertype;
            msguser.UserID = user.O_userno;
            msguser.user = user;
            msguser.message = this;
            msguser.StatusNew = true;
            // The cached list grows only when Write succeeds, so a failed write adds nothing to
            // it.
            if (msguser.Write())
            {
                if (mUserList != null)
                    mUserList.Add(msguser);
                return true;
            }

            return false;
        }
        /// <summary>
        /// 添加消息附件(文件)
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public bool AddDoc(Doc doc)
        {
            if (MsgFileList != null)
            {
                //查询中是否存在当前附件
                foreach (MsgFile msgf in this.MsgFileList)
                {
                    // The duplicate check compares DocID with the doc's item number. The project
                    // number is not compared here.
                    if (msgf.DocID == doc.O_itemno)
                        return true;
                }
            }
            
            MsgFile msgfile = new MsgFile();
            msgfile.dBSource = this.dBSource;
            msgfile.MsgID = ID;
            // A document attachment stores both the project and the item number. DeleteDoc later
            // matches on both.
            msgfile.ProjID = doc.O_projectno;
            msgfile.DocID = doc.O_itemno;
            msgfile.doc = doc;
            msgfile.message = this;
            msgfile.StatusNew = true;

            if (msgfile.Write())
            {
                MsgFileList.Add(msgfile);
                return true;
            }

            return false;

        }
        /// <summary>
        /// 添加消息附件(项目)
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public bool AddProject(Project project)
        {
            if (MsgFileList != null)
            {
                //查询中是否存在当前项目
                foreach (MsgFile msgf in this.MsgFileList)
                {
                    // A project attachment is a row with DocID 0, which keeps it apart from
                    // document rows of the same project.
                    if (msgf.ProjID == project.O_projectno && msgf.DocID == 0)
                        return true;
                }
            }

            MsgFile msgfile = new MsgFile();
            msgfile.dBSource = this.dBSource;
            msgfile.MsgID = ID;
            msgfile.ProjID = project.O_projectno;
            msgfile.DocID = 0;
            msgfile.project = project;
            msgfile.message = this;
            msgfile.StatusNew = true;

            if (msgfile.Write())
            {
                MsgFileList.Add(msgfile);
                return true;
            }

            return false;

        }
        /// <summary>
        /// 删除收件人
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool DeleteUser(User user)
        {
            // The list is changed inside foreach only because the method returns straight after,
            // before the enumerator moves on. Only the first match is removed.
            foreach (MsgUser msguser in this.UserList)
            {
                if (msguser.UserID == user.O_userno)
                {
                    msguser.Delete();
                    
                    UserList.Remove(msguser);
                    return true;
                }
            }

            // False means no recipient with that user number was in the list.
            return false;
        }
        /// <summary>
        /// 删除附件(文件)
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public bool DeleteDoc(Doc doc)
        {
            foreach (MsgFile msgfile in this.MsgFileList)
            {
                // Matches on both project and item number, and removes only the first match,
                // returning at once for the same reason as in DeleteUser.
                if (msgfile.ProjID == doc.O_projectno && msgfile.DocID == doc.O_itemno)
                {
                    msgfile.Delete();
                    
                    MsgFileList.Remove(msgfile);
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 删除附件(项目)
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public bool DeleteProject(Project project)
        {
            foreach (MsgFile msgfile in this.MsgFileList)
            {
                // Only rows with DocID 0 count here, so document attachments of the same project
                // are kept.
                if (msgfile.ProjID == project.O_projectno && msgfile.DocID == 0)
                {
                    msgfile.Delete();
                    
                    MsgFileList.Remove(msgfile);
                    return true;
                }
            }

            // False means the project was not attached at project level.
            return false;
        }
    }
}
