#pragma warning disable 1591

namespace MELNOVO.CDMS.Server
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;
	using MELNOVO.CDMS.Common;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_Acce")]
	[Serializable]
	public partial class Acce : MELNOVO.CDMS.Server.Table, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private enObjectType _O_objtype;
		
		private int _O_objno;
		
		private int _O_objno2;

		private int _O_WorkFlowno;

		private int _O_stateno;

		private enUserGroupMeberType _O_memtype;
		
		private int _O_memberno;
		
		private int _O_mask;

		private int oldmask;

		private Group mgroup;
		private User muser;

		#region 扩展属性
		public Group group
		{
			get 
			{
				if ((mgroup == null) && (this.O_memtype == enUserGroupMeberType.UserGroup))
				{
					mgroup = dBSource.GetGroupByID(this.O_memberno);
				}
				return mgroup;
			}
			set { mgroup = value; }
		}

		public User user
		{
			get
			{
				if ((muser == null )&& (this.O_memtype == enUserGroupMeberType.User))
				{
					muser = dBSource.GetUserByID(this.O_memberno);
				}
				return muser; 
			}
			set { muser = value; }
		}
		#endregion 

		public Acce()
		{
			OnCreated();
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_objtype", Storage = "_O_objtype", DbType = "Int NOT NULL", IsPrimaryKey = true)]
		public enObjectType O_objtype
		{
			get
			{
				return this._O_objtype;
			}
			set
			{
				if ((this._O_objtype != value))
				{
					this.OnO_objtypeChanging(value);
					this.SendPropertyChanging();
					this._O_objtype = value;
					this.SendPropertyChanged("O_objtype");
					this.OnO_objtypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_objno", Storage="_O_objno", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
					this.OnO_objnoChanging(value);
					this.SendPropertyChanging();
					this._O_objno = value;
					this.SendPropertyChanged("O_objno");
					this.OnO_objnoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_objno2", Storage="_O_objno2", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int O_objno2
		{
			get
			{
				return this._O_objno2;
			}
			set
			{
				if ((this._O_objno2 != value))
				{
					this.OnO_objno2Changing(value);
					this.SendPropertyChanging();
					this._O_objno2 = value;
					this.SendPropertyChanged("O_objno2");
					this.OnO_objno2Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_WorkFlowno", Storage = "_O_WorkFlowno", DbType = "Int NOT NULL", IsPrimaryKey = true)]
		public int O_WorkFlowno
		{
			get
			{
				return this._O_WorkFlowno;
			}
			set
			{
				if ((this._O_WorkFlowno != value))
				{
					this.OnO_WorkFlownoChanging(value);
					this.SendPropertyChanging();
					this._O_WorkFlowno = value;
					this.SendPropertyChanged("O_WorkFlowno");
					this.OnO_WorkFlownoChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_stateno", Storage = "_O_stateno", DbType = "Int NOT NULL", IsPrimaryKey = true)]
		public int O_stateno
		{
			get
			{
				return this._O_stateno;
			}
			set
			{
				if ((this._O_stateno != value))
				{
					this.OnO_statenoChanging(value);
					this.SendPropertyChanging();
					this._O_stateno = value;
					this.SendPropertyChanged("O_stateno");
					this.OnO_statenoChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_memtype", Storage="_O_memtype", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public enUserGroupMeberType O_memtype
		{
			get
			{
				return this._O_memtype;
			}
			set
			{
				if ((this._O_memtype != value))
				{
					this.OnO_memtypeChanging(value);
					this.SendPropertyChanging();
					this._O_memtype = value;
					this.SendPropertyChanged("O_memtype");
					this.OnO_memtypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_memberno", Storage="_O_memberno", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int O_memberno
		{
			get
			{
				return this._O_memberno;
			}
			set
			{
				if ((this._O_memberno != value))
				{
					this.OnO_membernoChanging(value);
					this.SendPropertyChanging();
					this._O_memberno = value;
					this.SendPropertyChanged("O_memberno");
					this.OnO_membernoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name = "o_mask", Storage="_O_mask", DbType="Int NOT NULL", UpdateCheck = UpdateCheck.Never)]
		public int O_mask
		{
			get
			{
				if (this._O_mask<0)
				{
					this._O_mask = 32;
				}
				return this._O_mask;
			}
			set
			{
				if ((this._O_mask != value))
				{
					this.OnO_maskChanging(value);
					this.SendPropertyChanging();
					this.oldmask = this._O_mask;
					this._O_mask = value;
					if (this._O_mask < 0)
					{
						this._O_mask = 32;

					}
					this.SendPropertyChanged("O_mask");
					this.OnO_maskChanged();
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
			StatusModify = true;//全部进行回写
		}

		public override Boolean Write()
		{
			dBSource.muxConsole.WaitOne();
			try
			{
				if (!dBSource.IsWriteToDataBase) return false;
				if (WriteDataBase)
				{
					
					dBSource.DContext.Acce.InsertOnSubmit(this);
					dBSource.DataBaseSubmit();
					dBSource.NewAudit(enActionType.AcceCreate, this.O_objno, this.O_objno2 + " " + this.O_memtype + " " + this.O_memberno + " " + this.O_mask);
					UpdateServer();
					StatusWriteToDB = true;
				}
				else if (ModifyDataBase)
				{
					return Modify();
				}
				return true;
			}
			catch (Exception e)
			{
				if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
					dBSource.DContext.Acce.DeleteOnSubmit(this);
				dBSource.CDMSLog(enLogLevel.Debug, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, e.Message + " " + this._O_objno + " " + this.O_objno2 + " " + this.O_WorkFlowno + " " + this.O_stateno + " " + this._O_memberno + " " + this._O_memtype);
				return false;
			}
			finally
			{
				dBSource.muxConsole.ReleaseMutex();
			}
		}

		public override Boolean Delete()
		{
			dBSource.muxConsole.WaitOne();
			try
			{
				dBSource.DContext.Acce.DeleteOnSubmit(this);
				dBSource.DataBaseSubmit();
				dBSource.NewAudit(enActionType.AcceDelete, this.O_objno, this.O_objno2 + " " + this.O_memtype + " " + this.O_memberno + " " + this.O_mask);
				UpdateServer();
				StatusDeleteToDB = true;
				return true;
			}
			catch (Exception e)
			{
				if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
					dBSource.DContext.Acce.InsertOnSubmit(this);
				dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, dBSource.IsDebug ? e.ToString() : e.Message);
				return false;
			}
			finally
			{
				dBSource.muxConsole.ReleaseMutex();
			}
		}

		private void UpdateServer()
		{
			try
			{
				if (dBSource.RemoteShareDBSource != null)
				{
					dBSource.UpdateServerData(this._O_objno);
				}
			}
			catch { }
		}

		public override Boolean Modify()
		{
			try
			{
				if (this.ModifyDataBase)
				{
					dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
					StatusModifyToDB = true;
				}
				return true;
			}
			catch (Exception e)
			{
				dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, e.Message);
				return false;
			}
		}
		#region Changed Handlers
		partial void OnCreated();
		partial void OnO_objtypeChanging(enObjectType value);
		partial void OnO_objtypeChanged();
		partial void OnO_objnoChanging(int value);
		partial void OnO_objnoChanged();
		partial void OnO_objno2Changing(int value);
		partial void OnO_objno2Changed();
		partial void OnO_WorkFlownoChanging(int value);
		partial void OnO_WorkFlownoChanged();
		partial void OnO_statenoChanging(int value);
		partial void OnO_statenoChanged();
		partial void OnO_memtypeChanging(enUserGroupMeberType value);
		partial void OnO_memtypeChanged();
		partial void OnO_membernoChanging(int value);
		partial void OnO_membernoChanged();
		partial void OnO_maskChanging(int value);
		partial void OnO_maskChanged();
		#endregion
	}

}
#pragma warning restore 1591
