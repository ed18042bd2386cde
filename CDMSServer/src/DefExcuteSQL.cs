/*
 * Persists a configured SQL command (the table dbo.CDMS_DefExcuteSQL) and runs it against a linked
 * ADOCon connection. Property setters raise change notifications and mark the object as modified.
 * Write, Delete and Modify then push those changes through the shared DataContext in dBSource, and
 * each records an audit entry. The ExceteSQL overloads first check O_Condition against a Project,
 * Doc, WorkFlow or CDMSObject. They then expand O_UpDateSQL through that object's expression
 * evaluator and execute the resulting text on the connection. Write and Delete hold
 * dBSource.muxConsole while they touch the DataContext; Modify takes no lock of its own.
 */
using System;
using System.Runtime.Serialization;
using System.Data;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Linq;
using System.Text;

namespace MELNOVO.CDMS.Server
{
	/// <summary>
	/// The private fields below are the Storage targets named in the Column attributes. When LINQ
	/// to SQL loads rows it writes these fields directly, so the setters' notifications,
	/// upper-casing and truncation do not run.
	/// </summary>
	[Serializable]
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_DefExcuteSQL")]
	public class DefExcuteSQL : Table, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged, ISerializable 
	{
		private int _O_No;
		
		private string _O_Code;
		
		private string _O_Description;
		
		/// <summary>
		/// Null means no connection is linked. The ADOCon association below is keyed on this value.
		/// </summary>
		private System.Nullable<int> _O_ADOConNo;
		
		private string _O_UpDateSQL;
		
		private string _O_Note;
		
		/// <summary>
		/// Stored as an int in a NOT NULL column, so it always has a value. The default is the
		/// enum's zero member.
		/// </summary>
		private enObjectType _O_ObjectType;
		
		private string _O_Condition;

		/// <summary>
		/// Holds the associated ADOCon row for the FK_DefExcuteSQL_ADOCon association. It is filled
		/// by the DataContext or by the ADOCon setter.
		/// </summary>
		private EntityRef<ADOCon> _ADOCon;

		#region 可序列化实现
		/// <summary>
		/// Writes the eight column values under their property names. Neither the ADOCon
		/// association nor dBSource is included, so a deserialized copy has no linked connection
		/// until one is set.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("O_No", O_No);
            info.AddValue("O_Code", O_Code);
            info.AddValue("O_Description", O_Description);
            info.AddValue("O_ADOConNo", O_ADOConNo);
            info.AddValue("O_UpDateSQL", O_UpDateSQL);
            info.AddValue("O_Note", O_Note);
            info.AddValue("O_ObjectType", O_ObjectType);
            info.AddValue("O_Condition", O_Condition);
        }

        /// <summary>
        /// Reads the values back through the property setters. Each changed value therefore raises
        /// the change events and sets StatusModify, and O_Code comes back upper-cased.
        /// </summary>
        public DefExcuteSQL(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            O_No = CDMS.InfoGetInt(info, "O_No");
            O_Code = info.GetString("O_Code");
            O_Description = info.GetString("O_Description");
            O_ADOConNo = CDMS.InfoGetInt(info, "O_ADOConNo");
            O_UpDateSQL = info.GetString("O_UpDateSQL");
            O_Note = info.GetString("O_Note");
            O_ObjectType = (enObjectType)CDMS.InfoGetInt(info, "O_ObjectType");
            O_Condition = info.GetString("O_Condition");
        }

