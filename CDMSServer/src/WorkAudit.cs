/*
 * Maps one row of dbo.CDMS_WorkAudit through LINQ to SQL. The row is keyed by work state number,
 * checker ID and check date. Each property setter acts only when the value differs: it raises
 * PropertyChanging, stores the value, then raises PropertyChanged and sets StatusModify. Write,
 * Delete and Modify persist the row through dBSource and record an audit action after each
 * successful submit. Write and Delete hold dBSource.muxConsole for the whole operation. Delete
 * also drops the record from the in-memory lists reached through workUser.
 */
namespace MELNOVO.CDMS.Server
{
	using System;
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Reflection;

	/// <summary>
	/// The primary key is composite: O_WorkStateNo, O_CheckerID and O_CheckDate together, so no
	/// single one of them identifies a row.
	/// </summary>
	[Table(Name="dbo.CDMS_WorkAudit")]
	[Serializable()]
	public class WorkAudit : Table, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private int _O_WorkStateNo;
		
		private int _O_CheckerID;
		
		private System.DateTime _O_CheckDate;
		
		private string _O_Problom;
		
		private System.Nullable<int> _O_ProblomType;
		
		private string _O_DesignerCom;
		
		private string _O_Note;
		
		private System.Nullable<System.DateTime> _O_ModifyDate;
		
		/// <summary>
		/// One shared instance with an empty property name is passed for every PropertyChanging
		/// event, so no property is named and no argument object is allocated per set.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// A back-reference that is not a mapped column. Delete uses it for its audit text and to
        /// reach the lists it cleans up.
        /// </summary>
        private WorkUser mworkUser;
        public WorkAudit()
		{
		}
		
