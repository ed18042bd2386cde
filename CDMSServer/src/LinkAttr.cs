/*
 * Maps one row of dbo.CDMS_LinkAttr through LINQ to SQL: an identity key plus three integer
 * columns, the last of which is the foreign key behind the TempDefn association. Column setters
 * act only when the value differs, raising PropertyChanging before the store and PropertyChanged
 * after it, and the latter also sets StatusModify. Write and Delete hold dBSource.muxConsole for
 * the whole call. Write calls Modify inside that hold, and Modify takes no lock of its own.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Reflection;
using System.ComponentModel;
using CDMSServer.Properties;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MELNOVO.CDMS.Server
{
	[Table(Name="dbo.CDMS_LinkAttr")]
	public class LinkAttr : Table, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name goes to every PropertyChanging call, so
		/// listeners are not told which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);		
		
		private int _O_No;
		
		private int _O_ProjectNo;
		
		private int _O_ItemNo;

		private int _O_TempDefnNo;

		private EntityRef<TempDefn> _TempDefn;
		
		public LinkAttr()
		{
			Initialize();
		}

		/// <summary>
		/// The database assigns this value on insert and AutoSync copies it back after submit, so
		/// it is read after Write rather than set before it.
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
				if (this._O_No != value)
				{
					this.SendPropertyChanging();
					this._O_No = value;
					this.SendPropertyChanged("O_No");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_ProjectNo", DbType="Int NOT NULL")]
		public int O_ProjectNo
		{
			get
			{
				return this._O_ProjectNo;
			}
			set
			{
				if (this._O_ProjectNo != value)
				{
					this.SendPropertyChanging();
					this._O_ProjectNo = value;
					this.SendPropertyChanged("O_ProjectNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_ItemNo", DbType="Int NOT NULL")]
		public int O_ItemNo
		{
			get
			{
				return this._O_ItemNo;
			}
			set
			{
				if (this._O_ItemNo != value)
				{
					this.SendPropertyChanging();
					this._O_ItemNo = value;
					this.SendPropertyChanged("O_ItemNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_TempDefnNo", DbType="Int NOT NULL")]
		public int O_TempDefnNo
		{
			get
			{
				return this._O_TempDefnNo;
			}
			set
			{
				if (this._O_TempDefnNo != value)
				{
					// Once TempDefn is loaded or assigned, setting the key directly throws, so the
					// key and the association cannot disagree.
					if (this._TempDefn.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._O_TempDefnNo = value;
					this.SendPropertyChanged("O_TempDefnNo");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_LinkAttr_TempDefn", Storage="_TempDefn", ThisKey="O_TempDefnNo", IsForeignKey=true)]
		public TempDefn TempDefn
		{
			get
			{
				TempDefn bk = this._TempDefn.Entity;
				// A TempDefn loaded without a source is given this record's dBSource on first
				// read.
				if (bk != null && bk.dBSource == null)
				{
					bk.dBSource = this.dBSource;					
				}	
				return bk;
			}
			set
			{
				TempDefn previousValue = this._TempDefn.Entity;
				if (((previousValue != value) 
							|| (this._TempDefn.HasLoadedOrAssignedValue == false)))
				{									
					if (this.dBSource != null)
					{
						// The translated object, not the argument, is what gets stored and
						// supplies the key.
						value = (TempDefn) (this.dBSource.TranObjectToThisDBSource(value));
					}
					
					if (this.dBSource != null)
					{	
						this.dBSource.SaveObjectField(value, "DefnID", this, "O_TempDefnNo");						
					}	
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TempDefn.Entity = null;
					}
                    this._TempDefn.Entity = value;
                    if (value != null)
                    {
                        // Writes the field directly, because the O_TempDefnNo setter would now
                        // throw since the EntityRef has a value. For example, assigning a TempDefn
                        // with DefnID 7 sets the key to 7, and assigning null sets it to 0.
                        this._O_TempDefnNo = value.DefnID;	
                    }
                    else
                    {
                        this._O_TempDefnNo = default(int);
                    }					
					
                    this.SendPropertyChanged("TempDefn");
				}
			}
		}

		#region INotifyPropertyChanging Members

		public event PropertyChangingEventHandler PropertyChanging;
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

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
            // Runs even when nobody listens, so every effective setter change marks the record
            // modified.
            StatusModify = true;
		}

        private void Initialize()
        {
            this._TempDefn = default(EntityRef<TempDefn>);            
        }

		/// <summary>
		/// 将实体写入数据库：新记录插入，已修改的记录提交修改
		/// </summary>
		public override bool Write()
		{
			// The finally block releases the mutex on every path, including the early return when
			// IsWriteToDataBase is false.
			dBSource.muxConsole.WaitOne();
			try
			{
				if (!dBSource.IsWriteToDataBase)
					return false;
				
				// WriteDataBase is checked first, so a record that qualifies for both is inserted
				// and Modify is not called.
				if (WriteDataBase)
				{
					dBSource.DContext.LinkAttr.InsertOnSubmit(this);
					dBSource.DataBaseSubmit();
					StatusWriteToDB = true;					
				}
				else if (ModifyDataBase)
				{
                    return Modify();
				}
				return true;
			}		
			catch(Exception E)
			{
				// The queued insert is turned into a pending delete on the same context, and the
				// error is logged with the class and method names.
				dBSource.DContext.LinkAttr.DeleteOnSubmit(this);
				dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + 
					MethodBase.GetCurrentMethod().Name,Resources.RsInsertSQLErr, E.Message);
			
				return false;
			}
			finally
			{
				dBSource.muxConsole.ReleaseMutex();
			}
		}

		
		/// <summary>
		/// 删除数据库中记录
		/// </summary>
		public override bool Delete()
		{
			dBSource.muxConsole.WaitOne();
			try
			{								
				// A record whose StatusRead is false is not deleted, and the method still reports
				// success.
				if(!StatusRead)
				{
					return true;
				}

				dBSource.DContext.LinkAttr.DeleteOnSubmit(this);
				dBSource.DataBaseSubmit();

				return true;	
			}
			catch(Exception E)
			{
				// Re-queues the entity as an insert on failure, mirroring Write's catch.
				dBSource.DContext.LinkAttr.InsertOnSubmit(this);
				dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + 
					MethodBase.GetCurrentMethod().Name,Resources.RsDeleteSQLErr, E.Message);
				return false;
			}
			finally
			{
				dBSource.muxConsole.ReleaseMutex();
			}

		}

		/// <summary>
		/// 将实体的修改提交到数据库
		/// </summary>
		public override bool Modify()
		{
			try
			{
				if (ModifyDataBase)
				{					
					dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
					// Set only after the submit returns without throwing.
					StatusModifyToDB = true;
				}				
				return true;
			}
			catch(Exception E)
			{
				dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + 
					MethodBase.GetCurrentMethod().Name,Resources.RsUpDateSQLErr, E.Message);
				return false;
			}
		}		
	}
}
