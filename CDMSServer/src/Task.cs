/*
 * Maps one row of dbo.CDMS_Task: a task of one user (O_UserID), made by DBSource.NewTask, mostly
 * from a task template (O_TaskTemp), and referred to by messages (Message.TaskID). O_Note holds
 * the keyword of the object whose attribute change made it.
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
    /// Only the key column keeps the default update check; every other column is marked
    /// UpdateCheck.Never, so an update does not compare those columns with their loaded values.
    /// Custom serialization through ISerializable carries just the fifteen column fields. The base
    /// dBSource and status flags are not carried, so a deserialized Task has a null dBSource and
    /// all flags false until the caller sets them.
    /// </summary>
    [Serializable]
    [Table(Name="dbo.CDMS_Task")]
    public class Task : Table, INotifyPropertyChanging, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// One shared instance with an empty property name serves every PropertyChanging event, so
        /// nothing is allocated per set.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_No;
        private int? _O_ParentNo;
        private enTaskLevel _O_Level;
        private enTaskStatus _O_Status;
        private string _O_TaskType;
        private string _O_Topics;
        private string _O_Content;
        private int _O_UserID;
        private int? _O_DirectorID;
        private DateTime? _O_PlanStartDate;
        private DateTime? _O_PlanFinishDate;
        private int _O_PlanTime;
        private int? _O_WorkStateNo;
        private int _O_TaskTemp;
        private string _O_Note;

        public Task() { }

        /// <summary>
        /// The names read here must match those written by GetObjectData. A missing name makes the
        /// Get call throw a SerializationException. Fields are assigned directly, not through the
        /// setters, so deserializing never raises events or sets StatusModify.
        /// </summary>
        public Task(SerializationInfo info, StreamingContext context)
        {
            _O_No = info.GetInt32("O_No");
            // Nullable values are read back with GetValue and their nullable type, so a stored
            // null comes back as null rather than 0.
            _O_ParentNo = (int?)info.GetValue("O_ParentNo", typeof(int?));
            // Enums travel as plain ints and are cast back, so any stored int is accepted, even
            // one that names no defined member.
            _O_Level = (enTaskLevel)info.GetInt32("O_Level");
            _O_Status = (enTaskStatus)info.GetInt32("O_Status");
            _O_TaskType = info.GetString("O_TaskType");
            _O_Topics = info.GetString("O_Topics");
            _O_Content = info.GetString("O_Content");
            _O_UserID = info.GetInt32("O_UserID");
            _O_DirectorID = (int?)info.GetValue("O_DirectorID", typeof(int?));
            _O_PlanStartDate = (DateTime?)info.GetValue("O_PlanStartDate", typeof(DateTime?));
            _O_PlanFinishDate = (DateTime?)info.GetValue("O_PlanFinishDate", typeof(DateTime?));
            _O_PlanTime = info.GetInt32("O_PlanTime");
            _O_WorkStateNo = (int?)info.GetValue("O_WorkStateNo", typeof(int?));
            _O_TaskTemp = info.GetInt32("O_TaskTemp");
            _O_Note = info.GetString("O_Note");
        }

        /// <summary>
        /// Writes the same fifteen names, in the same shapes, that the serialization constructor
        /// reads back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("O_No", _O_No);
            info.AddValue("O_ParentNo", _O_ParentNo, typeof(int?));
            // Storing the int rather than the enum keeps the stream to primitive values for these
            // two fields.
            info.AddValue("O_Level", (int)_O_Level);
            info.AddValue("O_Status", (int)_O_Status);
            info.AddValue("O_TaskType", _O_TaskType);
            info.AddValue("O_Topics", _O_Topics);
            info.AddValue("O_Content", _O_Content);
            info.AddValue("O_UserID", _O_UserID);
            info.AddValue("O_DirectorID", _O_DirectorID, typeof(int?));
            info.AddValue("O_PlanStartDate", _O_PlanStartDate, typeof(DateTime?));
            info.AddValue("O_PlanFinishDate", _O_PlanFinishDate, typeof(DateTime?));
            info.AddValue("O_PlanTime", _O_PlanTime);
            info.AddValue("O_WorkStateNo", _O_WorkStateNo, typeof(int?));
            info.AddValue("O_TaskTemp", _O_TaskTemp);
            info.AddValue("O_Note", _O_Note);
        }

        /// <summary>
        /// The database assigns this identity on insert. AutoSync.OnInsert copies it back after the
        /// submit, which is why Write can pass O_No to NewAudit straight after DataBaseSubmit.
        /// Before the insert, it holds whatever was set in memory, usually 0.
        /// </summary>
        [Column(Name="o_no", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_No { get { return _O_No; } set { if (_O_No != value) { SendPropertyChanging(); _O_No = value; SendPropertyChanged("O_No"); } } }

        /// <summary>The task this one was split from, if any.</summary>
        [Column(Name="o_parentno", Storage="_O_ParentNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_ParentNo { get { return _O_ParentNo; } set { if (_O_ParentNo != value) { SendPropertyChanging(); _O_ParentNo = value; SendPropertyChanged("O_ParentNo"); } } }

        [Column(Name="o_level", Storage="_O_Level", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enTaskLevel O_Level { get { return _O_Level; } set { if (_O_Level != value) { SendPropertyChanging(); _O_Level = value; SendPropertyChanged("O_Level"); } } }

        [Column(Name="o_status", Storage="_O_Status", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enTaskStatus O_Status { get { return _O_Status; } set { if (_O_Status != value) { SendPropertyChanging(); _O_Status = value; SendPropertyChanged("O_Status"); } } }

        [Column(Name="o_tasktype", Storage="_O_TaskType", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
        public string O_TaskType { get { return _O_TaskType; } set { if (_O_TaskType != value) { SendPropertyChanging(); _O_TaskType = value; SendPropertyChanged("O_TaskType"); } } }

        [Column(Name="o_topics", Storage="_O_Topics", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
        public string O_Topics { get { return _O_Topics; } set { if (_O_Topics != value) { SendPropertyChanging(); _O_Topics = value; SendPropertyChanged("O_Topics"); } } }

        [Column(Name="o_content", Storage="_O_Content", DbType="NVarChar(2000)", UpdateCheck=UpdateCheck.Never)]
        public string O_Content { get { return _O_Content; } set { if (_O_Content != value) { SendPropertyChanging(); _O_Content = value; SendPropertyChanged("O_Content"); } } }

        /// <summary>The assignee's User.O_userno.</summary>
        [Column(Name="o_userid", Storage="_O_UserID", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_UserID { get { return _O_UserID; } set { if (_O_UserID != value) { SendPropertyChanging(); _O_UserID = value; SendPropertyChanged("O_UserID"); } } }

        [Column(Name="o_directorid", Storage="_O_DirectorID", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_DirectorID { get { return _O_DirectorID; } set { if (_O_DirectorID != value) { SendPropertyChanging(); _O_DirectorID = value; SendPropertyChanged("O_DirectorID"); } } }

        [Column(Name="o_planstartdate", Storage="_O_PlanStartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public DateTime? O_PlanStartDate { get { return _O_PlanStartDate; } set { if (_O_PlanStartDate != value) { SendPropertyChanging(); _O_PlanStartDate = value; SendPropertyChanged("O_PlanStartDate"); } } }

        [Column(Name="o_planfinishdate", Storage="_O_PlanFinishDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public DateTime? O_PlanFinishDate { get { return _O_PlanFinishDate; } set { if (_O_PlanFinishDate != value) { SendPropertyChanging(); _O_PlanFinishDate = value; SendPropertyChanged("O_PlanFinishDate"); } } }

        /// <summary>Planned effort.</summary>
        [Column(Name="o_plantime", Storage="_O_PlanTime", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_PlanTime { get { return _O_PlanTime; } set { if (_O_PlanTime != value) { SendPropertyChanging(); _O_PlanTime = value; SendPropertyChanged("O_PlanTime"); } } }

        /// <summary>The workflow state (WorkState.O_stateno) the task was made in, if any.</summary>
        [Column(Name="o_workstateno", Storage="_O_WorkStateNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_WorkStateNo { get { return _O_WorkStateNo; } set { if (_O_WorkStateNo != value) { SendPropertyChanging(); _O_WorkStateNo = value; SendPropertyChanged("O_WorkStateNo"); } } }

        /// <summary>The TaskTemp.O_No the task was made from (0: none).</summary>
        [Column(Name="o_tasktemp", Storage="_O_TaskTemp", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_TaskTemp { get { return _O_TaskTemp; } set { if (_O_TaskTemp != value) { SendPropertyChanging(); _O_TaskTemp = value; SendPropertyChanged("O_TaskTemp"); } } }

        [Column(Name="o_note", Storage="_O_Note", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string O_Note { get { return _O_Note; } set { if (_O_Note != value) { SendPropertyChanging(); _O_Note = value; SendPropertyChanged("O_Note"); } } }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// StatusModify is set even when nobody listens, and that flag is what makes ModifyDataBase
        /// true. For a task made in memory, mNew is already true, so setting O_Topics gives
        /// WriteDataBase true and ModifyDataBase false. Write therefore inserts rather than
        /// updates.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            StatusModify = true;
        }

        /// <summary>
        /// Returns false when writing is switched off or the insert fails, and returns Modify's
        /// result for a changed stored row. It returns true with no database work when the row is
        /// neither new nor changed.
        /// </summary>
        public override bool Write()
        {
            // muxConsole is held for the whole method, including the Modify call, which does not
            // take the mutex itself. The finally block releases it on every path, including the
            // early return.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                    return false;
                if (WriteDataBase)
                {
                    // The order matters: queue the insert, submit it, then record the audit with
                    // the identity O_No that the submit filled in. The flags are cleared only
                    // after both steps succeed.
                    dBSource.DContext.Task.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    dBSource.NewAudit(enActionType.TaskCreate, O_No);
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    return Modify();
                }
            }
            catch (Exception ex)
            {
                // A failed submit can leave the insert pending in the shared DContext. Queuing a
                // delete for the same entity cancels it, so the next DataBaseSubmit by any entity
                // does not resend this row.
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.Task.DeleteOnSubmit(this);
                // In debug mode the full exception text, with its stack trace, is logged;
                // otherwise only the message is.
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

        /// <summary>
        /// There is no IsWriteToDataBase check here, and the flags are not consulted: the delete is
        /// always queued and submitted.
        /// </summary>
        public override bool Delete()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.Task.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                // The audit text carries the task topics and the computer name reported by
                // dBSource.
                dBSource.NewAudit(enActionType.TaskDelete, O_No, O_Topics + " 操作计算机:" + dBSource.ComputerName);
                StatusDeleteToDB = true;
            }
            catch (Exception ex)
            {
                // Re-queuing the entity as an insert cancels the pending delete in the shared
                // context after a failed submit.
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.Task.InsertOnSubmit(this);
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
        /// Takes no mutex and does no insert. It submits only when ModifyDataBase is true, then
        /// audits with O_No and clears the flags. It returns true when there is nothing to submit.
        /// </summary>
        public override bool Modify()
        {
            try
            {
                if (ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
                    dBSource.NewAudit(enActionType.TaskModify, O_No);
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