		/// <summary>
		/// Starts with an empty EntityRef that has no loaded or assigned value. This is what lets
		/// the first ADOCon assignment always go through.
		/// </summary>
		public DefExcuteSQL()
		{
			this._ADOCon = default(EntityRef<ADOCon>);
		}
		/// <summary>
		/// Identity primary key generated by the database. AutoSync.OnInsert copies the generated
		/// number back into _O_No after an insert submits.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_No", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int O_No
		{
			get
			{
				return this._O_No;
			}
			set
			{
				if ((this._O_No != value))
				{
					this.SendPropertyChanging();
					this._O_No = value;
					this.SendPropertyChanged("O_No");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps this column, like the others marked the same way, out of the
		/// optimistic concurrency comparison on update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_Code", Storage="_O_Code", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string O_Code
		{
			get
			{
				return this._O_Code;
			}
			set
			{
				if ((this._O_Code != value))
				{
					this.SendPropertyChanging();
					// Stored upper-case, so "ab1" becomes "AB1". The check above compares the raw
					// value, so assigning "ab1" while "AB1" is stored still raises the events
					// again.
					this._O_Code = value.ToUpper();
					this.SendPropertyChanged("O_Code");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_Description", Storage="_O_Description", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string O_Description
		{
			get
			{
				return this._O_Description;
			}
			set
			{
				if ((this._O_Description != value))
				{
					this.SendPropertyChanging();
					this._O_Description = value;
					this.SendPropertyChanged("O_Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_ADOConNo", Storage="_O_ADOConNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> O_ADOConNo
		{
			get
			{
				return this._O_ADOConNo;
			}
			set
			{
				if ((this._O_ADOConNo != value))
				{
					this.SendPropertyChanging();
					this._O_ADOConNo = value;
					this.SendPropertyChanged("O_ADOConNo");
				}
			}
		}
		
		/// <summary>
		/// The SQL template. ExceteSQL expands it through ExcuteDefnExpression before running it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_UpDateSQL", Storage="_O_UpDateSQL", DbType="NVarChar(4000)", UpdateCheck=UpdateCheck.Never)]
		public string O_UpDateSQL
		{
			get
			{
				return this._O_UpDateSQL;
			}
			set
			{
				if ((this._O_UpDateSQL != value))
				{
					this.SendPropertyChanging();
					this._O_UpDateSQL = value;
					this.SendPropertyChanged("O_UpDateSQL");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_Note", Storage="_O_Note", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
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
					this._O_Note = value;
					this.SendPropertyChanged("O_Note");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_ObjectType", Storage="_O_ObjectType", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public enObjectType O_ObjectType
		{
			get
			{
				return this._O_ObjectType;
			}
			set
			{
				if ((this._O_ObjectType != value))
				{
					this.SendPropertyChanging();
					this._O_ObjectType = value;
					this.SendPropertyChanged("O_ObjectType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_Condition", Storage="_O_Condition", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
		public string O_Condition
		{
			get
			{
				return this._O_Condition;
			}
			set
			{
				if ((this._O_Condition != value))
				{
					this.SendPropertyChanging();
					// Passed through CDMS.SubString with 500, matching the NVarChar(500) column
					// width.
					this._O_Condition = CDMS.SubString(value, 500);
					this.SendPropertyChanged("O_Condition");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_DefExcuteSQL_ADOCon", Storage="_ADOCon", ThisKey="O_ADOConNo", IsForeignKey=true)]
		public ADOCon ADOCon
		{
			get
			{
				ADOCon entity = this._ADOCon.Entity;
                // A loaded ADOCon that has no data source inherits this object's dBSource, so its
                // own members can reach the same context.
                if (entity != null && entity.dBSource == null) entity.dBSource = this.dBSource;
				return entity;
			}
			set
			{
				ADOCon entity = this._ADOCon.Entity;
				// The HasLoadedOrAssignedValue test forces the assignment even when both sides are
				// null. This marks the reference as assigned and stops a deferred load from
				// replacing it later.
				if (((entity != value) 
							|| (this._ADOCon.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((entity != null))
					{
						this._ADOCon.Entity = null;
					}
					this._ADOCon.Entity = value;
					if ((value != null))
					{
						// Set through the property so the foreign key change raises its own
						// notification.
						this.O_ADOConNo = value.ADOID;
					}
					else
					{
						// Clearing writes the field directly, so no O_ADOConNo notification is
						// raised when the link is removed.
						this._O_ADOConNo = default(Nullable<int>);
					}
					this.SendPropertyChanged("ADOCon");
				}
			}
		}
		#endregion
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Every call shares one static args object whose property name is empty, so listeners
		/// learn only that some property is about to change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
            if (this.PropertyChanging != null)
			    this.PropertyChanging(this, emptyChangingEventArgs);
		}

        #region 入库

		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Besides notifying, sets StatusModify. Any setter call that actually changes a value
		/// marks the object dirty, including the calls made during deserialization.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            this.StatusModify = true;
		}

        public override bool Write()
        {
            // Guards the shared DataContext. The finally block releases the mutex on every path,
            // including the early returns.
            dBSource.muxConsole.WaitOne();
            try
            {
                // With database writing disabled, nothing is queued and the caller gets false.
                if (!dBSource.IsWriteToDataBase) return false ;
                // WriteDataBase selects an insert and ModifyDataBase selects an update. If neither
                // is set, the method returns true without touching the database.
                if (this.WriteDataBase)
                {
                    dBSource.DContext.DefExcuteSQL.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    dBSource.NewAudit(enActionType.DefExcuteSQLCreate, dBSource.LoginUser.O_userno);
                    this.StatusModifyToDB = true;
                }
                else if (this.ModifyDataBase)
                {
                    // Modify runs inside this try, so it still holds muxConsole here.
                    return Modify();
                }
                return true;
            }
            catch (Exception Err)
            {
                // Withdraws the pending insert so that a failed row is not resubmitted by the next
                // DataBaseSubmit on the shared context.
                if (this.dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    this.dBSource.DContext.DefExcuteSQL.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), CDMSServer.Properties.Resources.RsInsertSQLErr, Err.Message);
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
                //删除记录
                dBSource.DContext.DefExcuteSQL.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                // The audit's second argument is O_ADOConNo, or 0 when no connection is linked.
                // The text records the deleted SQL and the computer name.
                dBSource.NewAudit(enActionType.DefExcuteSQLDelete, this.O_ADOConNo.GetValueOrDefault(), "删除SQL:" + this._O_UpDateSQL + " 操作计算机:" + dBSource.ComputerName);
                this.StatusDeleteToDB = true;
                return true;
            }
            catch (Exception Err)
            {
                // Puts the row back into the change set so the failed delete is not retried on the
                // next submit.
                if (this.dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    this.dBSource.DContext.DefExcuteSQL.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), CDMSServer.Properties.Resources.RsDeleteSQLErr, Err.Message);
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
                if (ModifyDataBase)
                {
                    // Re-resolves the association from the current O_ADOConNo, so an edited number
                    // also updates ADOCon; a null number clears it. Note that this assignment
                    // marks the object dirty again.
                    this.ADOCon = this._O_ADOConNo.HasValue ? dBSource.GetADOConByID(this._O_ADOConNo.Value) : null;
                    // With RefreshMode.KeepChanges, a conflict refreshes from the database but
                    // keeps the values changed in memory.
                    dBSource.DataBaseSubmit(System.Data.Linq.RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.DefExcuteSQLModify, dBSource.LoginUser.O_userno);
                    StatusModifyToDB = true;
                }
                return true;
            }
            catch (Exception Err)
            {
                dBSource.CDMSLog(enLogLevel.Error, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), CDMSServer.Properties.Resources.RsUpDateSQLErr, Err.Message);
                return false;
            }
        }

        #endregion
        public string KeyWord
        {
            get
            {
                // Joins the source code, "DES" and the key. For example, source code "XY" with
                // O_No 12 gives "XYDES12".
                return dBSource.DBSourceCode + "DES" + this.O_No;
            }
        }

        public string ToString
        {
            get
            {
                // A property rather than an override. It formats the code and description through
                // dBSource.ToStrings.
                return dBSource.ToStrings(this.O_Code, this.O_Description);
            }
        }

        #region 执行sql
        public bool ExceteSQL(Project project)
        {
            try
            {
                // Reading ADOCon may trigger the deferred load. A missing connection only logs a
                // warning and falls through to return false.
                if (this.ADOCon != null)
                {
                    //条件检查
                    if (!dBSource.CanRunActive(project, this.O_Condition))
                    {
                        return false;
                    }
                    // Only the first element of the expanded result is executed.
                    string _updatesql = project.ExcuteDefnExpression(this.O_UpDateSQL)[0];
                    // Results that are null or no longer than two characters are skipped. For
                    // example, "" or "  " runs nothing and the method returns false.
                    if (_updatesql != null && _updatesql.Length > 2)
                    {
                        //执行sql
                        this.ADOCon.ExecuteCommand(_updatesql);
                        return true;
                    }
                }
                else
                {
                    dBSource.CDMSLog(enLogLevel.Warn, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), string.Concat("ADOID=", this.O_ADOConNo, "不存在"), "");
                }
            }
            catch (Exception Err)
            {
                // Debug mode logs the full exception text, including the stack trace; otherwise
                // only the message is logged.
                dBSource.CDMSLog(enLogLevel.Error, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), string.Concat("ADOID=", this.O_ADOConNo.ToString()), dBSource.IsDebug ? Err.ToString() : Err.Message);
            }
            return false;
        }

        /// <summary>
        /// Same flow as the Project overload, with the condition checked and the template expanded
        /// through the Doc.
        /// </summary>
        public bool ExceteSQL(Doc doc)
        {
            try
            {
                if (this.ADOCon != null)
                {
                    //条件检查
                    if (!dBSource.CanRunActive(doc, this.O_Condition))
                    {
                        return false;
                    }
                    string _updatesql = doc.ExcuteDefnExpression(this.O_UpDateSQL)[0];
                    if (_updatesql != null && _updatesql.Length > 2)
                    {
                        //执行sql
                        this.ADOCon.ExecuteCommand(_updatesql);
                        return true;
                    }
                }
                else
                {
                    dBSource.CDMSLog(enLogLevel.Warn, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), string.Concat("ADOID=", this.O_ADOConNo, "不存在"), "");
                }
            }
            catch (Exception Err)
            {
                dBSource.CDMSLog(enLogLevel.Error, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), string.Concat("ADOID=", this.O_ADOConNo), dBSource.IsDebug ? Err.ToString() : Err.Message);
            }
            return false;
        }

        /// <summary>
        /// Same flow as the Project overload, with the condition checked and the template expanded
        /// through the WorkFlow.
        /// </summary>
        public bool ExceteSQL(WorkFlow workflow)
        {
            try
            {
                if (this.ADOCon != null)
                {
                    //条件检查
                    if (!dBSource.CanRunActive(workflow, this.O_Condition))
                    {
                        return false;
                    }
                    string _updatesql = workflow.ExcuteDefnExpression(this.O_UpDateSQL)[0];
                    if (_updatesql != null && _updatesql.Length > 2)
                    {
                        //执行sql
                        this.ADOCon.ExecuteCommand(_updatesql);
                        return true;
                    }
                }
                else
                {
                    dBSource.CDMSLog(enLogLevel.Warn, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), string.Concat("ADOID=", this.O_ADOConNo, "不存在"), "");
                }
            }
            catch (Exception Err)
            {
                dBSource.CDMSLog(enLogLevel.Error, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), string.Concat("ADOID=", this.O_ADOConNo), dBSource.IsDebug ? Err.ToString() : Err.Message);
            }
            return false;
        }

        /// <summary>
        /// Same flow, except the template is expanded by the object's own dBSource, with the object
        /// passed in the fourth slot and the other slots null.
        /// </summary>
        public bool ExceteSQL(CDMSObject cdmsobject)
        {
            try
            {
                if (this.ADOCon != null)
                {
                    //条件检查
                    if (!dBSource.CanRunActive(cdmsobject, this.O_Condition))
                    {
                        return false;
                    }
                    string _updatesql = cdmsobject.dBSource.ExcuteDefnExpression(null, null, null, cdmsobject, this.O_UpDateSQL, null)[0];
                    if (_updatesql != null && _updatesql.Length > 2)
                    {
                        //执行sql
                        this.ADOCon.ExecuteCommand(_updatesql);
                        return true;
                    }
                }
                else
                {
                    dBSource.CDMSLog(enLogLevel.Warn, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), string.Concat("ADOID=", this.O_ADOConNo, "不存在"), "");
                }
            }
            catch (Exception Err)
            {
                dBSource.CDMSLog(enLogLevel.Error, string.Concat("  Class:", this.GetType().Name, "  Method:", MethodBase.GetCurrentMethod().Name), string.Concat("ADOID=", this.O_ADOConNo), dBSource.IsDebug ? Err.ToString() : Err.Message);
            }
            // Reached after a skipped empty result, a missing connection or a caught exception. In
            // all three cases nothing was executed successfully.
            return false;
        }
        #endregion

    }
}
