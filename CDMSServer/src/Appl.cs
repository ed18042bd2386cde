/*
 * Maps one row of dbo.CDMS_Appl onto a LINQ to SQL entity whose setters notify the data context
 * and mark the record modified, so Write and Modify know what to submit. Write, Delete and the
 * handler queries all run on the shared dBSource context while holding its muxConsole mutex. Each
 * successful insert, change or delete is followed by an audit entry keyed by O_applno. Handler
 * rows are loaded lazily and cached per instance, and each loaded row is given the same dBSource
 * so it can reach the database itself. Binary serialization carries the number, name and extension
 * but not the icon.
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
    using System.Drawing;
    using System.IO;

	/// <summary>
	/// Because the class implements ISerializable, the members in the ISerialization region define
	/// the serialized form instead of field-by-field serialization.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CDMS_Appl")]
    [Serializable]
    public class Appl : Table, INotifyPropertyChanging, INotifyPropertyChanged, System.Runtime.Serialization.ISerializable
	{
		
		private int _O_applno;
		
		private string _O_applname;
		
		private System.Data.Linq.Binary _O_icon;
		
		private string _O_ext;		

        /// <summary>
        /// This single shared instance is passed with every PropertyChanging event, whichever
        /// property is about to change, so setters do not allocate new event arguments on each
        /// call.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        #region "ISerialization"

        /// <summary>
        /// Only the number, name and extension are written; O_icon is left out, so a deserialized
        /// copy has no icon bytes and its ICON returns null.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
            info.AddValue("O_applno", O_applno);
            info.AddValue("O_applname", O_applname);
            info.AddValue("O_ext", O_ext);
        }
        /// <summary>
        /// Values are restored through the public setters rather than the fields, so the name and
        /// extension go through the same CDMS.SubString and upper-casing as normal assignment. Each
        /// value that differs from the field default also raises change events and sets
        /// StatusModify.
        /// </summary>
        public Appl(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
            O_applno = CDMS.InfoGetInt(info, "O_applno");
            O_applname = info.GetString("O_applname");
            O_ext = info.GetString("O_ext");
        }
        #endregion

        public Appl()
		{
		}
		
		/// <summary>
		/// Database identity and primary key: the value is generated on insert, and
		/// AutoSync.OnInsert copies it back into this property after the submit. That is why Write
		/// can audit the new row by O_applno straight after submitting.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_applno", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, Name="o_applno")]
		public int O_applno
		{
			get
			{
				return this._O_applno;
			}
            set
            {
                // Because of this equality check, assigning the current value raises no events and
                // leaves StatusModify untouched.
                if (this._O_applno != value) {
                    // PropertyChanging is raised before the field changes so that a listening LINQ
                    // to SQL data context can record the original value for its change tracking.
                    this.SendPropertyChanging();
                    this._O_applno = value;
                    this.SendPropertyChanged("O_applno");
                }
            }
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps this column out of the optimistic concurrency check, so an
		/// UPDATE does not fail just because another session changed the name after it was read.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_applname", DbType="NVarChar(100) NOT NULL", CanBeNull=false, Name="o_applname", UpdateCheck=UpdateCheck.Never)]
        public string O_applname
        {
            get
            {
                return this._O_applname;
            }
            set
            {
                if (this._O_applname != value)
                {
                    this.SendPropertyChanging();
                    // The value goes through CDMS.SubString with 100, the width of the
                    // NVarChar(100) column. The comparison above uses the value from before this
                    // call.
                    this._O_applname = CDMS.SubString(value, 100);
                    this.SendPropertyChanged("O_applname");
                }
            }
        }
		
		/// <summary>
		/// Raw icon bytes in an Image column; null is allowed. ICON decodes these bytes into a
		/// System.Drawing image on demand.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_icon", DbType="Image", CanBeNull=true, Name="o_icon", UpdateCheck=UpdateCheck.Never)]
        public System.Data.Linq.Binary O_icon
        {
            get
            {
                return this._O_icon;
            }
            set
            {
                if (this._O_icon != value)
                {
                    this.SendPropertyChanging();
                    this._O_icon = value;
                    this.SendPropertyChanged("O_icon");
                }
            }
        }
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_O_ext", DbType="NVarChar(50)", Name="o_ext", UpdateCheck=UpdateCheck.Never)]
        public string O_ext
        {
            get
            {
                return this._O_ext;
            }
            set
            {
                if (this._O_ext != value)
                {
                    this.SendPropertyChanging();
                    // The extension is upper-cased after CDMS.SubString with 49, so assigning
                    // "dwg" and assigning "DWG" store the same text. ToUpper follows the current
                    // culture.
                    this._O_ext = CDMS.SubString(value, 49).ToUpper();
                    this.SendPropertyChanged("O_ext");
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
		
		/// <summary>
		/// Every setter that changes a value ends here.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
            // StatusModify is set even when no handler is attached to PropertyChanged, so
            // assigning a new value always marks the record as modified.
            StatusModify = true;
		}

        /// <summary>
        /// 把应用类写入数据库
        /// </summary>
        /// <returns>成功或失败</returns>
        public override bool Write()
        {
            // Holding muxConsole serializes this work on the shared DContext with the other
            // methods here that take the mutex. The finally block releases it on every path,
            // including the early return and the error path.
            dBSource.muxConsole.WaitOne();
            try
            {
                // When the source is not writing to the database, the method returns false without
                // touching the context.
                if (!dBSource.IsWriteToDataBase) return false;
                if (WriteDataBase)
                {
                    // The new record is queued, submitted and only then audited, because O_applno
                    // holds the generated identity only after the submit.
                    dBSource.DContext.Appl.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    dBSource.NewAudit(enActionType.AppCreate, O_applno);
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    // Modify runs while this method still holds the mutex; Modify does not take
                    // muxConsole itself.
                    return Modify();
                }
                return true;
            }
            catch (Exception e)
            {
                // Queues the entity for deletion on the shared context so that a failed insert
                // is not left pending there for a later submit.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.Appl.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsInsertSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// 删除应用类
        /// </summary>
        /// <returns></returns>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.Appl.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                // The audit text is built after the row is gone, from the name still held in
                // memory plus the name of the computer the operation ran on.
                dBSource.NewAudit(enActionType.AppDelete, O_applno, this.ToString + " 操作计算机:" + dBSource.ComputerName);
                return true;
            }
            catch (Exception e)
            {
                // Re-queues the entity on the shared context so that a failed delete is not left
                // pending there.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.Appl.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsDeleteSQLErr, e.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        /// <summary>
        /// 修改应用类
        /// </summary>
        /// <returns></returns>
        public override bool Modify()
        {
            // Returns true both when there is nothing to change and after a successful submit.
            // Only an exception from the submit or the audit gives false.
            try
            {
                if (ModifyDataBase)
                {
                    // RefreshMode.KeepChanges is the LINQ to SQL mode that keeps this object's
                    // changed values and takes the other columns from the database when a change
                    // conflict is resolved.
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.AppModify, O_applno);
                    StatusModifyToDB = true;
                }
                return true;
            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsUpDateSQLErr, e.Message);
                return false;
            }
        }

        public string KeyWord
        {
            // Prefixes the number with the source code and "A". For example, source code "X" and
            // number 12 give "XA12".
            get { return dBSource.DBSourceCode + "A" + O_applno; }
        }
        /// <summary>
        /// 显示字符串
        /// </summary>
        public string ToString
        {
            // Display text comes from dBSource.ToStrings with the name as the first argument.
            // Delete writes this text into its audit entry.
            get { return dBSource.ToStrings(O_applname, ""); }
        }
        /// <summary>
        /// 接口方法:代码
        /// </summary>
        public string Code
        {
            // Code and Description both return the name, because the record has no separate code
            // or description column.
            get { return O_applname; } //对象代码
        }
        /// <summary>
        /// 接口方法:描述
        /// </summary>
        public string Description
        {
            get { return O_applname; }
        }
        /// <summary>
        /// 接口方法:NO
        /// </summary>
        public int ID
        {
            get { return O_applno; }
        }
        private List<Applaction> mOpenApplicationList;
        /// <summary>
        /// The list is loaded once on first read and cached for this instance. It holds this
        /// application's rows with action type 1 that belong either to the signed-in user or to
        /// user number 0, in no set order. There is no setter, so the list is never reloaded.
        /// </summary>
        public List<Applaction> OpenApplicationList
        {
            get
            {
                if (mOpenApplicationList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        mOpenApplicationList = new List<Applaction>(from a in dBSource.DContext.Applaction
                                                                    where (a.O_userno == dBSource.LoginUser.O_userno || a.O_userno == 0)
                                                                && a.O_applno == O_applno
                                                                && a.O_actiontype == (int)enAppActiveType.Open
                                                                    select a);
                        foreach (Applaction ap in mOpenApplicationList)
                        {
                            // Each loaded row is given this record's dBSource so that it works on
                            // the same context and mutex.
                            ap.dBSource = dBSource;
                        }
                    }
                    catch (System.Exception e)
                    {
                        dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name,
                            e.Message, "");
                        return new List<Applaction>();
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return mOpenApplicationList;
            }
        }
        private List<Applaction> mViewApplicationList;
        /// <summary>
        /// Same loading and caching as OpenApplicationList, but for action type 2.
        /// </summary>
        public List<Applaction> ViewApplicationList
        {
            get
            {
                if (mViewApplicationList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        mViewApplicationList = new List<Applaction>(from a in dBSource.DContext.Applaction
                                                                    where (a.O_userno == dBSource.LoginUser.O_userno || a.O_userno == 0)
                                                                && a.O_applno == O_applno
                                                                && a.O_actiontype == (int)enAppActiveType.View
                                                                    select a);
                        foreach (Applaction ap in mViewApplicationList)
                        {
                            ap.dBSource = dBSource;
                        }
                    }
                    catch (System.Exception e)
                    {
                        dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name,
                            e.Message, "");
                        return new List<Applaction>();
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return mViewApplicationList;
            }
        }
        private List<Applaction> mRedLineApplicationList;
        /// <summary>
        /// Same loading and caching again, for action type 3.
        /// </summary>
        public List<Applaction> RedLineApplicationList
        {
            get
            {
                if (mRedLineApplicationList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        mRedLineApplicationList = new List<Applaction>(from a in dBSource.DContext.Applaction
                                                                       where (a.O_userno == dBSource.LoginUser.O_userno || a.O_userno == 0)
                                                                   && a.O_applno == O_applno
                                                                   && a.O_actiontype == (int)enAppActiveType.RedLine
                                                                       select a);
                        foreach (Applaction ap in mRedLineApplicationList)
                        {
                            ap.dBSource = dBSource;
                        }
                    }
                    catch (System.Exception e)
                    {
                        dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodInfo.GetCurrentMethod().Name,
                            e.Message, "");
                        return new List<Applaction>();
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return mRedLineApplicationList;
            }
        }
        /// <summary>
        /// Unlike the three lists above, the user filter here is an exact match. IsGlobal true
        /// selects only rows for user number 0, and false selects only the signed-in user's own
        /// rows, never both. Rows come back highest O_flags first.
        /// </summary>
        private List<Applaction> GetApplication(enAppActiveType appActiveType, bool IsGlobal)
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                List<Applaction> Lst = (from ap in dBSource.DContext.Applaction
                                        where ap.O_applno == this.O_applno && ap.O_actiontype == (int)appActiveType &&
                                        ap.O_userno == (IsGlobal ? 0 : dBSource.LoginUser.O_userno)
                                        orderby ap.O_flags descending
                                        select ap).ToList<Applaction>();
                foreach (Applaction g in Lst)
                {
                    g.dBSource = this.dBSource;
                }
                return Lst;
            }
            catch
            {
                // A failed query gives an empty list rather than null. The caching getters below
                // therefore store it and do not query again until their setter is given null.
                return new List<Applaction>();
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
        }
        private List<Applaction> mGlobOpenApplicationList;
        /// <summary>
        /// Caches GetApplication's global open handlers. Assigning null through the setter makes
        /// the next read query again, and any other list replaces the cache as given.
        /// </summary>
        public List<Applaction> GlobOpenApplicationList
        {
            get
            {
                if (mGlobOpenApplicationList == null)
                {
                    mGlobOpenApplicationList = GetApplication(enAppActiveType.Open, true);
                }
                return mGlobOpenApplicationList;
            }
            set
            {
                mGlobOpenApplicationList = value;
            }
        }
        private List<Applaction> mGlobViewApplicationList;
        /// <summary>
        /// The same caching scheme, for global view handlers.
        /// </summary>
        public List<Applaction> GlobViewApplicationList
        {
            get
            {
                if (mGlobViewApplicationList == null)
                {
                    mGlobViewApplicationList = GetApplication(enAppActiveType.View, true);
                }
                return mGlobViewApplicationList;
            }
            set
            {
                mGlobViewApplicationList = value;
            }
        }
        private List<Applaction> mGlobRedLineApplicationList;
        /// <summary>
        /// The same caching scheme, for global markup handlers of the RedLine type.
        /// </summary>
        public List<Applaction> GlobRedLineApplicationList
        {
            get
            {
                if (mGlobRedLineApplicationList == null)
                {
                    mGlobRedLineApplicationList = GetApplication(enAppActiveType.RedLine, true);
                }
                return mGlobRedLineApplicationList;
            }
            set
            {
                mGlobRedLineApplicationList = value;
            }
        }
        private List<Applaction> mUserOpenApplicationList;
        /// <summary>
        /// Caches the open handlers that belong to the signed-in user alone, leaving out rows for
        /// user number 0.
        /// </summary>
        public List<Applaction> UserOpenApplicationList
        {
            get
            {
                if (mUserOpenApplicationList == null)
                {
                    mUserOpenApplicationList = GetApplication(enAppActiveType.Open, false);
                }
                return mUserOpenApplicationList;
            }
            set
            {
                mUserOpenApplicationList = value;
            }
        }
        private List<Applaction> mUserViewApplicationList;
        /// <summary>
        /// The user's own view handlers, cached the same way.
        /// </summary>
        public List<Applaction> UserViewApplicationList
        {
            get
            {
                if (mUserViewApplicationList == null)
                {
                    mUserViewApplicationList = GetApplication(enAppActiveType.View, false);
                }
                return mUserViewApplicationList;
            }
            set
            {
                mUserViewApplicationList = value;
            }
        }
        private List<Applaction> mUserRedLineApplicationList;
        /// <summary>
        /// The user's own RedLine handlers, cached the same way.
        /// </summary>
        public List<Applaction> UserRedLineApplicationList
        {
            get
            {
                if (mUserRedLineApplicationList == null)
                {
                    mUserRedLineApplicationList = GetApplication(enAppActiveType.RedLine, false);
                }
                return mUserRedLineApplicationList;
            }
            set
            {
                mUserRedLineApplicationList = value;
            }
        }

        private Image mICON;
        /// <summary>
        /// The image is decoded from O_icon on the first read that finds icon bytes and is cached
        /// afterwards. A later change to O_icon does not rebuild the cached Image. Null bytes give
        /// null, and every read then checks again.
        /// </summary>
        public Image ICON
        {
            get
            {
                if (mICON == null && O_icon != null)
                {
                    mICON = GetApplIcon(O_icon);
                }
                return mICON;
            }
        }
        private Image GetApplIcon(Binary binary)
        {
            if (binary != null)
            {
                byte[] ImageBufferBytes = binary.ToArray();
                // The stream is not closed here because an Image made by Image.FromStream needs
                // its stream to stay open for as long as the Image is used.
                MemoryStream MemoryStreamRequest = new MemoryStream(ImageBufferBytes);
                // Bytes that do not form a readable image make Image.FromStream throw
                // ArgumentException, which passes out through the ICON getter.
                return Image.FromStream(MemoryStreamRequest);
            }
            return null;
        }
    }
}
#pragma warning restore 1591
