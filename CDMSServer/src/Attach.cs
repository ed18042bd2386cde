/*
 * Maps one row of dbo.CDMS_Attach to an entity that LINQ to SQL can track, insert, update and
 * delete. Each column setter raises PropertyChanging before storing a new value and
 * PropertyChanged after it, and the changed hook also marks the object as modified through
 * StatusModify. Write, Delete and Modify push the object through dBSource.DContext and
 * DataBaseSubmit. Write and Delete hold dBSource.muxConsole for the whole call, and Modify relies
 * on Write's lock when it is reached from there. The User association keeps O_userno in step with
 * the assigned User and gives a loaded User this object's dBSource.
 */
using System;
using System.Data.Linq;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Reflection;
using System.Data.Linq.Provider;

namespace MELNOVO.CDMS.Server
{
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_Attach")]
    [Serializable]
    public class Attach : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance with an empty property name is sent for every changing event, so no
        /// arguments object is allocated per set; listeners cannot tell from it which property is
        /// about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	
        private int _O_attachNo;
    	
        private int _O_itemno;
    	
        private int _O_itemno1;
    	
        private string _O_content;
    	
        private enAttachFileType _O_typeno;
    	
        private int _O_userno;
    	
        private System.DateTime _O_createtime;
    	
        private string _O_note;
    	
        private System.Nullable<int> _O_inote;
    	
        private System.Nullable<int> _O_inote1;
    	
        private EntityRef<User> _User;

        public Attach()
        {
            // A default EntityRef has no loaded or assigned value, so the first User assignment
            // always goes through the setter's body, even when null is assigned.
            this._User = default(EntityRef<User>);
        }

