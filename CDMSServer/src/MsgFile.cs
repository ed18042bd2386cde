/*
 * Maps one row of dbo.CDMS_MsgFile, which links a message to a project or to one document inside a
 * project, and saves it through the shared dBSource. Setters raise change events and set
 * StatusModify. Write either inserts the row or falls back to Modify, depending on the
 * WriteDataBase and ModifyDataBase flags, and Delete removes the row. Every database step, and
 * each lazy lookup of the related Doc or Message, waits on dBSource.muxConsole and releases it in
 * a finally block, so threads go through those steps one at a time. Modify takes no lock of its
 * own and depends on its caller for that.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Linq;

namespace MELNOVO.CDMS.Server
{
    [global::System.Serializable()]
    [Table(Name = "dbo.CDMS_MsgFile")]
    public class MsgFile : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One empty-name args object is shared by all instances, because the changing event raised
        /// by every setter carries no property name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// MsgID, ProjID and DocID together form the composite primary key, so LINQ to SQL
        /// identifies a row only by all three values.
        /// </summary>
        private int _MsgID;

        private int _ProjID;

        private int _DocID;

        #region Batis定义
        private PropertyChangingEventHandler propertyChangingHandler;
        private PropertyChangedEventHandler propertyChangedHandler;
        #endregion


        /// <summary>
        /// Caches for the lazily loaded related records. Null means either not loaded yet or the
        /// last lookup failed, and in both cases the getter queries again on the next read.
        /// </summary>
        private Doc mdoc;
        private Project mproject;
        private Message mmessage;

        public MsgFile()
        {
        }

        [Column(Storage = "_MsgID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int MsgID
        {
            get
            {
                return this._MsgID;
            }
            set
            {
                // An equal value returns early, so assigning the current key again raises no
                // events and leaves StatusModify unchanged.
                if ((this._MsgID != value))
                {
                    this.SendPropertyChanging();
                    this._MsgID = value;
                    this.SendPropertyChanged("MsgID");
                }
            }
        }

        [Column(Storage = "_ProjID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int ProjID
        {
            get
            {
                return this._ProjID;
            }
            set
            {
                if ((this._ProjID != value))
                {
                    this.SendPropertyChanging();
                    this._ProjID = value;
                    this.SendPropertyChanged("ProjID");
                }
            }
        }

        [Column(Storage = "_DocID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int DocID
        {
            get
            {
                return this._DocID;
            }
            set
            {
                if ((this._DocID != value))
                {
                    this.SendPropertyChanging();
                    this._DocID = value;
                    this.SendPropertyChanged("DocID");
                }
            }
        }

        #region Batis定义
        public event PropertyChangingEventHandler PropertyChanging
        {
            // Synchronized locks on this instance, so handlers added or removed from different
            // threads do not overwrite each other's change to the delegate field.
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
            // Every real change sets StatusModify on the Table base, including changes made before
            // the record is first written.
            StatusModify = true;
        }
        #endregion

        public override bool Write()
        {
            // The mutex is taken before any check, so even the early return when database writing
            // is off passes through finally and releases it.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase) return false;
                // WriteDataBase takes precedence over ModifyDataBase. When neither flag is set,
                // nothing is submitted and the method still returns true.
                if (WriteDataBase)
                {
                    this.dBSource.DContext.MsgFile.InsertOnSubmit(this);
                    this.dBSource.DataBaseSubmit();
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    // Modify runs here while this thread still holds muxConsole.
                    return this.Modify();
                }
                return true;
            }
            catch (Exception e)
            {
                // Calls DeleteOnSubmit on the same entity to counter the InsertOnSubmit above,
                // then logs the class and method names with the insert error text.
                this.dBSource.DContext.MsgFile.DeleteOnSubmit(this);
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
            dBSource.muxConsole.WaitOne();
            try
            {
                this.dBSource.DContext.MsgFile.DeleteOnSubmit(this);
                this.dBSource.DataBaseSubmit();
                return true;
            }
            catch (Exception e)
            {
                // This mirrors the recovery in Write: the entity is queued for insert again before
                // the delete error is logged.
                this.dBSource.DContext.MsgFile.InsertOnSubmit(this);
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
            // No mutex is taken here, so callers other than Write run this submit outside
            // muxConsole.
            try
            {
                if (ModifyDataBase)
                {
                    // Submits all pending changes in the shared context with
                    // RefreshMode.KeepChanges, then records success in StatusModifyToDB.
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
        /// 对应的文档属性
        /// </summary>
        public Doc doc
        {
            get
            {
                // Loads only when both IDs are positive. For ProjID 12 and DocID 7 it fetches the
                // Doc whose O_projectno is 12 and O_itemno is 7; when DocID is 0 the result stays
                // null.
                if (_ProjID > 0 && _DocID > 0 && mdoc == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Single throws unless exactly one row matches. The empty catch swallows
                        // that, leaving mdoc null so the next read tries again.
                        mdoc = this.dBSource.DContext.Doc.Single<Doc>(d => (d.O_projectno == _ProjID) && (d.O_itemno == _DocID));
                        // The loaded record is given this object's dBSource, so its own lookups
                        // and writes use the same context and lock.
                        if (mdoc != null) mdoc.dBSource = this.dBSource;
                    }
                    catch { }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }

                }
                return mdoc;
            }
            set
            {
                mdoc = value;
            }
        }

        public Project project
        {
            get
            {
                // Loads only for a project-level link. With ProjID 12 and DocID 0 the project
                // comes from GetProjectByID(12); any DocID above zero returns whatever was set
                // through the setter, which is null by default.
                if (mproject == null && _ProjID > 0 && _DocID == 0)
                {

                    mproject = dBSource.GetProjectByID(this._ProjID);
                }
                return mproject;
            }
            set
            {
                mproject = value;
            }

        }

        public Message message
        {
            get
            {
                // No ID check guards this lookup, so each read without a cached message queries
                // for the Message whose ID equals MsgID.
                if (mmessage == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        mmessage = this.dBSource.DContext.Message.Single<Message>(m => m.ID == MsgID);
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
    }
}
