/*
 * Maps one row of the cache document table: a document (O_docNo) held in the cache storage
 * numbered O_cacheNo, plus an O_upDate flag. The document is a LINQ to SQL association. The cache
 * storage is not mapped; it is looked up on demand through dBSource and kept in a private field.
 * Saving, deleting and modifying follow the same steps as the cache record: submit through
 * dBSource's context, add an audit entry, and log and return false on failure. Display strings and
 * a cached full file path are built from the storage and the document.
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
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_CacheDoc")]
	[global::System.Serializable()]
	public class CacheDoc : Table , INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument object with no property name, reused for every changing event.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _O_No;
		
		private int _O_cacheNo;
		
		private int _O_docNo;
		
		private bool _O_upDate;
		
		private EntityRef<Doc> _Doc;

		/// <summary>
		/// Not mapped to a column; it holds the Storage looked up for O_cacheNo or assigned through
		/// cacheStorage.
		/// </summary>
		private Storage mcacheStorage;

		#region 创建

		public CacheDoc()
		{
			this.Initialize();
		}
		#endregion

		#region 属性
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_cacheNo", Storage="_O_cacheNo", DbType="Int NOT NULL")]
		public int O_cacheNo
		{
			get
			{
				return this._O_cacheNo;
			}
			set
			{
				if ((this._O_cacheNo != value))
				{
					this.SendPropertyChanging();
					this._O_cacheNo = value;
					this.SendPropertyChanged("O_cacheNo");
				}
			}
		}

        /// <summary>
        /// The getter loads the Storage through dBSource.GetStorageByID only while nothing is held
        /// and the number is above 0, then reuses the held object.
        /// </summary>
        public Storage cacheStorage { 
            get{ 
                  if (mcacheStorage==null && _O_cacheNo>0)
                  {
                      mcacheStorage = dBSource.GetStorageByID(_O_cacheNo);
                  }
                  return mcacheStorage;
            } 
            // The key is set through the O_cacheNo setter, so change events fire and the record is
            // marked modified. Null stores 0. The held object changes only here; assigning
            // O_cacheNo alone leaves a loaded mcacheStorage as it is.
            set
            {
                mcacheStorage = value;
                if (mcacheStorage == null)
                    this.O_cacheNo = 0;
                else
                    this.O_cacheNo = mcacheStorage.O_storno;
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_docNo", Storage="_O_docNo", DbType="Int NOT NULL")]
		public int O_docNo
		{
			get
			{
				return this._O_docNo;
			}
			set
			{
				if ((this._O_docNo != value))
				{
					this.SendPropertyChanging();
					this._O_docNo = value;
					this.SendPropertyChanged("O_docNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_upDate", Storage="_O_upDate", DbType="Bit NOT NULL")]
		public bool O_upDate
		{
			get
			{
				return this._O_upDate;
			}
			set
			{
				if ((this._O_upDate != value))
				{
					this.SendPropertyChanging();
					this._O_upDate = value;
					this.SendPropertyChanged("O_upDate");
				}
			}
		}
		
		/// <summary>
		/// The document reference joins O_docNo to the document's O_itemno.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CDMS_CacheDoc_CDMS_Doc", Storage="_Doc", ThisKey="O_docNo", OtherKey="O_itemno", IsForeignKey=true)]
		public Doc Doc
		{
			get
			{
				Doc temp = this._Doc.Entity;
				if ((temp != null) && (temp.dBSource == null))
				{
					temp.dBSource = this.dBSource;
				}
				return temp;
			}
			set
			{
				// Same update steps as the storage associations on the cache record: pass the
				// value through dBSource, swap the entity, then copy O_itemno into _O_docNo
				// directly, or 0 for null.
				Doc previousValue = this._Doc.Entity;
				if (((previousValue != value) 
							|| (this._Doc.HasLoadedOrAssignedValue == false)))
				{
					if (dBSource != null)
						value = (Doc)dBSource.TranObjectToThisDBSource(value);
					if (dBSource != null)
						dBSource.SaveObjectField(value, "O_itemno", this, "O_docNo");
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Doc.Entity = null;
					}
					this._Doc.Entity = value;
					if ((value != null))
					{
						this._O_docNo = value.O_itemno;
					}
					else
					{
						this._O_docNo = default(int);
					}
					this.SendPropertyChanged("Doc");
				}
			}
		}
		#endregion

		#region 事件处理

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
		/// Every property change sets StatusModify, whether or not any handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
			StatusModify = true;
		}
		
		private void Initialize()
		{
			this._Doc = default(EntityRef<Doc>);
		}
		#endregion

		#region 函数
		/// <summary>
		/// 将实例保存到数据库
		/// </summary>
		public override bool Write()
		{
			// Held until the finally block, so the insert, submit and audit run as one unit and
			// the mutex is released even when an exception is thrown.
			dBSource.muxConsole.WaitOne();
			try
			{
				if (this.WriteDataBase)
				{
					dBSource.DContext.CacheDoc.InsertOnSubmit(this);
					dBSource.DataBaseSubmit();
					// Comes after the submit so that the audit gets the identity value filled in
					// by the insert.
					dBSource.NewAudit(enActionType.CacheDocCreate, this.O_No);
					StatusWriteToDB = true;
				}
				else if (this.ModifyDataBase)
					return this.Modify();
				return true;
			}
			catch (Exception ex)
			{
				// Withdraws the pending insert so it is not submitted again later.
				if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
					dBSource.DContext.CacheDoc.DeleteOnSubmit(this);
				dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, this.dBSource.IsDebug ? ex.ToString() : ex.Message);
				return false;
			}
			finally
			{
				dBSource.muxConsole.ReleaseMutex();
			}
		}


		/// <summary>
		/// 从数据库中删除该实例
		/// </summary>
		public override bool Delete()
		{
			dBSource.muxConsole.WaitOne();
			try
			{
				dBSource.DContext.CacheDoc.DeleteOnSubmit(this);
				dBSource.DataBaseSubmit();
				dBSource.NewAudit(enActionType.CacheDocDelete, this.O_No, this.ToString + " 操作计算机:" + dBSource.ComputerName);
				return true;
			}
			catch (Exception ex)
			{
				// Re-queues the record for insertion to cancel the failed pending delete.
				if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
					dBSource.DContext.CacheDoc.InsertOnSubmit(this);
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
		public override bool Modify()
		{
			try
			{
				if (ModifyDataBase)
				{
					dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
					dBSource.NewAudit(enActionType.CacheDocModify, this.O_No);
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
				// Source code, a fixed "CD" marker and the row number; for example, "A" and 5 give
				// "ACD5".
				return this.dBSource.DBSourceCode + "CD" + this.O_No;
			}
		}


		public string ToString
		{
			get
			{
				// Any exception from the storage or document lookup, for instance when either is
				// null, makes the display string empty.
				try
				{
					return dBSource.ToStrings(this.cacheStorage.ToString, this.Doc.ToString);
				}
				catch
				{
					return "";
				}
			}
		}

		/// <summary>
		/// 编码
		/// </summary>
		public string Code
		{
			get
			{
				if (null != this.cacheStorage)
				{

					return this.cacheStorage.ToString;
				}
				else
				{
					return "";
				}

			}
		}

		/// <summary>
		/// 说明
		/// </summary>
		public string Description
		{
			get
			{
				if (null != this.Doc)
				{
					return this.Doc.ToString;
				}
				else
				{
					return "";
				}
			}
		}


		/// <summary>
		/// 唯一ID，对于跟服务器交互起标识作用，禁止直接存取此属性
		/// </summary>
		public int ID
		{
			get { return this.O_No; }
		}

        private string mFullPathFile;
        public string FullPathFile
        {
            get
            {
                // Computed on the first read and then kept. An empty string is also kept, so the
                // path is not rebuilt even if the document or storage becomes available later.
                if (mFullPathFile == null)
                {
                    mFullPathFile = "";
                    if (cacheStorage != null && Doc != null && Doc.Project != null && !string.IsNullOrEmpty(Doc.O_filename))
                    {
                        // O_path is joined to the project code without a separator, so it must
                        // already end in one. For example, "D:\cache\" + "P01" + "\" + "a.dwg"
                        // gives "D:\cache\P01\a.dwg".
                        mFullPathFile = cacheStorage.O_path + Doc.Project.O_projectcode + "\\" + this.Doc.O_filename;
                    }
                }
                return mFullPathFile;
            }
        }
		#endregion
	}

}
#pragma warning restore 1591
