/*
 * Maps one row of dbo.CDMS_LocalPath, which ties a server project or document to a path on a named
 * computer for one user, and saves, deletes or updates it through the shared dBSource context.
 * Setters raise change events and set StatusModify only on a real change. Write and Delete hold
 * dBSource.muxConsole around the submit and, once it returns, record a synchronisation audit that
 * names the linked project or document. CuProject and CuDoc resolve that linked server object
 * lazily. ServerIsUpdate compares the stored file date and size with it.
 */
#pragma warning disable 1591

namespace MELNOVO.CDMS.Server
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The key spans ProjectNo, ItemNo, ComputerName, PathFileName and UserID, so the same item on
	/// the same computer and path is a separate row for each user. ItemNo 0 with a positive
	/// ProjectNo is the case CuProject treats as a project link.
	/// </summary>
	[Serializable]
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_LocalPath")]
	public class LocalPath : Table, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused for every property, so PropertyChanging carries no property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _ProjectNo;
		
		private int _ItemNo;
		
		private string _ComputerName;
		
		private string _PathFileName;
		
		private enFileSynchr _OutType;
		
		private int _UserID;
		
		private System.Nullable<System.DateTime> _OutDate;
		
		private System.Nullable<System.DateTime> _FileLastWriteDate;
		
		private System.Nullable<int> _FileSize;
		
		#region 构造函数
		public LocalPath()
		{
		}
		#endregion

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ProjectNo", DbType = "Int NOT NULL", IsPrimaryKey = true)]
		public int ProjectNo
		{
			get
			{
				return this._ProjectNo;
			}
			set
			{
				// Assigning the current value raises no events and leaves StatusModify untouched.
				if ((this._ProjectNo != value))
				{
                    this.SendPropertyChanging();
					this._ProjectNo = value;
                    this.SendPropertyChanged("ProjectNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ItemNo", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int ItemNo
		{
			get
			{
				return this._ItemNo;
			}
			set
			{
				if ((this._ItemNo != value))
				{
                    this.SendPropertyChanging();
					this._ItemNo = value;
                    this.SendPropertyChanged("ItemNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ComputerName", DbType="NVarChar(50)", IsPrimaryKey=true)]
		public string ComputerName
		{
			get
			{
				return this._ComputerName;
			}
			set
			{
				if ((this._ComputerName != value))
				{
                    this.SendPropertyChanging();
                    // The value passes through CDMS.SubString with 50, the width of the
                    // NVarChar(50) column, before it is stored.
                    this._ComputerName = CDMS.SubString( value,50);
                    this.SendPropertyChanged("ComputerName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PathFileName", DbType="NVarChar(1000)", IsPrimaryKey=true)]
		public string PathFileName
		{
			get
			{
				return this._PathFileName;
			}
			set
			{
				if ((this._PathFileName != value))
				{
                    this.SendPropertyChanging();
                    // Same handling as ComputerName, with 1000 to match the NVarChar(1000) column.
                    this._PathFileName = CDMS.SubString( value,1000);
                    this.SendPropertyChanged("PathFileName");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves this column out of the optimistic concurrency check on update.
		/// OutDate, FileLastWriteDate and FileSize are treated the same way, so only key columns
		/// take part in that check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutType", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public enFileSynchr OutType
		{
			get
			{
				return this._OutType;
			}
			set
			{
				if ((this._OutType != value))
				{
                    this.SendPropertyChanging();
					this._OutType = value;
                    this.SendPropertyChanged("OutType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> OutDate
		{
			get
			{
				return this._OutDate;
			}
			set
			{
				// A lifted nullable comparison: null to null counts as unchanged, and null to a
				// date counts as a change.
				if ((this._OutDate != value))
				{
                    this.SendPropertyChanging();
					this._OutDate = value;
                    this.SendPropertyChanged("OutDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileLastWriteDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FileLastWriteDate
		{
			get
			{
				return this._FileLastWriteDate;
			}
			set
			{
				if ((this._FileLastWriteDate != value))
				{
                    this.SendPropertyChanging();
					this._FileLastWriteDate = value;
                    this.SendPropertyChanged("FileLastWriteDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileSize", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> FileSize
		{
			get
			{
				return this._FileSize;
			}
			set
			{
				if ((this._FileSize != value))
				{
                    this.SendPropertyChanging();
					this._FileSize = value;
                    this.SendPropertyChanged("FileSize");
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
#pragma warning disable 612, 618   
            // Runs after the event whether or not anyone listens; the obsolete status flag needs
            // warnings 612 and 618 silenced.
            StatusModify=true;
#pragma warning restore 612, 618
        }
 
        /// <summary>
        /// 添加记录
        /// </summary>
        public override bool Write()
        {
            // Held from before the IsWriteToDataBase check until finally, so the early return
            // false also releases it.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                {
                    return false;
                }                          

                // Insert takes precedence over update; with neither flag set nothing is submitted
                // and true is returned.
                if (WriteDataBase)
                {
                    dBSource.DContext.LocalPath.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    // The audit is written only after DataBaseSubmit returns, and CuProject is
                    // tried first. A record whose project cannot be resolved falls back to CuDoc,
                    // and if neither resolves, no audit is written.
                    if (CuProject != null)
                    {
                        dBSource.NewAudit(enActionType.SynchrFileCreate, this.UserID,"将目录:" + CuProject.ToString + "和计算机:" + this.ComputerName + " 目录:" + this.PathFileName + "同步");
                    }
                    else if (CuDoc != null)
                    {
                        dBSource.NewAudit(enActionType.SynchrFileCreate, this.UserID, "将文件:" + CuDoc.ToString() + "和计算机:" + this.ComputerName + " 文件:" + this.PathFileName + "同步");
                    }
#pragma warning disable 612, 618   
                    StatusWriteToDB = true;
#pragma warning restore 612, 618
                }
                else if (ModifyDataBase)
                {
                    // Runs under the mutex this method already holds.
                    return Modify();
                }
                return true;
            }
            catch (Exception e)
            {
                // Queues the reverse of the failed insert so the shared context does not keep it
                // pending; IsDebug chooses the full exception text or only its message for the
                // log.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.LocalPath.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.LocalPath.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                // Uses the same project-then-document order as Write, with the SynchrFileDelete
                // action and the same message text.
                if (CuProject != null)
                {
                    dBSource.NewAudit(enActionType.SynchrFileDelete, this.UserID, "将目录:" + CuProject.ToString + "和计算机:" + this.ComputerName + " 目录:" + this.PathFileName + "同步");
                }
                else if (CuDoc != null)
                {
                    dBSource.NewAudit(enActionType.SynchrFileDelete, this.UserID, "将文件:" + CuDoc.ToString() + "和计算机:" + this.ComputerName + " 文件:" + this.PathFileName + "同步");
                }
                return true;
            }
            catch (Exception e)
            {
                // Re-queues the entity as an insert to reverse the failed delete; unlike IDLast,
                // this log always carries only e.Message.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.LocalPath.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Does not take muxConsole itself; it submits all pending changes with
        /// RefreshMode.KeepChanges only when ModifyDataBase is set, and otherwise returns true
        /// without submitting.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
#pragma warning disable 612, 618   
                    StatusModifyToDB = true;
#pragma warning restore 612, 618
                }
                return true;
            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, e.Message);
                return false;
            }
        }


        #region 扩展属性
        /// <summary>
        /// Caches for CuProject and CuDoc; either can also be assigned directly through the
        /// setters, which skips the lookup.
        /// </summary>
        private Project mCuProject;
        private Doc mCuDoc;
        public Project CuProject
        {
            get
            {
                // Loads only for a project link. ProjectNo 12 with ItemNo 0 calls
                // GetProjectByID(12); ProjectNo 12 with ItemNo 5 stays null unless assigned. A
                // null lookup result is not cached, so the lookup repeats on the next get.
                if ((mCuProject == null) && (ProjectNo > 0) && (ItemNo == 0))
                {
                    mCuProject = dBSource.GetProjectByID(this.ProjectNo);
                }
                return mCuProject;
            }
            set
            {
                mCuProject = value;
            }
        }

        public Doc CuDoc
        {
            get
            {
                // Matches on ItemNo alone within dBSource.LocalPathDocList; with no list loaded
                // the property returns whatever is cached, possibly null.
                if (mCuDoc == null && dBSource.LocalPathDocList != null)
                {
                    try
                    {
                        // Single throws when no document or more than one document has this
                        // ItemNo. The empty catch turns both cases into null, and the search runs
                        // again on the next get.
                        mCuDoc = dBSource.LocalPathDocList.Single(
                        d => d.O_itemno == ItemNo);
                    }
                    catch
                    {
                    }
                }
                return mCuDoc;
            }
            set
            {
                mCuDoc = value;
            }
        }

        /// <summary>
        /// 服务支文件和计算机中文件是否一致
        /// </summary>
        public bool ServerIsUpdate
        {
            get
            {
                // Both FileLastWriteDate and FileSize must be set even for a project link,
                // although only the date is compared there.
                if (this.FileLastWriteDate != null)
                {
                    if (this.FileSize != null)
                    {
                        // A resolved document takes precedence: both its O_updatetime and O_size
                        // must equal the stored values. For example, matching dates with O_size
                        // 2048 against FileSize 2000 gives false.
                        if (CuDoc != null)
                        {
                            if (CuDoc.O_updatetime == FileLastWriteDate)
                            {
                                if (CuDoc.O_size == FileSize)
                                {
                                    return true;
                                }
                            }
                        }
                        else if (CuProject != null)
                        {
                            if (CuProject.O_updatetime == FileLastWriteDate)
                            {
                                return true;
                            }
                        }
                    }
                }
                // Covers every unmatched case, including missing stored values and no resolvable
                // project or document.
                return false;
            }
        }

        #endregion        
    }
}
#pragma warning restore 1591
