/*
 * Maps one row of the dbo.CDMS_Object table for LINQ to SQL, with column setters that raise change
 * events so the data context can track edits. The template and creator association properties hand
 * their linked entity this object's dBSource and copy its key into the matching foreign-key
 * column. Write, Delete and the workflow lookup all hold dBSource.muxConsole while they use the
 * shared data context; Modify takes no lock itself, but when reached from Write it runs inside
 * Write's lock. Attribute data and the workflow list are built on first access and then kept on
 * the instance.
 */
#pragma warning disable 1591

namespace MELNOVO.CDMS.Server
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_Object")]
	public class CDMSObject : global::MELNOVO.CDMS.Server.Table, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is passed on every changing event, so
		/// listeners learn which property changed only from the later changed event.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Identity key filled by the database; AutoSync.OnInsert copies the generated value back
		/// after the insert is submitted, so before Write succeeds it is 0.
		/// </summary>
		private int _O_No;
		
		private int _O_CreaterNo;
		
		private System.DateTime _O_CreateDate;
		
		private enCDMSObjectStatus _O_ObjectStatus;
		
		private int _O_TempDefnNo;
		
		private EntityRef<TempDefn> _TempDefn;
		
		private EntityRef<User> _User;
	
		public CDMSObject()
		{
			this.Initialize();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_No", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int O_No
		{
			get
			{
				return this._O_No;
			}
			set
			{
				// Events fire only when the value really differs, so assigning the current value
				// leaves the entity unmarked and it is not included in the next update; the other
				// column setters follow the same rule.
				if ((this._O_No != value))
				{
					this.SendPropertyChanging();
					this._O_No = value;
					this.SendPropertyChanged("O_No");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_CreaterNo", Storage="_O_CreaterNo", DbType="Int NOT NULL")]
		public int O_CreaterNo
		{
			get
			{
				return this._O_CreaterNo;
			}
			set
			{
				if ((this._O_CreaterNo != value))
				{
					this.SendPropertyChanging();
					this._O_CreaterNo = value;
					this.SendPropertyChanged("O_CreaterNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_CreateDate", Storage="_O_CreateDate", DbType="DateTime NOT NULL")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_ObjectStatus", Storage="_O_ObjectStatus", DbType="Int NOT NULL")]
		public enCDMSObjectStatus O_ObjectStatus
		{
			get
			{
				return this._O_ObjectStatus;
			}
			set
			{
				if ((this._O_ObjectStatus != value))
				{
					this.SendPropertyChanging();
					this._O_ObjectStatus = value;
					this.SendPropertyChanged("O_ObjectStatus");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_TempDefnNo", Storage="_O_TempDefnNo", DbType="Int NOT NULL")]
		public int O_TempDefnNo
		{
			get
			{
				return this._O_TempDefnNo;
			}
			set
			{
				if ((this._O_TempDefnNo != value))
				{
					this.SendPropertyChanging();
					this._O_TempDefnNo = value;
					this.SendPropertyChanged("O_TempDefnNo");
				}
			}
		}
		
        /// <summary>
        /// No OtherKey is given, so O_TempDefnNo is matched against the primary key of TempDefn.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CDMS_Object_CDMS_TempDefn", Storage="_TempDefn", ThisKey="O_TempDefnNo", IsForeignKey=true)]
		public TempDefn tempDefn
		{
			get
			{
				// Reading Entity loads the template on first access when the context tracks this
				// object; a loaded template without a source is given this one, so its own lookups
				// use the same connection.
				TempDefn result = this._TempDefn.Entity;
                if (result != null)
                {
                    if (result.dBSource == null)
                    {
                        result.dBSource = this.dBSource;
                    }
                }
                return result;
			}
			set
			{
				TempDefn previousValue = this._TempDefn.Entity;
                // The second test lets an assignment through even when it equals the current value
                // if nothing was loaded or assigned yet, for example setting null on a reference
                // never read.
                if (((previousValue != value) 
							|| (this._TempDefn.HasLoadedOrAssignedValue == false)))
				{
                    if (this.dBSource != null)
                    {
                        // The value is replaced by what TranObjectToThisDBSource returns for this
                        // source, and that result is what gets linked and whose DefnID is copied
                        // below.
                        value = (TempDefn)this.dBSource.TranObjectToThisDBSource(value);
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
					if ((value != null))
					{
						// The backing field is written directly, bypassing the O_TempDefnNo setter
						// so no second pair of events fires; a template with DefnID 12 sets the
						// column to 12, and null sets it to 0.
						_O_TempDefnNo = value.DefnID;
					}
					else
					{
						_O_TempDefnNo = default(int);
					}
					this.SendPropertyChanged("TempDefn");
				}
			}
		}
		
        /// <summary>
        /// Links O_CreaterNo in this row to O_userno in the user table.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_CDMS_Object_CDMS_User", Storage="_User", ThisKey="O_CreaterNo", OtherKey="O_userno", IsForeignKey=true)]
		public User Creater
		{
			get
			{
                User result = this._User.Entity;
                if (result != null)
                {
                    if (result.dBSource == null)
                    {
                        result.dBSource = this.dBSource;
                    }
                }
                return result;
			}
			set
			{
				User previousValue = this._User.Entity;
                if (((previousValue != value) 
							|| (this._User.HasLoadedOrAssignedValue == false)))
				{
                    if (this.dBSource != null)
                    {
                        value = (User)this.dBSource.TranObjectToThisDBSource(value);
                    }
                    if (this.dBSource != null)
                    {
                        this.dBSource.SaveObjectField(value, "O_userno", this, "O_CreaterNo");
                    }
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._User.Entity = null;
					}
					this._User.Entity = value;
					if ((value != null))
					{
						// The creator key follows the assigned user in the same way: O_userno 5
						// sets O_CreaterNo to 5, and null sets 0.
						_O_CreaterNo = value.O_userno;
					}
					else
					{
						_O_CreaterNo = default(int);
					}
					this.SendPropertyChanged("Creater");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised before a field changes so a change tracker can record the object before the new
		/// value is stored.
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
		}
		
		/// <summary>
		/// Both references start empty and unloaded, so HasLoadedOrAssignedValue stays false until
		/// the first read or assignment.
		/// </summary>
		private void Initialize()
		{
			this._TempDefn = default(EntityRef<TempDefn>);
			this._User = default(EntityRef<User>);
		}

        #region Operator
        /// <summary>
        /// Inserts the row when WriteDataBase is set, otherwise updates through Modify when
        /// ModifyDataBase is set; it returns true whenever the source is logged in and writing is
        /// enabled, even if neither flag is set.
        /// </summary>
        public override bool Write()
        {
            // The lock is taken before the try, so the finally releases it only once it is held.
            if (dBSource == null) return false;
            dBSource.muxConsole.WaitOne();
            try
            {
                if ((dBSource != null) && (dBSource.IsLogin) && (dBSource.IsWriteToDataBase))
                {
                    if (this.WriteDataBase)
                    {
                        dBSource.DContext.CDMSObject.InsertOnSubmit(this);
                        dBSource.DataBaseSubmit();
                        // Set only after the submit returned without throwing.
                        this.StatusWriteToDB = true;
                    }
                    else
                    {
                        if (this.ModifyDataBase)
                            this.Modify();
                    }
                    return true;
                }
                return false;
            }
            catch (System.Exception e)
            {
                // Calling DeleteOnSubmit on an entity still pending insert withdraws that insert,
                // so a later submit does not retry the failed row.
                dBSource.DContext.CDMSObject.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Removes the row first and its attribute data afterwards; reading AttrDataList here
        /// builds the list if it was not yet cached.
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.CDMSObject.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                //删除属性数据
                if (AttrDataList != null)
                {
                    AttrDataList.Delete();
                } 
                return true;
            }
            catch (System.Exception e)
            {
                // Re-adding the entity cancels its pending delete in the context before the error
                // is logged and false returned.
                dBSource.DContext.CDMSObject.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// Submits column changes only when ModifyDataBase is set, then saves attribute data when
        /// that list reports changes, whatever the flag; any exception is logged and turned into
        /// false.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (this.ModifyDataBase)
                {
                    // KeepChanges is the LINQ to SQL refresh mode that keeps this object's changed
                    // values and takes the others from the database when resolving conflicts.
                    dBSource.DataBaseSubmit(System.Data.Linq.RefreshMode.KeepChanges);
                    this.StatusModifyToDB = true;
                }
                //保存属性数据
                if (AttrDataList.IsModify() && (AttrDataList != null)) AttrDataList.SaveData();
                return true;
            }
            catch (System.Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, e.Message);
                return false;
            }
        }
        #endregion

        #region Attribute
        /// <summary>
        /// 获取CDMSObject唯一的关键字
        /// </summary>
        public string KeyWord
		{
			get
			{
				// Joins the source code, the fixed text "CB" and the row number: source code "S1"
				// with O_No 57 gives "S1CB57".
				return dBSource.DBSourceCode + "CB" + O_No;
			}
		}
		/// <summary>
		/// 获取CDMSObject的显示字符
		/// </summary>
		public string ToString
		{
			get
			{
				// Formatting of code and description is left to dBSource.
				return dBSource.ToStrings(this.Code, this.Description);
			}
		}
        /// <summary>
        /// 获取CDMSObject的编码
        /// </summary>
        public string Code
        {
            get
            {
                // With no template linked both Code and Description fall back to an empty string.
                if (tempDefn != null)
                    return tempDefn.Attr_Name;
                else
                    return "";
            }
        }
        /// <summary>
        /// 获取CDMSObject的描述
        /// </summary>
        public string Description
        {
            get
            {
                if (tempDefn != null)
                    return tempDefn.Description;
                else
                    return "";
            }
        }
        /// <summary>
        /// 获取CDMSObject的数据库ID
        /// </summary>
        public int ID
        {
            get
            {
                return O_No;
            }
        }
        /// <summary>
		/// 获取CDMSObject的属性数据
		/// </summary>
		private AttrDataList mAttrDataList = null;
		public AttrDataList AttrDataList
        {
            get
            {
                // Built once from this object and its template at that moment; linking another
                // template later does not rebuild the list.
                if (mAttrDataList == null)
                {
                    mAttrDataList = new AttrDataList(this, this.tempDefn);
                }
                return mAttrDataList;
            }
        }
		/// <summary>
		/// 获取CDMSObject的指定属性
		/// </summary>
		/// <param name="keyWord">属性的关健字</param>
		/// <returns>属性数据</returns>
        public AttrData GetAttrDataByKeyWord(string keyWord)
        {
            // Only the argument is upper-cased, so "title" becomes "TITLE" and is compared exactly
            // with each attribute template's KeyWord; the first match is returned, or null when
            // none matches.
            keyWord = keyWord.ToUpper();
            if (this.AttrDataList != null)
            {
                foreach (AttrData attrData in this.AttrDataList)
                {
                    if (attrData.TempDefn.KeyWord == keyWord)
                    {
                        return attrData;
                    }
                }
            }
            return null;
        }
		/// <summary>
		/// 执行数据定义中的表达式
		/// </summary>
		/// <param name="expression">表达式</param>
		/// <param name="keywordValueList">公式传入参数关镙宇值表</param>
		/// <returns>文件定义中表达式的结果</returns>
        public string[] ExcuteDefnExpression(string expression, System.Collections.Hashtable keywordValueList)
        {
            // This object fills the object slot of the shared evaluator, the three other context
            // slots stay null, and the table supplies keyword values for the formula.
            return dBSource.ExcuteDefnExpression(null, null,null, this, expression, keywordValueList);
        }
		/// <summary>
		/// 执行数据定义中的表达式
		/// </summary>
		/// <param name="expression">表达式</param>
		/// <returns>文件定义中表达式的结果</returns>
        public string[] ExcuteDefnExpression(string expression)
        {
            // Same evaluation with no keyword value table.
            return dBSource.ExcuteDefnExpression(null, null, null,this, expression, null);
        }

        #endregion

        #region ASSOC
        /// <summary>
        /// Marks that the workflow query has run; it is set even when the query threw, so a failed
        /// lookup is not repeated and the list stays null.
        /// </summary>
        private bool bFindWorkFlow = false; 
		private List<WorkFlow> mWorkFlowList;
		public List<WorkFlow> WorkFlowList
        {
            get
            {
                if (!bFindWorkFlow)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Pairs every workflow with every attachment and keeps those of the
                        // workflow-to-object type whose O_inote is the workflow number and
                        // O_inote1 this row's number, ordered by workflow number; a workflow
                        // attached twice appears twice.
                        mWorkFlowList = (from WF in dBSource.DContext.WorkFlow
                                         from AT in dBSource.DContext.Attach
                                         where AT.O_typeno == enAttachFileType.WorkFlowAttachCDMSObject
                                         && AT.O_inote == WF.O_WorkFlowno && AT.O_inote1 == O_No
                                         orderby WF.O_WorkFlowno
                                         select WF).ToList();
                        if (mWorkFlowList != null)
                        {
                            foreach (var item in mWorkFlowList)
                            {
                                // Each workflow gets this source so its own lazy members query the
                                // same connection.
                                item.dBSource = this.dBSource;
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                    bFindWorkFlow = true;
                }
                return mWorkFlowList;
            }
        }
        public CDMSObjectList cobjectList = null;
        #endregion
    }
    #pragma warning restore 1591
}
#pragma warning restore 1591