        /// <summary>
        /// Identity primary key: the database generates it, and AutoSync.OnInsert makes LINQ to SQL
        /// read it back into this field after the insert is submitted, so a new object keeps its
        /// default until Write succeeds.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_attachNo", Storage="_O_attachNo", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_attachNo
        {
            get
            {
                return this._O_attachNo;
            }
            set
            {
                if ((this._O_attachNo != value))
                {
                    // Changing is raised before the field is written so the LINQ to SQL change
                    // tracker can record the old value; this pattern, behind an inequality test so
                    // unchanged assignments raise nothing, repeats in every column setter below.
                    this.SendPropertyChanging();
                    this._O_attachNo = value;
                    this.SendPropertyChanged("O_attachNo");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never keeps this and the other non-key columns out of the concurrency check
        /// LINQ to SQL adds to UPDATE and DELETE statements, so only the key identifies the row.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_itemno", Storage="_O_itemno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_itemno
        {
            get
            {
                return this._O_itemno;
            }
            set
            {
                if ((this._O_itemno != value))
                {
                    this.SendPropertyChanging();
                    this._O_itemno = value;
                    this.SendPropertyChanged("O_itemno");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_itemno1", Storage="_O_itemno1", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_itemno1
        {
            get
            {
                return this._O_itemno1;
            }
            set
            {
                if ((this._O_itemno1 != value))
                {
                    this.SendPropertyChanging();
                    this._O_itemno1 = value;
                    this.SendPropertyChanged("O_itemno1");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_content", Storage="_O_content", DbType="NVarChar(2000)", UpdateCheck=UpdateCheck.Never)]
        public string O_content
        {
            get
            {
                return this._O_content;
            }
            set
            {
                if ((this._O_content != value))
                {
                    this.SendPropertyChanging();
                    // The stored value goes through CDMS.SubString with 2000, the column's
                    // NVarChar length; the inequality test above compares the value as passed,
                    // before this call.
                    this._O_content = CDMS.SubString(value, 2000);
                    this.SendPropertyChanged("O_content");
                }
            }
        }

        /// <summary>
        /// The enum is stored as its integer value in an Int NOT NULL column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_typeno", Storage="_O_typeno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enAttachFileType O_typeno
        {
            get
            {
                return this._O_typeno;
            }
            set
            {
                if ((this._O_typeno != value))
                {
                    this.SendPropertyChanging();
                    this._O_typeno = value;
                    this.SendPropertyChanged("O_typeno");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_userno", Storage="_O_userno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_createtime", Storage="_O_createtime", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public System.DateTime O_createtime
        {
            get
            {
                return this._O_createtime;
            }
            set
            {
                if ((this._O_createtime != value))
                {
                    this.SendPropertyChanging();
                    this._O_createtime = value;
                    this.SendPropertyChanged("O_createtime");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_note", Storage="_O_note", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_note
        {
            get
            {
                return this._O_note;
            }
            set
            {
                if ((this._O_note != value))
                {
                    this.SendPropertyChanging();
                    // Same treatment as O_content, with 100 to match NVarChar(100).
                    this._O_note = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_note");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_inote", Storage="_O_inote", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<int> O_inote
        {
            get
            {
                return this._O_inote;
            }
            set
            {
                // The comparison on Nullable<int> is lifted: null against a number counts as
                // different and null against null as equal, so clearing a note that is already
                // null raises no events.
                if ((this._O_inote != value))
                {
                    this.SendPropertyChanging();
                    this._O_inote = value;
                    this.SendPropertyChanged("O_inote");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="O_inote1", Storage="_O_inote1", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<int> O_inote1
        {
            get
            {
                return this._O_inote1;
            }
            set
            {
                if ((this._O_inote1 != value))
                {
                    this.SendPropertyChanging();
                    this._O_inote1 = value;
                    this.SendPropertyChanged("O_inote1");
                }
            }
        }

        /// <summary>
        /// Links O_userno here to the User row with the same O_userno.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_Attach_User", Storage="_User", ThisKey="O_userno", OtherKey="O_userno", IsForeignKey=true)]
        public User User
        {
            get
            {
                User tmpObject = this._User.Entity;
                if ((tmpObject != null))
                {
                    // A User loaded through the association may have no dBSource yet; it takes
                    // this object's source, so later calls on it reach the same source.
                    if ((tmpObject.dBSource == null))
                    {
                        tmpObject.dBSource = this.dBSource;
                    }
                }
                return tmpObject;
            }
            set
            {
                User previousValue = this._User.Entity;
                // Runs for a different object, or for the first assignment of any value; assigning
                // the same loaded User again does nothing.
                if ((((object)previousValue != (object)value) 
                            || (this._User.HasLoadedOrAssignedValue == false)))
                {
                    if ((this.dBSource != null))
                    {
                        // When this object has a source, the assigned User is replaced by whatever
                        // TranObjectToThisDBSource returns before anything is stored.
                        value = (User)this.dBSource.TranObjectToThisDBSource(value);
                    }
                    if ((this.dBSource != null))
                    {
                        this.dBSource.SaveObjectField(value, "O_userno", this, "O_userno");
                    }
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._User.Entity = null;
                    }
                    this._User.Entity = value;
                    if ((value != null))
                    {
                        // The key field is written directly, not through O_userno, so only a User
                        // change event is raised; assigning a User whose O_userno is 7 sets
                        // _O_userno to 7, and assigning null sets it to 0.
                        this._O_userno = value.O_userno;
                    }
                    else
                    {
                        this._O_userno = default(int);
                    }
                    this.SendPropertyChanged("User");
                }
            }
        }
        
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;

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
            // Runs even with no subscribers, so every effective property change flags the object
            // as modified.
            this.StatusModify = true;
        }
        // 写入数据库
        public override bool Write()
        {
            // Blocks until the shared mutex is free; the finally block releases it on every path,
            // including the early return below.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!this.dBSource.IsWriteToDataBase)
                {
                    // Writing is disabled on the source, so nothing is queued and the caller gets
                    // false.
                    return false;
                }
                // New objects are inserted; otherwise objects flagged for modification are updated
                // through Modify, which then runs under the mutex already held here. When neither
                // flag is set, nothing is sent and true is still returned.
                if (this.WriteDataBase)
                {
                    this.dBSource.DContext.Attach.InsertOnSubmit(this);
                    this.dBSource.DataBaseSubmit();
                    // 记录此为已写入数据库的状态
                    this.StatusModifyToDB = true;
                }
                else if (this.ModifyDataBase)
                {
                    return this.Modify();
                }
                return true;
            }
            catch (System.Exception e)
            {
                // Queues a delete of the same object to cancel the pending insert on the shared
                // context; the log carries the full exception text only when the source is in
                // debug mode.
                this.dBSource.DContext.Attach.DeleteOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, global::CDMSServer.Properties.Resources.RsInsertSQLErr, (this.dBSource.IsDebug ? e.ToString() : e.Message));
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        // 删除
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                // The delete is queued and submitted at once, under the same mutex as Write.
                this.dBSource.DContext.Attach.DeleteOnSubmit(this);
                this.dBSource.DataBaseSubmit();
                return true;
            }
            catch (System.Exception e)
            {
                // On failure the object is queued for insert again, undoing the pending delete;
                // only the exception message is logged.
                this.dBSource.DContext.Attach.InsertOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, global::CDMSServer.Properties.Resources.RsDeleteSQLErr, e.Message);
                return false;
            }
            finally
            {
                this.dBSource.muxConsole.ReleaseMutex();
            }
        }
        // 更改数据库中此对象数据
        public override bool Modify()
        {
            // Takes no lock of its own, so a direct caller runs without muxConsole unless it
            // already holds it.
            try
            {
                if (this.ModifyDataBase)
                {
                    // Submits the context's pending changes, passing KeepChanges as the refresh
                    // mode; the status flag below is set only if this call returns without
                    // throwing.
                    this.dBSource.DataBaseSubmit(System.Data.Linq.RefreshMode.KeepChanges);
                    // 记录此为已写入数据库的状态
                    this.StatusModifyToDB = true;
                }
                // Also returns true when the object is not flagged for modification and nothing is
                // submitted.
                return true;
            }
            catch (System.Exception e)
            {
                // Failures are logged and turned into false; unlike Write and Delete, no queued
                // change is undone here.
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, global::CDMSServer.Properties.Resources.RsUpDateSQLErr, e.Message);
                return false;
            }
        }

        /// <summary>Reloads this row's columns from the database.</summary>
        public bool Refresh()
        {
            return this.dBSource.DContextRefresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, this);
        }
    }
}
