/*
 * Maps a folder record to its storage, template definition, last updater and workflow, and runs
 * its creation, soft and hard deletion, saving, and the lazy loading of its parent, children,
 * counts and first documents. Every association setter follows one pattern: translate the new
 * object into this folder's dBSource, record the key change through SaveObjectField, raise
 * PropertyChanging, swap the entity, copy its key into the foreign key field, then raise
 * PropertyChanged, which also sets StatusModify. Write, DeleteProject and most lazy getters take
 * dBSource.muxConsole before touching DContext and release it in a finally block. Cached values
 * stay until something overwrites or clears them; mDocCount and mChildProjectCount use -1 to mean
 * not yet loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MELNOVO.CDMS.Server
{
    public partial class Project{
		/// <summary>
		/// The getter attaches this folder's dBSource to a loaded Storage that has none, so later
		/// calls on that Storage use the same source as the folder.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Project_Storage", Storage = "_Storage", ThisKey = "O_defaultstor", OtherKey = "O_storno", IsForeignKey = true)]
		internal Storage storage
		{
			get
			{
				if (_Storage.Entity != null && _Storage.Entity.dBSource == null)
				{
					_Storage.Entity.dBSource = base.dBSource;
				}
				return _Storage.Entity;
			}
			set
			{
				Storage entity = _Storage.Entity;
				// The HasLoadedOrAssignedValue test lets the first assignment through even when
				// old and new values are equal, such as both null, so the key field and change
				// events are still set once.
				if (entity != value || (!_Storage.HasLoadedOrAssignedValue))
				{
					if (base.dBSource != null)
					{
						// Translation comes before SaveObjectField, so the recorded field change
						// refers to the object as it exists in this folder's dBSource.
						value = (base.dBSource.TranObjectToThisDBSource(value) as Storage);
					}
					if (base.dBSource != null)
					{
						base.dBSource.SaveObjectField(value, "O_storno", this, "O_defaultstor");
					}
					this.SendPropertyChanging();
					if (entity != null)
					{
						_Storage.Entity = null;
					}
					_Storage.Entity = value;
					if (value != null)
					{
						_O_defaultstor = value.O_storno;
					}
					else
					{
						// A null storage is stored as key 0, not as a missing key.
						_O_defaultstor = 0;
					}
					this.SendPropertyChanged("Storage");
				}
			}
		}

		/// <summary>
		/// The association names only ThisKey, so O_DefnID is matched against the other side's
		/// primary key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Project_TempDefn", Storage = "_TempDefn", ThisKey = "O_DefnID", IsForeignKey = true)]
		public TempDefn TempDefn
		{
			get
			{
				TempDefn entity = this._TempDefn.Entity;
				if (entity != null && entity.dBSource == null)
				{
					entity.dBSource = base.dBSource;
				}
				return entity;
			}
			set
			{
				TempDefn entity = this._TempDefn.Entity;
				if ((entity != value) || (this._TempDefn.HasLoadedOrAssignedValue == false))
				{
					if (base.dBSource != null)
					{
						value = (base.dBSource.TranObjectToThisDBSource(value) as TempDefn);
					}
					if (base.dBSource != null)
					{
						base.dBSource.SaveObjectField(value, "DefnID", this, "O_DefnID");
					}
					this.SendPropertyChanging();
					if (entity != null)
					{
						this._TempDefn.Entity = null;
					}
					this._TempDefn.Entity = value;
					// mAttrDataList is dropped whenever the definition changes, so nothing built
					// for the old definition is reused after the switch.
					mAttrDataList = null;
					if (value != null)
					{
						this._O_DefnID = value.DefnID;
					}
					else
					{
						// Unlike the storage and updater keys, a null definition leaves O_DefnID
						// null rather than 0.
						this._O_DefnID = default(Nullable<int>);
					}
					this.SendPropertyChanged("TempDefn");
				}
			}
		}

		/// <summary>
		/// Follows the same setter pattern as Storage, but the change event is raised under the
		/// name "O_updaternoUser", not "Updater", so listeners that match on property names must
		/// use that string.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Project_Updater", Storage = "_O_updaternoUser", ThisKey = "O_updaterno", OtherKey = "O_userno", IsForeignKey = true)]
		public User Updater
		{
			get
			{
				User entity = this._O_updaternoUser.Entity;
				if (entity != null && entity.dBSource == null)
				{
					entity.dBSource = base.dBSource;
				}
				return entity;
			}
			set
			{
				User entity = this._O_updaternoUser.Entity;
				if ((entity != value) || (this._O_updaternoUser.HasLoadedOrAssignedValue == false))
				{
					if (base.dBSource != null)
					{
						value = (base.dBSource.TranObjectToThisDBSource(value) as User);
					}
					if (base.dBSource != null)
					{
						base.dBSource.SaveObjectField(value, "O_userno", this, "O_updaterno");
					}
					this.SendPropertyChanging();
					if (entity != null)
					{
						this._O_updaternoUser.Entity = null;
					}
					this._O_updaternoUser.Entity = value;
					if (value != null)
					{
						this._O_updaterno = value.O_userno;
					}
					else
					{
						// Clearing the updater stores 0 in the nullable key, not null.
						this._O_updaterno = 0;
					}
					this.SendPropertyChanged("O_updaternoUser");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name = "FK_Project_WorkFlow", Storage = "_WorkFlow", ThisKey = "O_WorkFlowno", OtherKey = "O_WorkFlowno", IsForeignKey = true)]
		public WorkFlow WorkFlow
		{
			get
			{
				// A workflow whose status is Delete is hidden by returning null even though the
				// entity stays referenced, so callers such as Delete and DeleteProject treat it as
				// having no workflow.
				if (this._WorkFlow.Entity != null && this._WorkFlow.Entity.O_WorkFlowStatus == enWorkFlowStatus.Delete)
				{
					return null;
				}
				if (this._WorkFlow.Entity != null && this._WorkFlow.Entity.dBSource == null)
				{
					this._WorkFlow.Entity.dBSource = base.dBSource;
				}
				return this._WorkFlow.Entity;
			}
			set
			{
				WorkFlow entity = this._WorkFlow.Entity;
				if ((entity != value) || (this._WorkFlow.HasLoadedOrAssignedValue == false))
				{
					if (base.dBSource != null)
					{
						value = (base.dBSource.TranObjectToThisDBSource(value) as WorkFlow);
					}
					if (base.dBSource != null)
					{
						base.dBSource.SaveObjectField(value, "O_WorkFlowno", this, "O_WorkFlowno");
					}
					this.SendPropertyChanging();
					if (entity != null)
					{
						this._WorkFlow.Entity = null;
					}
					this._WorkFlow.Entity = value;
					if (value != null)
					{
						this._O_WorkFlowno = value.O_WorkFlowno;
					}
					else
					{
						// Clearing the workflow stores a null key, so the folder row no longer
						// points at any workflow.
						this._O_WorkFlowno = default(Nullable<int>);
					}
					this.SendPropertyChanged("WorkFlow");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging
		{
			// The Synchronized attribute serialises add and remove on this instance, so concurrent
			// subscriptions cannot lose a handler when the delegates are combined.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.propertyChangingHandler = (PropertyChangingEventHandler)Delegate.Combine(this.propertyChangingHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.propertyChangingHandler = (PropertyChangingEventHandler)Delegate.Remove(this.propertyChangingHandler, value);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.propertyChangedHandler = (PropertyChangedEventHandler)Delegate.Combine(this.propertyChangedHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.propertyChangedHandler = (PropertyChangedEventHandler)Delegate.Remove(this.propertyChangedHandler, value);
			}
		}

		/// <summary>
		/// Raised before each association change; it passes one shared args object instead of
		/// naming the property.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if (this.propertyChangingHandler != null)
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// StatusModify is set even when no handler is attached, so every association change marks
		/// the folder as modified.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (this.propertyChangedHandler != null)
			{
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
			StatusModify = true;
		}

		public enProjectType thislProjectType
		{
			get
			{
				mthisProjectType = enProjectType.Local;
				return mthisProjectType;
			}
			set
			{
				mthisProjectType = value;
			}
		}

		/// <summary>
		/// Inserts a new folder while holding the database lock; the mutex is released in finally
		/// on every path, including the early return. A folder with an empty name is not written at
		/// all but still reports success. The readable code can only be built after submit, because
		/// it comes from the number the database assigns. Modify then saves that code, and the
		/// folder joins dBSource.NewProjectList.
		/// </summary>
		public override bool Write()
		{
            base.dBSource.muxConsole.WaitOne();
            try
            {
                if (string.IsNullOrEmpty(this.O_projectname))
                {
                    return true;
                }
                if (ParentProject != null)
                {
                    // Copies the parent's number into O_parentno, so the inserted row points at
                    // the parent even when only the ParentProject object was set.
                    O_parentno = ParentProject.O_projectno;
                }
                if (base.WriteDataBase && (thislProjectType != enProjectType.ShortCutDelete && thislProjectType != enProjectType.RemotingNotConnect && thislProjectType != enProjectType.RemotingDelete))
                {
                    // The code is blanked for the insert and filled in from the new number further
                    // down.
                    O_projectcode = "";
                    base.dBSource.DContext.Project.InsertOnSubmit(this);
                    base.dBSource.DataBaseSubmit();
                    StatusWriteToDB = true;
                    // If the number is still 0 after submit while TransactionToDataBase is set, it
                    // is taken from dBSource.MaxProjectID before the audit and the code use it.
                    if (base.dBSource.TransactionToDataBase && O_projectno == 0)
                    {
                        O_projectno = base.dBSource.MaxProjectID;
                    }
                    base.dBSource.NewAudit(enActionType.ProjectCreate, O_projectno);
                    // The number is padded to seven digits, so folder 42 gets the fixed prefix
                    // followed by 0000042.
                    O_projectcode = "CDMS" + O_projectno.ToString("D7");
                    this.Modify();
                    base.dBSource.NewProjectList.Add(this);
                    // Only Local, GlobCustom and GlobSearch folders update shared data. A new root
                    // folder clears the matching cached root list so it reloads, and is added to
                    // RemoteShareDBSource when one exists. Otherwise UpdateServerData runs for the
                    // parent, which for a root folder without a remote source means
                    // UpdateServerData(0).
                    if (O_type == enProjectType.Local || O_type == enProjectType.GlobCustom || O_type == enProjectType.GlobSearch)
                    {
                        if (O_parentno == 0 && base.dBSource.ShareLoaclDBSource != null)
                        {
                            if (O_type == enProjectType.Local)
                            {
                                base.dBSource.ShareLoaclDBSource.RootLocalProjectList = null;
                            }
                            else if (O_type == enProjectType.GlobCustom)
                            {
                                base.dBSource.ShareLoaclDBSource.RootGCustProjectList = null;
                            }
                            else if (O_type == enProjectType.GlobSearch)
                            {
                                base.dBSource.ShareLoaclDBSource.RootGSchProjectList = null;
                            }
                        }
                        if (O_parentno == 0 && base.dBSource.RemoteShareDBSource != null)
                        {
                            base.dBSource.RemoteShareDBSource.AddRootProject(O_projectno);
                        }
                        else
                        {
                            base.dBSource.UpdateServerData(O_parentno);
                        }
                    }
                    // Each GlobalLogic entry of the template definition builds a logic folder for
                    // the new folder; entries of other logic types are skipped.
                    if (this.TempDefn != null && this.TempDefn.DefLogicProjectList != null && this.TempDefn.DefLogicProjectList.Count > 0)
                    {
                        foreach (DefLogicProject defLogicProject in this.TempDefn.DefLogicProjectList)
                        {
                            if (defLogicProject.O_logicType == enLogicType.GlobalLogic)
                            {
                                defLogicProject.CreateLogicProject(this);
                            }
                        }
                    }
                    if (base.dBSource.workstate != null)
                    {
                        // When a workflow state is active, a second audit ties the new folder
                        // number to that state.
                        base.dBSource.NewAudit(enActionType.WFRebackWorkFlowCreateProject, base.dBSource.workstate.O_stateno, this.O_projectno);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Withdraws the pending insert so a later submit does not retry it; the error is
                // logged and false is returned.
                if (base.dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    base.dBSource.DContext.Project.DeleteOnSubmit(this);
                base.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, ex.Message);
                return false;
            }
            finally
            {
                base.dBSource.muxConsole.ReleaseMutex();
            }
		}

		/// <summary>
		/// Global custom and global search folders are always readable. User custom and user search
		/// folders are readable only when O_projectmgr equals the logged-in user's number. Local
		/// folders need the PRead right from acceData. Any exception, such as a missing LoginUser
		/// or acceData, is swallowed and yields false.
		/// </summary>
		private bool LoginUserCanRead()
		{
			try
			{
				if (this.O_type == enProjectType.GlobCustom || this.O_type == enProjectType.GlobSearch)
				{
					return true;
				}
				if (this.O_type == enProjectType.UserCustom || this.O_type == enProjectType.UserSearch)
				{
					if (this.O_projectmgr == base.dBSource.LoginUser.O_userno)
					{
						return true;
					}
				}
				if (this.O_type == enProjectType.Local && this.acceData.Right.PRead)
				{
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		public override bool Delete()
		{
			// The parameterless Delete always takes the soft path for Local folders, because
			// DeleteMark is false.
			return this.Delete(false);
		}

		public bool Delete(bool DeleteMark)
		{
			// A folder that was never saved has number 0; there is nothing to delete, so it
			// reports success.
			if (this != null && this.O_projectno == 0)
			{
				return true;
			}
			// Soft delete: the row stays but is renamed and retyped to Delete, so the child
			// queries in ChildProjectList and ChildProjectCount, which skip that type, stop
			// returning it. Folders of other types, or a call with DeleteMark true, go to
			// DeleteProject, which removes the row.
			if (this.O_type == enProjectType.Local && !DeleteMark)
			{
				if (this.WorkFlow != null)
				{
					// Detaching the workflow runs the WorkFlow setter, which stores a null
					// O_WorkFlowno.
					this.WorkFlow = null;
				}
				// The server clock stamps the new name, so a folder named Plans becomes
				// Plans(DELETE) followed by a twelve-digit yyMMddHHmmss timestamp.
				this.O_projectname = this.O_projectname + "(DELETE)" + base.dBSource.GetServerDateTime().ToString("yyMMddHHmmss");
				enProjectType projectType = this.O_type;
				this.O_type = enProjectType.Delete;
				// Both creator and updater are set to the logged-in user before Modify saves the
				// change and an audit records the deletion.
				this.Creater = base.dBSource.LoginUser;
				this.Updater = base.dBSource.LoginUser;
				this.O_updatetime = base.dBSource.GetServerDateTime();
				this.Modify();
				base.dBSource.NewAudit(enActionType.ProjectDelete, this.O_projectno);
				base.dBSource.DeletedProjectList.Add(this);
				if (projectType == enProjectType.Local || projectType == enProjectType.GlobCustom || projectType == enProjectType.GlobSearch)
				{
					if (this.O_parentno == 0 && base.dBSource.RemoteShareDBSource != null)
					{
						base.dBSource.RemoteShareDBSource.DeleteRootProject(this.O_projectno);
					}
					else
					{
						base.dBSource.UpdateServerData(this.O_parentno);
					}
				}
				// Removes the folder from the parent's cached child list. When that list becomes
				// empty, the parent's O_subprojects flag becomes "N" and is saved, which keeps it
				// consistent with the value ChildProjectList sets.
				if (this.ParentProject != null && this.ParentProject.ChildProjectList != null)
				{
					if (this.ParentProject.ChildProjectList.Contains(this))
					{
						this.ParentProject.ChildProjectList.Remove(this);
					}
					if (this.ParentProject.ChildProjectList.Count<Project>() == 0)
					{
						this.ParentProject.O_subprojects = "N";
						this.ParentProject.Modify();
					}
				}
				if (this.DocCount > 1)
				{
					this.DocCount--;
				}
				if (this.O_parentno == 0 && base.dBSource.ShareLoaclDBSource != null)
				{
                    if (projectType == enProjectType.Local)
					{
						base.dBSource.ShareLoaclDBSource.RootLocalProjectList = null;
					}
					else if (projectType == enProjectType.GlobCustom)
					{
						base.dBSource.ShareLoaclDBSource.RootGCustProjectList = null;
					}
					else if (projectType == enProjectType.GlobSearch)
					{
						base.dBSource.ShareLoaclDBSource.RootGSchProjectList = null;
					}
				}
				return true;
			}
			return this.DeleteProject();
		}

		/// <summary>
		/// Removes the folder row under the database lock. If the inner delete and submit fail, the
		/// entity is queued for insert again, the error is logged, and false is returned before any
		/// cleanup. Once the row is gone, the files, related rows and links are removed; a failure
		/// there is logged and returns false, but the row is already deleted. StatusDeleteToDB is
		/// set only when every step succeeds.
		/// </summary>
		private bool DeleteProject()
		{
            base.dBSource.muxConsole.WaitOne();
            try
            {
                try
                {
                    if (this.WorkFlow != null)
                    {
                        // The workflow keeps its record but loses its link to this folder through
                        // O_ProjectNo 0, and Modify saves that.
                        this.WorkFlow.O_ProjectNo = 0;
                        this.WorkFlow.Modify();
                    }
                    O_type = enProjectType.Delete;
                    base.dBSource.DContext.Project.DeleteOnSubmit(this);
                    base.dBSource.DataBaseSubmit();
                    // The audit text is built from ToString and ComputerName, so the entry still
                    // describes the folder after its row is gone.
                    base.dBSource.NewAudit(enActionType.ProjectDeleted, O_projectno, "删除目录:" + this.ToString + " 操作计算机:" + base.dBSource.ComputerName);
                    base.dBSource.DeletedProjectList.Add(this);
                }
                catch (Exception ex)
                {
                    base.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                    if (base.dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                        base.dBSource.DContext.Project.InsertOnSubmit(this);
                    return false;
                }
                // Each attached file is removed from the storage's FTP location at FullPath plus
                // the file name.
                foreach (string fileName in this.AttachFileList)
                {
                    this.Storage.LocalFTP.deleteRemoteFile(this.FullPath + fileName);
                }
                if (this.ParentProject != null && this.ParentProject.ChildProjectList != null && this.ParentProject.ChildProjectList.Contains(this))
                {
                    this.ParentProject.ChildProjectList.Remove(this);
                }
                // The LocalPath rows are only queued for deletion here; they are removed at the
                // next submit.
                foreach (LocalPath localPath in this.LocalPathList)
                {
                    base.dBSource.DContext.LocalPath.DeleteOnSubmit(localPath);
                }
                // Folders in ShortProjectList are removed through DeleteLogicProject, and a
                // ShortProject this folder points to has its cached ShortProjectList cleared.
                foreach (Project project in this.ShortProjectList)
                {
                    project.DeleteLogicProject();
                }
                if (this.ShortProject != null)
                {
                    this.ShortProject.ShortProjectList = null;
                }
                if (this.AttrDataList != null && this.AttrDataList.Count > 0)
                {
                    this.AttrDataList.Delete();
                }
                // Builds "delete CDMS_acce where o_objtype = 1 and o_objno = <number> and o_objno2
                // =0"; for folder 42 it removes the access rows of type 1 with o_objno 42 and
                // o_objno2 0.
                base.dBSource.DBExecuteCommand(string.Concat(new object[]
				{
					"delete CDMS_acce where o_objtype = ",
					(int)enObjectType.Project,
					" and o_objno = ",
					this.O_projectno,
					" and o_objno2 =0"
				}));
                foreach (Attach attach in this.AttachList)
                {
                    attach.Delete();
                }
                if (this.groupList != null)
                {
                    foreach (Group group in this.groupList)
                    {
                        group.Delete();
                    }
                }
                // Removes the audit rows for this folder number whose o_objno1 is 0.
                base.dBSource.DBExecuteCommand("delete CDMS_Audit where o_objno =" + this.O_projectno + " and o_objno1=0");
                base.StatusDeleteToDB = true;
                return true;
            }
            catch (Exception ex)
            {
                base.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                base.dBSource.muxConsole.ReleaseMutex();
            }
		}

		/// <summary>
		/// Walks the tree breadth first with a queue and returns every descendant but not this
		/// folder itself. For example, if A has children B and C and B has child D, the result is
		/// B, C, D. Each ChildProjectList read may run a query the first time.
		/// </summary>
		public List<Project> AllProjectList
		{
			get
			{
				List<Project> descendants = new List<Project>();
				List<Project> queue = new List<Project>();
				queue.Add(this);
				while (queue.Count > 0)
				{
					descendants.AddRange(queue[0].ChildProjectList);
					queue.AddRange(queue[0].ChildProjectList);
					queue.RemoveAt(0);
				}
				return descendants;
			}
		}

		/// <summary>
		/// Saves pending changes when ModifyDataBase is set. Unless SetUpdatetime is set, it first
		/// stamps the local clock time and the logged-in user as updater, and afterwards writes a
		/// ProjectModify audit. Submit uses RefreshMode.KeepChanges, so local values win over
		/// concurrent database values. This method takes no lock itself; Write calls it while
		/// already holding muxConsole.
		/// </summary>
		public override bool Modify()
		{
			try
			{
				if (base.ModifyDataBase)
				{
					if (!this.SetUpdatetime)
					{
						this.O_updatetime = DateTime.Now;
						this.Updater = base.dBSource.LoginUser;
					}
					base.dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
					if (this.O_type == enProjectType.Local || this.O_type == enProjectType.GlobCustom || this.O_type == enProjectType.GlobSearch)
					{
						// Shared folder types refresh server data for this folder, and also for
						// the parent when ChangeParentProjectno is set.
						base.dBSource.UpdateServerData(this.O_projectno);
						if (this.ChangeParentProjectno)
						{
							base.dBSource.UpdateServerData(this.O_parentno);
						}
					}
					if (!this.SetUpdatetime)
					{
						base.dBSource.NewAudit(enActionType.ProjectModify, this.O_projectno);
					}
					StatusModifyToDB = true;
				}
				return true;
			}
			catch (Exception ex)
			{
				// Errors are logged and turned into false; the pending changes stay in the
				// context.
				base.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, ex.Message);
				return false;
			}
		}

		public Project ParentProject
		{
			get
			{
				// The parent is loaded by number on first read and cached. A root folder, with
				// O_parentno 0, always returns null.
				if (mParentProject == null && O_parentno > 0)
				{
					mParentProject = base.dBSource.GetProjectByID(O_parentno);
				}
				return mParentProject;
			}
			set
			{
				// The setter raises no change events. It translates the new parent into this
				// dBSource, records the key change, and stores the parent's number, or 0 for none.
				// It then registers this folder with the new parent through AddChildProject.
				if (mParentProject != value)
				{
					if (base.dBSource != null)
					{
						value = (base.dBSource.TranObjectToThisDBSource(value) as Project);
					}
					if (base.dBSource != null)
					{
						base.dBSource.SaveObjectField(value, "O_projectno", this, "O_parentno");
					}
					mParentProject = value;
					if (value != null)
					{
						O_parentno = value.O_projectno;
					}
					else
					{
						O_parentno = 0;
					}
					if (mParentProject != null)
					{
						mParentProject.AddChildProject(this);
					}
				}
			}
		}

		public List<Project> ChildProjectList
		{
            get
            {
                // Loads once per folder and caches the list; an unsaved folder, with number 0,
                // gets no query. When MaxloginNumber() returns true, an empty list is cached
                // without querying.
                if (mChildProjectList == null && O_projectno > 0)
                {
                    if (base.dBSource.MaxloginNumber())
                    {
                        mChildProjectList = new List<Project>();
                        return mChildProjectList;
                    }
                    base.dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Search folders list the folders found by SearchSQL, but only when
                        // IsSelectProjectSQL accepts it; otherwise they have no children. Because
                        // such a folder shows folders, its document caches are reset to empty.
                        if (O_type == enProjectType.GlobSearch || O_type == enProjectType.UserSearch)
                        {
                            if (CDMS.IsSelectProjectSQL(SearchSQL))
                            {
                                mChildProjectList = base.dBSource.SelectProject(SearchSQL, false);
                                mDocCount = 0;
                                mDocKeyWordList = null;
                                mDocList = new List<Doc>();
                                mMinDocList = new List<Doc>();
                            }
                            else
                            {
                                mChildProjectList = new List<Project>();
                            }
                        }
                        else
                        {
                            // Normal folders list their non-deleted direct children, ordered by
                            // name in the database.
                            mChildProjectList = (from selProj in this.dBSource.DContext.Project
                                                 where selProj.O_type != enProjectType.Delete && selProj.O_parentno == this.O_projectno
                                                 orderby selProj.O_projectname
                                                 select selProj).ToList();
                        }
                        foreach (Project project in mChildProjectList)
                        {
                            // Each child is bound to this dBSource, so its own lazy getters use
                            // the same source and lock.
                            project.dBSource = base.dBSource;
                        }
                    }
                    catch
                    {
                        // Any query failure leaves an empty list cached, so the next read does not
                        // retry.
                        mChildProjectList = new List<Project>();
                    }
                    finally
                    {
                        base.dBSource.muxConsole.ReleaseMutex();
                    }
                    if (mChildProjectList != null && mChildProjectList.Count > 0)
                    {
                        // O_subprojects is set in memory only; nothing is saved here. Each child
                        // is also registered in dBSource.saveProjectList once, and numbers that
                        // are already present keep their existing entry.
                        O_subprojects = "Y";
                        foreach (Project child in mChildProjectList)
                        {
                            if (!dBSource.saveProjectList.ContainsKey(child.O_projectno))
                            {
                                dBSource.saveProjectList.Add(child.O_projectno, child);
                            }
                        }
                    }
                    else
                    {
                        O_subprojects = "N";
                    }
                    if (ServerEvent.ChildProjectListCustomOrder != null)
                    {
                        // A registered custom-order hook may replace the list. Children merged in
                        // below are appended after this hook runs, so the hook never sees them.
                        mChildProjectList = ServerEvent.ChildProjectListCustomOrder(mChildProjectList);
                    }

                    // Merges in the children of each folder in OtherProjectList, skipping any
                    // whose name matches an existing child when case is ignored. For example, if
                    // the list has Plans and another folder has PLANS and Specs, only Specs is
                    // added.
                    foreach (Project ShorProject in OtherProjectList)
                    {
                        foreach (Project childProject in ShorProject.ChildProjectList)
                        {
                            bool isAdd = false;
                            foreach (Project cp in mChildProjectList)
                            {
                                if (cp.O_projectname.ToUpper() == childProject.O_projectname.ToUpper())
                                {
                                    isAdd = true;
                                    break;
                                }
                            }
                            if (!isAdd)
                            {
                                mChildProjectList.Add(childProject);
                            }
                        }
                    }
                }
                return mChildProjectList;
            }
            set
            {
                mChildProjectList = value;
            }
		}

		public int ChildProjectCount
		{
            get
            {
                // -1 means not yet counted. Setting 0 first means a failed query leaves 0 and is
                // not retried.
                if (this.mChildProjectCount == -1)
                {
                    this.mChildProjectCount = 0;
                    base.dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Search folders count SearchSQL results only when IsSelectProjectSQL
                        // accepts the SQL, otherwise they count 0; counting them also sets
                        // mDocCount to 0. Children from OtherProjectList are not counted here.
                        if (this.O_type == enProjectType.GlobSearch || this.O_type == enProjectType.UserSearch)
                        {
                            if (CDMS.IsSelectProjectSQL(this.SearchSQL))
                            {
                                this.mChildProjectCount = this.dBSource.SelectProjectCount(this.SearchSQL);
                                this.mDocCount = 0;
                            }
                        }
                        else
                        {
                            this.mChildProjectCount = (from selProj in this.dBSource.DContext.Project
                                                       where selProj.O_type != enProjectType.Delete && selProj.O_parentno == this.O_projectno
                                                       orderby selProj.O_projectname
                                                       select selProj).Count<Project>();
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        base.dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return this.mChildProjectCount;
            }
		}

        /// <summary>
        /// Maps each child folder number to the number of its non-deleted documents. Children
        /// without documents get no entry. Every document version is counted, because there is no
        /// current-version filter. One query finds the distinct folder numbers, and then one count
        /// query runs per folder.
        /// </summary>
        internal Hashtable ChildProjectDocCount
		{
			get
			{
				if (this.mChildProjectDocCount == null)
				{
					this.dBSource.muxConsole.WaitOne();
					try
					{
						var result = from doc in this.dBSource.DContext.Doc
						from proj in this.dBSource.DContext.Project
						where proj.O_parentno == this.O_projectno && doc.O_projectno == proj.O_projectno && doc.O_dmsstatus != enDocStatus.Delete
						select new
						{
							doc = doc, 
							proj = proj
						};
						var docResult = from d in result
						select new
						{
							O_projectno = d.doc.O_projectno, 
							O_itemno = d.doc.O_itemno
						};
						var outcome = (from d in docResult
						select d.O_projectno).Distinct<int>();
						this.mChildProjectDocCount = new Hashtable();
						using (IEnumerator<int> enumerator = outcome.GetEnumerator())
						{
							while (enumerator.MoveNext())
							{
								int i = enumerator.Current;
								this.mChildProjectDocCount.Add(i, docResult.Where(d => d.O_projectno == i).Count());
							}
						}
					}
					catch (Exception ex)
					{
						// After an error the table may be null or partly filled, and that state is
						// cached.
						this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, this.dBSource.IsDebug ? ex.ToString() : ex.Message);
					}
					finally
					{
						this.dBSource.muxConsole.ReleaseMutex();
					}
				}
				return this.mChildProjectDocCount;
			}
			set
			{
				// The assigned value is ignored; any assignment clears the cache so the next read
				// queries again.
				this.mChildProjectDocCount = null;
			}
		}

		public int DocCount
		{
            get
            {
                // -1 means not yet counted; the count is set to 0 first, so a failed query leaves
                // 0.
                if (this.mDocCount == -1)
                {
                    this.mDocCount = 0;
                    // Search folders count SearchSQL results only when IsSelectDocSQL accepts the
                    // SQL, and counting them sets mChildProjectCount to 0. Other search SQL gives
                    // 0 documents.
                    if (this.O_type == enProjectType.GlobSearch || this.O_type == enProjectType.UserSearch)
                    {
                        if (CDMS.IsSelectDocSQL(this.SearchSQL))
                        {
                            this.mDocCount = this.dBSource.SelectDocCount(this.SearchSQL);
                            this.mChildProjectCount = 0;
                        }
                    }
                    else
                    {
                        base.dBSource.muxConsole.WaitOne();
                        try
                        {
                            // Counts only current versions of non-deleted documents, leaving out
                            // files of type ProjectModifyExcel.
                            this.mDocCount = (from d in this.dBSource.DContext.Doc
                                              where d.O_dmsstatus != enDocStatus.Delete && d.O_filetype != enFileType.ProjectModifyExcel && d.O_projectno == this.O_projectno && d.O_cuversion == true
                                              select d).Count<Doc>();
                        }
                        catch
                        {
                        }
                        finally
                        {
                            this.dBSource.muxConsole.ReleaseMutex();
                        }
                    }
                    // Documents of the folders in OtherProjectList are added to the total; for
                    // example, 5 own documents plus others holding 3 and 0 gives 8.
                    foreach (Project project in this.OtherProjectList)
                    {
                        this.mDocCount += project.DocCount;
                    }
                }
                else
                {
                    // A cached 0 is replaced by the size of DocList whenever that list exists, so
                    // a zero count is rechecked on each read.
                    if (mDocCount == 0 && this.DocList != null)
                    {
                        this.mDocCount = this.DocList.Count<Doc>();
                    }
                }
                return this.mDocCount;
            }
            set
            {
                // Writes the cache directly; assigning -1 forces a new count on the next read.
                mDocCount = value;
            }
		}

		/// <summary>
		/// Returns at most 100 documents for display and caches them.
		/// </summary>
		public List<Doc> MinDocList
		{
            get
            {
                if (this.mMinDocList == null)
                {
                    // With 100 documents or fewer, the full DocList instance is reused, not
                    // copied.
                    if (DocCount <= 100)
                    {
                        mMinDocList = this.DocList;
                    }
                    else if (O_type == enProjectType.GlobSearch || O_type == enProjectType.UserSearch)
                    {
                        // Search folders take the first 100 entries of DocList instead of
                        // querying.
                        mMinDocList = DocList.Take<Doc>(100).ToList<Doc>();
                    }
                    else
                    {
                        this.dBSource.muxConsole.WaitOne();
                        try
                        {
                            // Takes the top 100 current, non-deleted documents by O_itemname
                            // descending, binds each to this dBSource and this folder, then sorts
                            // them again in memory with the same key. If the query throws,
                            // mMinDocList stays null and the next read tries again.
                            this.mMinDocList = (from d in this.dBSource.DContext.Doc
                                                where d.O_dmsstatus != enDocStatus.Delete && d.O_filetype != enFileType.ProjectModifyExcel && d.O_projectno == this.O_projectno && d.O_cuversion == true
                                                orderby d.O_itemname descending
                                                select d).Take<Doc>(100).ToList<Doc>();
                            foreach (Doc doc in this.mMinDocList)
                            {
                                doc.dBSource = this.dBSource;
                                doc.Project = this;
                            }
                            mMinDocList = (from d in mMinDocList orderby d.O_itemname descending select d).ToList<Doc>();
                        }
                        catch
                        {
                        }
                        finally
                        {
                            this.dBSource.muxConsole.ReleaseMutex();
                        }
                        if (this.mMinDocList != null)
                        {
                            // Each loaded document is registered in dBSource.saveDocList once; an
                            // item number that is already present keeps its earlier entry.
                            foreach (Doc doc in this.mMinDocList)
                            {
                                if (!this.dBSource.saveDocList.ContainsKey(doc.O_itemno))
                                {
                                    this.dBSource.saveDocList.Add(doc.O_itemno, doc);
                                }
                            }
                        }
                    }
                }

                return this.mMinDocList;
            }
		}
    }
}