		[Column(Name="o_WorkStateNo", Storage="_O_WorkStateNo", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int O_WorkStateNo
		{
			get
			{
				return this._O_WorkStateNo;
			}
			set
			{
				if ((this._O_WorkStateNo != value))
				{
					this.SendPropertyChanging();
					this._O_WorkStateNo = value;
					this.SendPropertyChanged("O_WorkStateNo");
				}
			}
		}
		
		[Column(Name="o_CheckerID", Storage="_O_CheckerID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int O_CheckerID
		{
			get
			{
				return this._O_CheckerID;
			}
			set
			{
				if ((this._O_CheckerID != value))
				{
					this.SendPropertyChanging();
					this._O_CheckerID = value;
					this.SendPropertyChanged("O_CheckerID");
				}
			}
		}
		
		/// <summary>
		/// Because the check date is part of the key, two comments by the same checker on the same
		/// step at the same instant collide. Write handles that by moving this value forward one
		/// second.
		/// </summary>
		[Column(Name="o_CheckDate", Storage="_O_CheckDate", DbType="DateTime NOT NULL", IsPrimaryKey=true)]
		public System.DateTime O_CheckDate
		{
			get
			{
				return this._O_CheckDate;
			}
			set
			{
				if ((this._O_CheckDate != value))
				{
					this.SendPropertyChanging();
					this._O_CheckDate = value;
					this.SendPropertyChanged("O_CheckDate");
				}
			}
		}
		
		[Column(Name="o_Problom", Storage="_O_Problom", DbType="NVarChar(1000)", UpdateCheck=UpdateCheck.Never)]
		public string O_Problom
		{
			get
			{
				return this._O_Problom;
			}
			set
			{
				if ((this._O_Problom != value))
				{
					this.SendPropertyChanging();
					// The value is passed through CDMS.SubString with 1000, which matches the
					// NVarChar(1000) column.
					this._O_Problom = CDMS.SubString(value, 1000);
					this.SendPropertyChanged("O_Problom");
				}
			}
		}
		
		[Column(Name="o_ProblomType", Storage="_O_ProblomType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> O_ProblomType
		{
			get
			{
				return this._O_ProblomType;
			}
			set
			{
				if ((this._O_ProblomType != value))
				{
					this.SendPropertyChanging();
					this._O_ProblomType = value;
					this.SendPropertyChanged("O_ProblomType");
				}
			}
		}
		
		[Column(Name="o_DesignerCom", Storage="_O_DesignerCom", DbType="NVarChar(1000)", UpdateCheck=UpdateCheck.Never)]
		public string O_DesignerCom
		{
			get
			{
				return this._O_DesignerCom;
			}
			set
			{
				if ((this._O_DesignerCom != value))
				{
					this.SendPropertyChanging();
					this._O_DesignerCom = CDMS.SubString(value, 1000);
					this.SendPropertyChanged("O_DesignerCom");
				}
			}
		}
		
		[Column(Name="o_Note", Storage="_O_Note", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
		public string O_Note
		{
			get
			{
				return this._O_Note;
			}
			set
			{
				if ((this._O_Note != value))
				{
					this.SendPropertyChanging();
					// Same treatment as the problem text, with 200 to match the NVarChar(200)
					// column.
					this._O_Note = CDMS.SubString(value, 200);
					this.SendPropertyChanged("O_Note");
				}
			}
		}
		
		/// <summary>
		/// No DbType is given, so the column type is inferred from the nullable DateTime property.
		/// </summary>
		[Column(Name="O_ModifyDate", Storage="_O_ModifyDate", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> O_ModifyDate
		{
			get
			{
				return this._O_ModifyDate;
			}
			set
			{
				if ((this._O_ModifyDate != value))
				{
					this.SendPropertyChanging();
					this._O_ModifyDate = value;
					this.SendPropertyChanged("O_ModifyDate");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before the field is assigned, so LINQ to SQL's change tracker can record the
		/// original values of an INotifyPropertyChanging entity.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging.Invoke(this, emptyChangingEventArgs);
			}
		}

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            // 修改过则设置该修改标志
            StatusModify = true;
        }

        /// <summary>
        /// Returns false without touching the database when dBSource.IsWriteToDataBase is off. A
        /// new record is inserted, and a changed one goes through Modify. If neither flag is set,
        /// it returns true and does nothing.
        /// </summary>
        public override bool Write()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                {
                    return false;
                }
                if (this.WriteDataBase)
                {
                    try
                    {
                        dBSource.DContext.WorkAudit.InsertOnSubmit(this);
                        dBSource.DataBaseSubmit();
                    }
                    catch (System.Data.Linq.DuplicateKeyException)
                    {
                        // The insert is still pending, so this second submit sends the same entity
                        // with the new key. For example, a collision at 10:00:00 is retried as
                        // 10:00:01. Only one retry is made; a second duplicate falls to the outer
                        // catch.
                        this.O_CheckDate = this.O_CheckDate.AddSeconds(1);
                        dBSource.DataBaseSubmit();
                    }
                    // The audit entry is recorded only after a successful submit, keyed on the
                    // work state number.
                    dBSource.NewAudit(enActionType.WorkAuditCreate, this.O_WorkStateNo);
                    this.StatusWriteToDB = true;
                }
                else if (this.ModifyDataBase)
                {
                    return this.Modify();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Withdraws the pending insert so a later DataBaseSubmit does not send this record
                // again.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.WorkAudit.DeleteOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr,
                                      ex.Message);
                return false;
            }
            finally
            {
                // Released on every path, including the early return false.
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// The database delete is submitted first. If building the audit text throws, for example
        /// because workUser is null, the inner catch swallows it, so the row stays deleted but no
        /// audit entry is written.
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.WorkAudit.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                try
                {
                    dBSource.NewAudit(enActionType.WorkAuditDelete, O_WorkStateNo, " 删除流程:" + workUser.workState.WorkFlow.ToString + " 状态:" + workUser.workState.ToString + " 用户:" + workUser.User.ToString
                        + " 校审意见:" + _O_Problom + " 操作计算机:" + dBSource.ComputerName);
                }
                catch
                {

                }
                //删除列表中的数据
                if (workUser != null && workUser.workState != null)
                {
                    // Removes the record from three places: the state's list, the whole workflow's
                    // list and the user's own list.
                    DeleteWorkAudit(workUser.workState.WorkAuditList, this);
                    DeleteWorkAudit(workUser.workState.WorkFlow.AllWorkAuditList, this);
                    DeleteWorkAudit(workUser.WorkAuditList, this);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Re-queues the entity as an insert to cancel the pending delete in the shared
                // context after a failed submit.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.WorkAudit.InsertOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr,
                                                                               ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Matches by problem text and check date rather than by reference, so an equal copy held
        /// in another list is also found. Only the first match is removed. Returning right after
        /// Remove keeps the foreach from continuing over a changed list. The result is false for a
        /// null argument, no match or any exception.
        /// </summary>
        private bool DeleteWorkAudit(List<WorkAudit> workauditList, WorkAudit workaudit)
        {
            if (workauditList == null) return false;
            if (workaudit == null) return false;
            try
            {
                foreach (WorkAudit wa in workauditList)
                {
                    if (wa.O_Problom == workaudit.O_Problom && wa.O_CheckDate == workaudit.O_CheckDate)
                    {
                        if (workauditList.Contains(wa))
                        {
                            workauditList.Remove(wa);
                        }
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Does not take the mutex itself; Write calls it while already holding muxConsole. It
        /// submits with RefreshMode.KeepChanges and returns true even when ModifyDataBase is false
        /// and nothing is submitted.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (this.ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(System.Data.Linq.RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.WorkAuditModify, this.O_WorkStateNo);
                    this.StatusModifyToDB = true;
                }
                return true;
            }
            catch (Exception e)
            {
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr,
                                                                    e.Message);
            }
            return false;
        }
        /// <summary>
        /// Must be set before Delete, both for the audit text and for removing the record from the
        /// in-memory lists.
        /// </summary>
        public WorkUser workUser
        {
            get
            {
                return this.mworkUser;
            }
            set
            {
                this.mworkUser = value;
            }
        }
    }
}
