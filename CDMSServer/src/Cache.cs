/*
 * Maps one row of the cache table: a source storage and a cache storage, both held by storage
 * number, plus the name of the computer that holds the cache and five spare text and five spare
 * integer columns. Property setters raise change events and flag the record as modified. The two
 * Storage associations keep their key fields in step with the objects assigned to them. Write,
 * Delete and Modify submit through dBSource's data context and then add an audit entry keyed by
 * the row number; on failure they log the error and return false. Write and Delete hold
 * dBSource.muxConsole for the whole submit.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Reflection;
using System.Linq.Expressions;
using System.ComponentModel;


namespace MELNOVO.CDMS.Server
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_Cache")]
	[global::System.Serializable()]
	public class Cache : Table , INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with no property name is passed on every changing event, so no new
		/// argument object is allocated per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Identity key filled in by the database; stays 0 until the insert in Write is submitted.
		/// </summary>
		private int _O_No;
		
		private int _O_sourceStorage;
		
		private int _O_cacheStorage;
		
		private string _O_cacheComputer;
		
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
		/// Deferred references to the two Storage rows; they are loaded through the data context
		/// when .Entity is first read.
		/// </summary>
		private EntityRef<Storage> _sourceStorage;
		
		private EntityRef<Storage> _cacheStorage;

		#region 创建

		private bool serializing;


		public Cache()
		{
			this.Initialize();
		}

		#endregion

		#region 属性
		
		/// <summary>
		/// AutoSync.OnInsert copies the generated identity back into _O_No after submit, which is
		/// what lets Write audit the new row by its number.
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
				// Events fire and StatusModify is set only when the value really differs, so
				// assigning the same value leaves the record unmodified.
				if ((this._O_No != value))
				{
					this.SendPropertyChanging();
					this._O_No = value;
					this.SendPropertyChanged("O_No");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_sourceStorage", Storage="_O_sourceStorage", DbType="Int NOT NULL")]
		public int O_sourceStorage
		{
			get
			{
				return this._O_sourceStorage;
			}
			set
			{
				if ((this._O_sourceStorage != value))
				{
					this.SendPropertyChanging();
					this._O_sourceStorage = value;
					this.SendPropertyChanged("O_sourceStorage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_cacheStorage", Storage="_O_cacheStorage", DbType="Int NOT NULL")]
		public int O_cacheStorage
		{
			get
			{
				return this._O_cacheStorage;
			}
			set
			{
				if ((this._O_cacheStorage != value))
				{
					this.SendPropertyChanging();
					this._O_cacheStorage = value;
					this.SendPropertyChanged("O_cacheStorage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_cacheComputer", Storage="_O_cacheComputer", DbType="NVarChar(500) NOT NULL", CanBeNull=false)]
		public string O_cacheComputer
		{
			get
			{
				return this._O_cacheComputer;
			}
			set
			{
				if ((this._O_cacheComputer != value))
				{
					this.SendPropertyChanging();
					this._O_cacheComputer = value;
					this.SendPropertyChanged("O_cacheComputer");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_suser1", Storage="_O_suser1", DbType="NVarChar(100)")]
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
					this._O_suser1 = value;
					this.SendPropertyChanged("O_suser1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_suser2", Storage="_O_suser2", DbType="NVarChar(100)")]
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
					this._O_suser2 = value;
					this.SendPropertyChanged("O_suser2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_suser3", Storage="_O_suser3", DbType="NVarChar(100)")]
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
					this._O_suser3 = value;
					this.SendPropertyChanged("O_suser3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_suser4", Storage="_O_suser4", DbType="NVarChar(100)")]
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
					this._O_suser4 = value;
					this.SendPropertyChanged("O_suser4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_suser5", Storage="_O_suser5", DbType="NVarChar(100)")]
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
					this._O_suser5 = value;
					this.SendPropertyChanged("O_suser5");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_iuser1", Storage="_O_iuser1", DbType="Int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_iuser2", Storage="_O_iuser2", DbType="Int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_iuser3", Storage="_O_iuser3", DbType="Int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_iuser4", Storage="_O_iuser4", DbType="Int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_iuser5", Storage="_O_iuser5", DbType="Int")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CDMS_Cache_CDMS_Storage", Storage="_sourceStorage", ThisKey="O_sourceStorage", OtherKey="O_storno", IsForeignKey=true)]
		public Storage sourceStorage
		{
			get
			{
				// Gives a lazily loaded Storage this record's dBSource when it has none, so later
				// calls on it go to the same source.
				Storage temp = this._sourceStorage.Entity;
				if ((temp != null) && (temp.dBSource == null))
				{
					temp.dBSource = this.dBSource;
				}
				return temp;
			}
			set
			{
				Storage previousValue = this._sourceStorage.Entity;
				// Also runs when the reference was never loaded or assigned, so the first
				// assignment is handled even if it equals the default.
				if (((previousValue != value) 
							|| (this._sourceStorage.HasLoadedOrAssignedValue == false)))
				{
					// The assigned Storage is first passed through
					// dBSource.TranObjectToThisDBSource, and the result is what gets stored here.
					if (dBSource != null)
						value = (Storage)dBSource.TranObjectToThisDBSource(value);
					if (dBSource != null)
						dBSource.SaveObjectField(value, "O_storno", this, "O_sourceStorage");
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The old entity is cleared before the new one is assigned, which matches
						// how LINQ to SQL detaches the previous side of the association.
						this._sourceStorage.Entity = null;
					}
					this._sourceStorage.Entity = value;
					if ((value != null))
					{
						// Writes the key field directly, bypassing the O_sourceStorage setter, so
						// no separate change event is raised for the key. For example, assigning a
						// storage whose O_storno is 7 sets _O_sourceStorage to 7.
						this._O_sourceStorage = value.O_storno;
					}
					else
					{
						// A null storage leaves the key at 0.
						this._O_sourceStorage = default(int);
					}
					this.SendPropertyChanged("sourceStorage");
				}
			}
		}
		
		/// <summary>
		/// Same mechanism as sourceStorage, bound to O_cacheStorage through its own foreign key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CDMS_CacheStorage_CDMS_Storage", Storage="_cacheStorage", ThisKey="O_cacheStorage", OtherKey="O_storno", IsForeignKey=true)]
		public Storage cacheStorage
		{
			get
			{
				Storage temp = this._cacheStorage.Entity;
				if ((temp != null) && (temp.dBSource == null))
				{
					temp.dBSource = this.dBSource;
				}
				return temp;
			}
			set
			{
				Storage previousValue = this._cacheStorage.Entity;
				if (((previousValue != value) 
							|| (this._cacheStorage.HasLoadedOrAssignedValue == false)))
				{
					if (dBSource != null)
						value = (Storage)dBSource.TranObjectToThisDBSource(value);
					if (dBSource != null)
						dBSource.SaveObjectField(value, "O_storno", this, "O_cacheStorage");
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._cacheStorage.Entity = null;
					}
					this._cacheStorage.Entity = value;
					if ((value != null))
					{
						this._O_cacheStorage = value.O_storno;
					}
					else
					{
						this._O_cacheStorage = default(int);
					}
					this.SendPropertyChanged("cacheStorage");
				}
			}
		}
		#endregion

		#region 处理事件

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after a field has been written; it also marks the record modified whether or not
		/// any handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
			StatusModify = true;
		}
		
		/// <summary>
		/// Both references start unloaded, so the first read of either Storage goes through the
		/// data context.
		/// </summary>
		private void Initialize()
		{
			this._sourceStorage = default(EntityRef<Storage>);
			this._cacheStorage = default(EntityRef<Storage>);
		}

		#endregion

		#region 函数


		/// <summary>
		/// 保存实例到数据库中
		/// </summary>
		/// <returns></returns>
		public override bool Write()
		{
			// Held until the finally block, so the insert, submit and audit run as one unit and
			// the mutex is released even when an exception is thrown.
			dBSource.muxConsole.WaitOne();
			bool submitted = false;
			try
			{
				// A record to be inserted takes the insert path; otherwise an already stored
				// record with pending changes is updated through Modify, which runs while this
				// mutex is still held. If neither flag is set, the method does nothing and still
				// returns true.
				if (this.WriteDataBase)
				{
					dBSource.DContext.Cache.InsertOnSubmit(this);
					dBSource.DataBaseSubmit();
					submitted = true;
					// Must come after DataBaseSubmit, because O_No holds the generated key only
					// once the insert has been submitted.
					dBSource.NewAudit(enActionType.CacheCreate, this.O_No);
					StatusWriteToDB = true;
				}
				else if (this.ModifyDataBase)
					return this.Modify();
				return true;
			}
			catch (Exception ex)
			{
				// Withdraws the pending insert from the context, so a later submit does not try to
				// insert this row again.
				if (!submitted)
					dBSource.DContext.Cache.DeleteOnSubmit(this);
				else
					StatusWriteToDB = true;
				// In debug mode the full exception text, including the stack trace, is logged;
				// otherwise only the message.
				dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, this.dBSource.IsDebug ? ex.ToString() : ex.Message);
				return submitted;
			}
			finally
			{
				dBSource.muxConsole.ReleaseMutex();
			}
		}


		/// <summary>
		/// 从数据库中删除该实例
		/// </summary>
		/// <returns></returns>
		public override bool Delete()
		{
			dBSource.muxConsole.WaitOne();
			try
			{
				dBSource.DContext.Cache.DeleteOnSubmit(this);
				dBSource.DataBaseSubmit();
				// The audit text is built after the submit and contains this record's display
				// string and the name of the computer that did the deletion.
				dBSource.NewAudit(enActionType.CacheDelete, this.O_No, this.ToString + " 操作计算机:" + dBSource.ComputerName);
				return true;
			}
			catch (Exception ex)
			{
				// Re-queues the record for insertion to cancel the pending delete that failed.
				if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
					dBSource.DContext.Cache.InsertOnSubmit(this);
				dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
				return false;
			}
			finally
			{
				dBSource.muxConsole.ReleaseMutex();
			}
		}


		/// <summary>
		/// 修改数据库中的属性
		/// </summary>
		/// <returns></returns>
		public override bool Modify()
		{
			try
			{
				if (ModifyDataBase)
				{
					// RefreshMode.KeepChanges is passed to dBSource.DataBaseSubmit together with
					// the pending changes; the audit and StatusModifyToDB follow only if the
					// submit does not throw.
					dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
					dBSource.NewAudit(enActionType.CacheModify, this.O_No);
					StatusModifyToDB = true;
				}
				return true;
			}
			catch (Exception ex)
			{
				dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, ex.Message);
				return false;
			}
		}
		#endregion

		#region 通用属性和方法

		public string KeyWord
		{
			get
			{
				// Joins the source code, a fixed "CC" marker and the row number; for example, a
				// source code "A" and O_No 12 give "ACC12".
				return this.dBSource.DBSourceCode + "CC" + this.O_No;
			}
		}


		public string ToString
		{
			get
			{
				// Combines Code, which is the cache storage's KeyWord, with Description, which is
				// the cache computer name, through dBSource.ToStrings.
				return dBSource.ToStrings(Code, Description);
			}
		}

		/// <summary>
		/// 编码
		/// </summary>
		public string Code
		{
			get
			{
				return this.cacheStorage.KeyWord;
			}
		}

		/// <summary>
		/// 说明
		/// </summary>
		public string Description
		{
			get
			{
				return O_cacheComputer;
			}
		}


		/// <summary>
		/// 唯一ID，对于跟服务器交互起标识作用，禁止直接存取此属性
		/// </summary>
		public int ID
		{
			// Read-only alias of the identity key O_No.
			get { return this.O_No; }
		}

		#endregion	
	}

}
#pragma warning restore 1591
