/*
 * Maps one row of dbo.CDMS_Schedule to a LINQ to SQL entity and stores it through the shared
 * dBSource context. Each property setter raises the change events and marks the entity modified
 * through SendPropertyChanged. Write then either inserts a new row or hands off to Modify, and
 * Delete removes the row; each success is followed by an audit record keyed by O_No. Related users
 * are not a column but Attach rows of type ScheduleRelation, whose O_itemno is this O_No and whose
 * O_itemno1 is the user's number. RelateUserList loads and caches these users, while AddRelateUser
 * and DeleteRelateUser keep the cache and the rows in step. Write, Delete, DeleteRelateUser and
 * the first read of RelateUserList all hold dBSource.muxConsole while they touch the context.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using MELNOVO.CDMS.Server;
namespace MELNOVO.CDMS.Server
{
	[Table(Name = "dbo.CDMS_Schedule")]
	public class Schedule : Table, INotifyPropertyChanging, INotifyPropertyChanged
	{
        /// <summary>
        /// One shared instance with an empty property name serves every PropertyChanging event, so
        /// no new object is allocated per change; the actual property name is only passed on
        /// PropertyChanged.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _O_No;
		
		private int _O_UserNo;
		
		private System.DateTime _O_CreateDate;
		
		private System.Nullable<System.DateTime> _O_StartDate;
		
		private System.Nullable<System.DateTime> _O_EndDate;

        private string _O_Type;
		
		private string _O_Title;
		
		private string _O_Content;
		
		private string _O_Location;
		
		private string _O_Note;
		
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
		/// The owning user. Its key is mirrored in _O_UserNo, and the User setter keeps both in
		/// step.
		/// </summary>
		private EntityRef<User> _User;

        public Schedule()
		{
			Initialize();
		}
		
		/// <summary>
		/// The database generates this identity. AutoSync.OnInsert copies it back after the insert
		/// is submitted, so a new entity reads 0 here until Write's submit has run.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
		

		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_UserNo", DbType="Int NOT NULL")]
		public int O_UserNo
		{
			get
			{
				return this._O_UserNo;
			}
			set
			{
				if ((this._O_UserNo != value))
				{
					// Once the User association has been loaded or assigned, changing the number
					// directly throws. Change the owner through User instead, which also rewrites
					// this field.
					if (this._User.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._O_UserNo = value;
					this.SendPropertyChanged("O_UserNo");
				}
			}
		}
		

		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_CreateDate", DbType="DateTime NOT NULL")]
		public System.DateTime O_CreateDate
		{
			get
			{
				return this._O_CreateDate;
			}
			set
			{
				if ((this._O_CreateDate != value))
				{
					this.SendPropertyChanging();
					this._O_CreateDate = value;
					this.SendPropertyChanged("O_CreateDate");
				}
			}
		}
		

		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_StartDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> O_StartDate
		{
			get
			{
				return this._O_StartDate;
			}
			set
			{
				if ((this._O_StartDate != value))
				{
					this.SendPropertyChanging();
					this._O_StartDate = value;
					this.SendPropertyChanged("O_StartDate");
				}
			}
		}
		

		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_EndDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> O_EndDate
		{
			get
			{
				return this._O_EndDate;
			}
			set
			{
				if ((this._O_EndDate != value))
				{
					this.SendPropertyChanging();
					this._O_EndDate = value;
					this.SendPropertyChanged("O_EndDate");
				}
			}
		}

		
		/// <summary>
		/// The same value is also exposed as Code.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_Type", DbType="NVarChar(20)")]
		public string O_Type
		{
			get
			{
				return this._O_Type;
			}
			set
			{
				if ((this._O_Type != value))
				{
					this.SendPropertyChanging();
					this._O_Type = value;
					this.SendPropertyChanged("O_Type");
				}
			}
		}
		
		/// <summary>
		/// The same value is also exposed as Description and as the ToString property, and the
		/// Delete audit text includes it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_Title", DbType="NVarChar(50)")]
		public string O_Title
		{
			get
			{
                return this._O_Title;
			}
			set
			{
				if ((this._O_Title != value))
				{
					this.SendPropertyChanging();
					this._O_Title = value;
                    this.SendPropertyChanged("O_Title");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_Content", DbType="NVarChar(2000)")]
		public string O_Content
		{
			get
			{
                return this._O_Content;
			}
			set
			{
				if ((this._O_Content != value))
				{
					this.SendPropertyChanging();
					this._O_Content = value;
                    this.SendPropertyChanged("O_Content");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_Location", DbType="NVarChar(50)")]
		public string O_Location
		{
			get
			{
                return this._O_Location;
			}
			set
			{
				if ((this._O_Location != value))
				{
					this.SendPropertyChanging();
					this._O_Location = value;
                    this.SendPropertyChanged("O_Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_Note", DbType="NVarChar(50)")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_suser1", Storage = "_O_suser1", DbType = "NVarChar(100)")]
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
                    // The five string user fields pass their value through CDMS.SubString with
                    // 100, the width of their NVarChar(100) columns; the five int fields store
                    // their value unchanged.
                    this._O_suser1 = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_suser1");
				}
			}
		}
		

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_suser2", Storage = "_O_suser2", DbType = "NVarChar(100)")]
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
                    this._O_suser2 =CDMS.SubString(value,100);
                    this.SendPropertyChanged("O_suser2");
				}
			}
		}
		

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_suser3", Storage = "_O_suser3", DbType = "NVarChar(100)")]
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
		

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_suser4", Storage = "_O_suser4", DbType = "NVarChar(100)")]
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
		

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_suser5", Storage = "_O_suser5", DbType = "NVarChar(100)")]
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
		

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_iuser1", Storage = "_O_iuser1", DbType = "Int")]
		public System.Nullable<int> O_iuser1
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
		

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_iuser2", Storage = "_O_iuser2", DbType = "Int")]
		public System.Nullable<int> O_iuser2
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
		

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_iuser3", Storage = "_O_iuser3", DbType = "Int")]
		public System.Nullable<int> O_iuser3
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
		

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_iuser4", Storage = "_O_iuser4", DbType = "Int")]
		public System.Nullable<int> O_iuser4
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
		

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "O_iuser5", Storage = "_O_iuser5", DbType = "Int")]
		public System.Nullable<int> O_iuser5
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
		


		/// <summary>
		/// Links this row to the User whose O_userno equals this row's O_UserNo.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_Schedule_Schedule", Storage="_User", ThisKey="O_UserNo", OtherKey="O_userno", IsForeignKey=true)]
		public User User
		{
			get
			{
				User entity = this._User.Entity;
				// A user reached through the lazy reference gets this entity's dBSource when it
				// has none, so that its own members can reach the database.
				if ((entity != null) && (entity.dBSource == null)) entity.dBSource = dBSource;
				return entity;
			}
			set
			{
				User previousValue = this._User.Entity;
				// The body also runs when the same reference is assigned but nothing has been
				// loaded or assigned yet, so a first assignment, even of null, still records
				// state.
				if (((previousValue != value) 
							|| (this._User.HasLoadedOrAssignedValue == false)))
				{
                    // When dBSource is set, the incoming user is first passed through
                    // TranObjectToThisDBSource, and that result is what gets stored and handed to
                    // SaveObjectField. Without dBSource, the value is stored exactly as given.
                    if ((this.dBSource != null)) value = (User)this.dBSource.TranObjectToThisDBSource(value);
                    if ((this.dBSource != null)) this.dBSource.SaveObjectField(value, "O_userno", this,"O_UserNo");
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._User.Entity = null;
					}
					this._User.Entity = value;
					if ((value != null))
					{
						// The field is written directly, so the O_UserNo setter's exception is
						// bypassed. For example, assigning a user whose O_userno is 7 sets
						// _O_UserNo to 7, and assigning null resets it to 0.
						this._O_UserNo = value.O_userno;
					}
					else
					{
						this._O_UserNo = default(int);
					}
					this.SendPropertyChanged("User");
				}
			}
        }
        

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// This runs before the storage field changes, so listeners such as the LINQ to SQL change
		/// tracker can capture the original values.
		/// </summary>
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
            // The flag is set on every real change, even when nothing is listening. Because each
            // setter first compares the old and new values, assigning an equal value leaves the
            // flag untouched.
            this.StatusModify = true;
        }
		
		private void Initialize()
		{
            // Starts the association empty, so HasLoadedOrAssignedValue stays false until the user
            // is loaded or assigned.
            _User = default(EntityRef<User>);
        }
        /// <summary>
        /// Under the mutex, inserts the row when WriteDataBase is set, otherwise calls Modify when
        /// ModifyDataBase is set. It also returns true when neither flag is set.
        /// </summary>
        public override bool Write()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                if (this.WriteDataBase)
                {
                    dBSource.DContext.Schedule.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    //操作日志
                    dBSource.NewAudit(enActionType.ScheduleCreate, O_No);
                    StatusWriteToDB = true;

                    // When a workflow state is active, a second audit record ties that state's
                    // O_stateno to this schedule's number.
                    if (dBSource.workstate != null) dBSource.NewAudit(enActionType.WFRebackWorkFlowCreateTask, dBSource.workstate.O_stateno, this.O_No);
                    return true;
                }
                else if (this.ModifyDataBase)
                {
                    // Modify takes no lock of its own; here it runs while Write holds the mutex.
                    return this.Modify();
                }
                return true;
            }
            catch (Exception e)
            {
                // On failure, withdraws this entity's pending insert, logs the error with
                // the insert-error resource text, and returns false.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.Schedule.DeleteOnSubmit(this);
                //写日志
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, e.Message);
                return false;
            }
            finally
            {
                // The finally block releases the mutex on every path, including the early returns
                // inside try.
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// Under the mutex, removes the row and then writes an audit record.
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.Schedule.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                //操作日志
                dBSource.NewAudit(enActionType.ScheduleDelete, O_No, ToString + " 操作计算机:" + dBSource.ComputerName);
                return true;
            }
            catch (Exception e)
            {
                // On failure, withdraws the entity's pending delete, logs the error with the
                // delete-error resource text, and returns false.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.Schedule.InsertOnSubmit(this);
                //写日志
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// Only submits when ModifyDataBase is set, passing RefreshMode.KeepChanges to
        /// DataBaseSubmit, and only then writes the modify audit. It returns true when the flag is
        /// unset and false only when an exception is caught.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (this.ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    //操作日志
                    dBSource.NewAudit(enActionType.ScheduleModify, O_No);
                    StatusModifyToDB = true;
                }
                return true;
            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, e.Message);
                return false;
            }
        }
        #region 方法
        /// <summary>
        /// For example, a DBSourceCode of "AB" and an O_No of 42 give "ABSC42".
        /// </summary>
        public string KeyWord { get { return this.dBSource.DBSourceCode + "SC" + this.O_No; } }
        public string ToString { get { return this.O_Title; } }

        /// <summary>
        /// These are alternative names for the type, the title and the row number.
        /// </summary>
        public string Code { get { return this.O_Type; } }
        public string Description { get { return this.O_Title; } }
        public int ID { get { return this.O_No; } }

        /// <summary>
        /// Stays null until RelateUserList is first read; after that, the add and delete methods
        /// keep it current.
        /// </summary>
        private List<User> mRelateUserList;
        /// <summary>
        /// Reading RelateUserList first ensures the cache is loaded before Add is called. A user
        /// whose O_userno is already in the list returns false and creates no Attach row. Any
        /// exception is swallowed and the method returns false.
        /// </summary>
        public bool AddRelateUser(User relateUser)
        {
            try
            {
                foreach (User user in this.RelateUserList)
                {
                    if (user.O_userno == relateUser.O_userno)
                    {
                        return false;
                    }
                }
                this.mRelateUserList.Add(relateUser);
                // The Attach row stores this schedule's number and the user's number under
                // ScheduleRelation, which are exactly the fields that RelateUserList and
                // DeleteRelateUser match on.
                dBSource.NewAttach(this.O_No, relateUser.O_userno, enAttachFileType.ScheduleRelation, "", "", 0, 0);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Under the mutex, finds the user by O_userno in the related list, deletes the matching
        /// Attach row, and drops the user from the cache. It returns false when the user is not
        /// listed or when any exception occurs.
        /// </summary>
        public bool DeleteRelateUser(User relateUser)
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                foreach (User user in this.RelateUserList)
                {
                    if (user.O_userno == relateUser.O_userno)
                    {
                        // Matches on the same type, item and user-number fields that AddRelateUser
                        // writes.
                        Attach ath = dBSource.DContext.Attach.Single(ath1 => ath1.O_typeno == enAttachFileType.ScheduleRelation && ath1.O_itemno == this.O_No && ath1.O_itemno1 == relateUser.O_userno);
                        if (ath != null)
                        {
                            // The row comes straight from the context, so it is given the dBSource
                            // before its own Delete is called.
                            ath.dBSource = dBSource;
                            ath.Delete();
                            // The entry removed is the list's own instance, found by number, not
                            // the argument passed in.
                            if ((this.mRelateUserList != null)&& this.mRelateUserList.Contains(user)) this.mRelateUserList.Remove(user);
                            return true;
                        }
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
            return false;
        }
        public List<User> RelateUserList
        {
            get
            {
                // The database is only queried when the cache is empty; later reads return the
                // same list instance.
                if (this.mRelateUserList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {

                        // Selects every user who has a ScheduleRelation Attach row pointing at
                        // this schedule's O_No.
                        this.mRelateUserList = (from u in this.dBSource.DContext.User
                                                from at in this.dBSource.DContext.Attach
                                                where (at.O_itemno == this.O_No) && (at.O_itemno1 == u.O_userno) && (at.O_typeno == enAttachFileType.ScheduleRelation)
                                                select u).ToList();
                        foreach (User user in this.mRelateUserList)
                        {
                            // Each loaded user gets this entity's dBSource, just as the User
                            // getter does, so its own members can reach the database.
                            user.dBSource = this.dBSource;
                        }
                    }
                    catch (Exception err)
                    {
                        // If the load fails, the error is logged (the full exception text when
                        // IsDebug is set, otherwise only the message), the cache stays null, null
                        // is returned, and the next read tries the query again.
                        dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? err.ToString() : err.Message);
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return this.mRelateUserList;
            }
        }
        #endregion
	}
}
