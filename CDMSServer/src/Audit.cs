/*
 * Maps one row of the audit table to an object that LINQ to SQL can track. Each column setter
 * raises change events around the change and flags the entry as modified, and the user association
 * keeps the user number column in step with the linked User. Write inserts a new entry or submits
 * pending changes through the data source's shared data context while holding its mutex, Delete
 * removes the row under the same mutex, and Modify submits changes. All three report failure by
 * returning false rather than throwing.
 */
#pragma warning disable 1591

namespace MELNOVO.CDMS.Server
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Reflection;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_Audit")]
	[Serializable]
	public partial class Audit : Table, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is passed to every PropertyChanging
		/// event, so handlers cannot tell which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _O_userno;

		private enActionType _O_actiontype;

		private int _O_objno;

		private int _O_objno1;

		private System.DateTime _O_acttime;
		
		private string _O_comments;

        private EntityRef<User> _User;


        public Audit()
		{
		}
		
		/// <summary>
		/// This column is one of five key columns, together with action type, both object numbers
		/// and action time, so entries are told apart only by the combination of these values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_userno", Storage="_O_userno", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int O_userno
		{
			get
			{
				return this._O_userno;
			}
			set
			{
				// Events fire and the entry is flagged only when the new value differs, so
				// assigning the same value again leaves StatusModify untouched.
				if ((this._O_userno != value)) 
				{
					this.SendPropertyChanging();
					this._O_userno = value;
					this.SendPropertyChanged("O_userno");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_actiontype", Storage="_O_actiontype", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public enActionType O_actiontype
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_objno", Storage="_O_objno", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int O_objno
		{
			get
			{
				return this._O_objno;
			}
			set
			{
				if ((this._O_objno != value)) 
				{
					this.SendPropertyChanging();
					this._O_objno = value;
					this.SendPropertyChanged("O_objno");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_objno1", Storage="_O_objno1", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int O_objno1
		{
			get
			{
				return this._O_objno1;
			}
			set
			{
				if ((this._O_objno1 != value)) 
				{
					this.SendPropertyChanging();
					this._O_objno1 = value;
					this.SendPropertyChanged("O_objno1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_acttime", Storage="_O_acttime", DbType="DateTime NOT NULL", IsPrimaryKey=true)]
		public System.DateTime O_acttime
		{
			get
			{
				return this._O_acttime;
			}
			set
			{
				if ((this._O_acttime != value)) 
				{
					this.SendPropertyChanging();
					this._O_acttime = value;
					this.SendPropertyChanged("O_acttime");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps the comment out of the concurrency check LINQ to SQL runs on
		/// update, and it is the only column that is not part of the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_comments", Storage="_O_comments", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
		public string O_comments
		{
			get
			{
				return this._O_comments;
			}
			set
			{
				if ((this._O_comments != value)) 
				{
					this.SendPropertyChanging();
                    // The stored value goes through CDMS.SubString with 200, matching the column's
                    // NVarChar(200) width; the comparison above uses the untruncated value.
                    this._O_comments = CDMS.SubString(value, 200);
					this.SendPropertyChanged("O_comments");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CDMS_Audit_CDMS_User", Storage="_User", ThisKey="O_userno", OtherKey="O_userno", IsForeignKey=true)]
		public User user
		{
            get
            {
                // A loaded User with no data source is given this entry's dBSource, so later
                // writes through it use the same connection and mutex.
                User entity = this._User.Entity;
                if (entity != null && entity.dBSource == null)
                    entity.dBSource = this.dBSource;
                return entity;
            }

            set
			{
				User previousValue = this._User.Entity;
                // The body also runs when nothing has been loaded or assigned yet, so a first
                // assignment, even of null, is always recorded.
                if (((previousValue != value) 
							|| (this._User.HasLoadedOrAssignedValue == false)))
				{
                    // The incoming User is exchanged for the data source's own object before
                    // SaveObjectField and the change events run.
                    if(!(this.dBSource == null)) value = (User)this.dBSource.TranObjectToThisDBSource(value);
                    if (this.dBSource != null) this.dBSource.SaveObjectField(value, "O_userno", this, "O_userno");
                    this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._User.Entity = null;
					}
					this._User.Entity = value;
					if ((value != null))
					{
						// Keeps the foreign key column in step with the association; assigning
						// null sets the user number to 0.
						this._O_userno = value.O_userno;
					}
					else
					{
						this._O_userno = default(int);
					}
					// The event reports the property name "user".
					this.SendPropertyChanged("user");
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

            // Runs even with no subscribers, so every real change marks the entry as modified.
            this.StatusModify = true;
        }

        /// <summary>
        /// The first null check avoids calling WaitOne on a missing source. If neither
        /// WriteDataBase nor ModifyDataBase holds, nothing is submitted and true is returned.
        /// </summary>
        public override bool Write()
        {
            if (this.dBSource == null) return false;
            this.dBSource.muxConsole.WaitOne();
            try
            {
                if (this.dBSource == null) return false;
                // A session that is not logged in or not allowed to write returns false without
                // touching the database.
                if (!this.dBSource.IsLogin) return false;
                if (!this.dBSource.IsWriteToDataBase) return false;
                if (WriteDataBase)
                {
                    this.dBSource.DContext.Audit.InsertOnSubmit(this);
                    this.dBSource.DataBaseSubmit();
                    this.StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    if (!this.Modify()) return false;
                }
                return true;
            }
            catch (System.Exception)
            {
                // Withdraws the queued insert so a later submit on the shared context does not
                // retry it; the exception is not logged.
                this.dBSource.DContext.Audit.DeleteOnSubmit(this);
                return false;
            }
            finally
            {
                this.dBSource.muxConsole.ReleaseMutex();
            }
        }

        public override bool Delete()
        {
            // As in Write, a missing dBSource returns false before WaitOne is called.
            if (this.dBSource == null) return false;
            this.dBSource.muxConsole.WaitOne();
            try
            {
                this.dBSource.DContext.Audit.DeleteOnSubmit(this);
                this.dBSource.DataBaseSubmit();
                return true;
            }
            catch (System.Exception EE)
            {
                // Re-queues the entity, so the failed deletion is not left pending on the shared
                // context, then logs the error with class and method name.
                this.dBSource.DContext.Audit.InsertOnSubmit(this);
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:"+this.GetType().Name+"  Method:"+System.Reflection.MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, EE.Message);
                return false;
            }
            finally
            {
                this.dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Takes no mutex itself; when reached from Write it runs under Write's lock.
        /// RefreshMode.KeepChanges is passed so locally changed values are kept if the submit meets
        /// a conflict.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (this.ModifyDataBase)
                {
                    this.dBSource.DataBaseSubmit(System.Data.Linq.RefreshMode.KeepChanges);
                    this.StatusModifyToDB = true;
                }
                return true;
            }
            catch (System.Exception EE)
            {
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, EE.Message);
                return false;
            }
        }
    }
}
#pragma warning restore 1591
