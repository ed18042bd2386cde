/*
 * Maps one row of dbo.CDMS_DefPlugin: a plug-in activity of a template or a workflow branch,
 * found through the code prefix of DefActive.ActiveList. O_DLL names the assembly, namespace,
 * class and function that the workflow events call; O_StartRun runs it before the branch is
 * taken rather than after.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Reflection;
using System.Runtime.Serialization;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// Crosses the middleware by value through ISerializable. Only the seven column values are
    /// written and read back; the change events are not carried.
    /// </summary>
    [Serializable]
    [Table(Name="dbo.CDMS_DefPlugin")]
    public class DefPlugin : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// One instance is shared by every row and every change because it names no property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_No;
        private string _O_Code;
        private string _O_Description;
        private string _O_DLL;
        private string _O_Http;
        private string _O_Note;
        private bool _O_StartRun;

        public DefPlugin() { }

        /// <summary>
        /// Reads back exactly the keys GetObjectData writes. A key renamed on one side only makes
        /// the Get call throw a SerializationException on the receiving side.
        /// </summary>
        public DefPlugin(SerializationInfo info, StreamingContext context)
        {
            _O_No = info.GetInt32("O_No");
            _O_Code = info.GetString("O_Code");
            _O_Description = info.GetString("O_Description");
            _O_DLL = info.GetString("O_DLL");
            _O_Http = info.GetString("O_Http");
            _O_Note = info.GetString("O_Note");
            _O_StartRun = info.GetBoolean("O_StartRun");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("O_No", _O_No);
            info.AddValue("O_Code", _O_Code);
            info.AddValue("O_Description", _O_Description);
            info.AddValue("O_DLL", _O_DLL);
            info.AddValue("O_Http", _O_Http);
            info.AddValue("O_Note", _O_Note);
            info.AddValue("O_StartRun", _O_StartRun);
        }

        /// <summary>
        /// The database generates this number on insert, and AutoSync.OnInsert copies it back.
        /// After Write's submit, O_No holds the new number, which the create audit records.
        /// </summary>
        [Column(Name="o_no", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_No { get { return _O_No; } set { if (_O_No != value) { SendPropertyChanging(); _O_No = value; SendPropertyChanged("O_No"); } } }

        /// <summary>
        /// With UpdateCheck.Never on every non-key column, an update is matched on o_no alone. A
        /// modify therefore overwrites whatever another writer stored in these columns.
        /// </summary>
        [Column(Name="o_code", Storage="_O_Code", DbType="NVarChar(100) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
        public string O_Code { get { return _O_Code; } set { if (_O_Code != value) { SendPropertyChanging(); _O_Code = value; SendPropertyChanged("O_Code"); } } }

        [Column(Name="o_description", Storage="_O_Description", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_Description { get { return _O_Description; } set { if (_O_Description != value) { SendPropertyChanging(); _O_Description = value; SendPropertyChanged("O_Description"); } } }

        [Column(Name="o_dll", Storage="_O_DLL", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_DLL { get { return _O_DLL; } set { if (_O_DLL != value) { SendPropertyChanging(); _O_DLL = value; SendPropertyChanged("O_DLL"); } } }

        [Column(Name="o_http", Storage="_O_Http", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_Http { get { return _O_Http; } set { if (_O_Http != value) { SendPropertyChanging(); _O_Http = value; SendPropertyChanged("O_Http"); } } }

        [Column(Name="o_note", Storage="_O_Note", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_Note { get { return _O_Note; } set { if (_O_Note != value) { SendPropertyChanging(); _O_Note = value; SendPropertyChanged("O_Note"); } } }

        [Column(Name="o_startrun", Storage="_O_StartRun", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public bool O_StartRun { get { return _O_StartRun; } set { if (_O_StartRun != value) { SendPropertyChanging(); _O_StartRun = value; SendPropertyChanged("O_StartRun"); } } }

        /// <summary>
        /// Hides object.ToString only for callers typed as DefPlugin. Delete uses it to describe
        /// the row in its audit text.
        /// </summary>
        public new string ToString { get { return dBSource.ToStrings(O_Code, O_Description); } }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Setters call this only when the value really differs, so assigning the same value leaves
        /// StatusModify as it was.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            StatusModify = true;
        }

        /// <summary>
        /// Holds the source mutex for the whole insert, including the audit. A Mutex is re-entrant
        /// for its owning thread, so the nested waits in NewAudit and GetServerDateTime do not
        /// block. When neither WriteDataBase nor ModifyDataBase holds, nothing is written and the
        /// result is true.
        /// </summary>
        public override bool Write()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                // With writing switched off, Write returns false before anything reaches the
                // context.
                if (!dBSource.IsWriteToDataBase)
                    return false;
                if (WriteDataBase)
                {
                    dBSource.DContext.DefPlugin.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    // The audit comes after the submit so that it carries the generated O_No
                    // rather than 0.
                    dBSource.NewAudit(enActionType.DefPluginCreate, O_No);
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    // Modify takes no mutex of its own; on this path it runs inside Write's hold.
                    return Modify();
                }
            }
            catch (Exception ex)
            {
                // The data context is shared by the whole source, so a failed insert is withdrawn
                // here. Otherwise it would stay pending and be retried by the next SubmitChanges
                // of any row.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.DefPlugin.DeleteOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsInsertSQLErr, dBSource.IsDebug ? ex.ToString() : ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return true;
        }

        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                // The delete is submitted before the audit. The audit row then keeps the code,
                // description and computer name, because the row itself is gone.
                dBSource.DContext.DefPlugin.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                dBSource.NewAudit(enActionType.DefPluginDelete, O_No, ToString + " 操作计算机:" + dBSource.ComputerName);
                StatusDeleteToDB = true;
            }
            catch (Exception ex)
            {
                // Mirrors 670: InsertOnSubmit on an entity pending deletion cancels that deletion,
                // so the next submit does not retry it.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.DefPlugin.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return true;
        }

        /// <summary>
        /// Submits every pending change of the shared context, not only this row, and continues
        /// past conflicting rows. When ModifyDataBase is false, nothing is written and the result
        /// is true.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (ModifyDataBase)
                {
                    // The KeepChanges argument is passed along, but DataBaseSubmit(RefreshMode)
                    // submits with ContinueOnConflict whatever mode is given.
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.DefPluginModify, O_No);
                    StatusModifyToDB = true;
                }
            }
            catch (Exception ex)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name,
                    CDMSServer.Properties.Resources.RsUpDateSQLErr, ex.Message);
                return false;
            }
            return true;
        }
    }
}
