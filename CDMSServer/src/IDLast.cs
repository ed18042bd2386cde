/*
 * Maps one row of dbo.CDMS_IDLast through LINQ to SQL and saves, deletes or updates it through the
 * shared dBSource context. Each property setter raises PropertyChanging and PropertyChanged only
 * when the value really differs, and that same path sets StatusModify. Write and Delete take
 * dBSource.muxConsole before touching the shared DataContext and release it in finally, so they
 * never run against the context at the same time. Modify relies on its caller for that lock.
 * Failures are logged through CDMSLog and reported as false rather than thrown.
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

	/// <summary>
	/// The primary key is the pair O_type and O_context, so rows with the same type but a different
	/// context are separate records; O_first and O_last are plain data columns.
	/// </summary>
	[Serializable]
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_IDLast")]
	public class IDLast : Table, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance is passed for every property, so PropertyChanging never says which
		/// property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _O_type;
		
		private int _O_context;
		
		private int _O_first;
		
		private int _O_last;
		
		#region 构造函数
		public IDLast()
		{
		}
		#endregion
			
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_type", Storage="_O_type", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int O_type
		{
			get
			{
				return this._O_type;
			}
			set
			{
				// Assigning the current value raises no events and leaves StatusModify as it was.
				if ((this._O_type != value))
				{
                    this.SendPropertyChanging();
					this._O_type = value;
                    this.SendPropertyChanged("O_type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_context", Storage="_O_context", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int O_context
		{
			get
			{
				return this._O_context;
			}
			set
			{
				if ((this._O_context != value))
				{
                    this.SendPropertyChanging();
					this._O_context = value;
                    this.SendPropertyChanged("O_context");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_first", Storage="_O_first", DbType="Int NOT NULL")]
		public int O_first
		{
			get
			{
				return this._O_first;
			}
			set
			{
				if ((this._O_first != value))
				{
                    this.SendPropertyChanging();
					this._O_first = value;
                    this.SendPropertyChanged("O_first");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="o_last", Storage="_O_last", DbType="Int NOT NULL")]
		public int O_last
		{
			get
			{
				return this._O_last;
			}
			set
			{
				if ((this._O_last != value))
				{
                    this.SendPropertyChanging();
					this._O_last = value;
                    this.SendPropertyChanged("O_last");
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
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
#pragma warning disable 612, 618   
            // Set after the event whether or not anyone listens; the status flags are marked
            // obsolete, so warnings 612 and 618 are silenced around them.
            StatusModify=true;
#pragma warning restore 612, 618
        }

        /// <summary>
        /// 添加记录
        /// </summary>
        public override bool Write()
        {
            // Taken before the IsWriteToDataBase check; the finally block releases it on every
            // path, including that early return false.
            dBSource.muxConsole.WaitOne();
            try
            {
                // When writing is switched off the context is not touched and the caller gets
                // false, not an error.
                if (!dBSource.IsWriteToDataBase)
                {
                    return false;
                }                          

                // Insert takes precedence over update; if neither WriteDataBase nor ModifyDataBase
                // is set, nothing is submitted and the result is still true.
                if (WriteDataBase)
                {
                    dBSource.DContext.IDLast.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
#pragma warning disable 612, 618   
                    StatusWriteToDB = true;
#pragma warning restore 612, 618
                }
                else if (ModifyDataBase)
                {
                    // Runs under the mutex this method already holds.
                    return Modify();
                }
                return true;
            }
            catch (Exception e)
            {
                // Queues a delete against the insert that failed, so this entity is not left
                // pending in the shared context for the next submit; IsDebug chooses the full
                // exception text or only its message for the log.
                dBSource.DContext.IDLast.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsInsertSQLErr, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.IDLast.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                return true;
            }
            catch (Exception e)
            {
                // Re-queues the entity as an insert, the reverse of the delete that failed, before
                // logging and returning false.
                dBSource.DContext.IDLast.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        public override bool Modify()
        {
            // Does not take muxConsole itself; it returns true without submitting when
            // ModifyDataBase is false.
            try
            {
                if (ModifyDataBase)
                {
                    // Submits every pending change in the shared context with
                    // RefreshMode.KeepChanges, then records the update through StatusModifyToDB.
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
#pragma warning disable 612, 618   
                    StatusModifyToDB = true;
#pragma warning restore 612, 618
                }
                return true;
            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsUpDateSQLErr, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
        }     
     }
}
#pragma warning restore 1591
