/*
 * Maps one row of dbo.CDMS_WorkUser: a user taking part in a workflow state, in order (O_indx),
 * with whether the user has passed it (O_pass) and the branch the user chose when passing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// Saves a user's place in a workflow state through the shared data source and links it to the
    /// state, the user and the chosen branch. Write and Delete hold the data source's mutex around
    /// the shared context, while Modify submits without taking it. WorkState adds rows with O_indx
    /// one past its current count, and it reads O_pass and workStateBranch to decide whether a
    /// state is passed. This row adds the user's cached audit remarks and the user's pass history
    /// on top of that.
    /// </summary>
    [Serializable]
    [Table(Name="dbo.CDMS_WorkUser")]
    public class WorkUser : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_No;
        private int _O_stateno;
        private int _O_userno;
        private int _O_indx;
        /// <summary>
        /// Null and false both count as not passed, since callers test O_pass == true.
        /// </summary>
        private bool? _O_pass;
        /// <summary>
        /// Set through the workStateBranch setter, so the key and the linked entity stay in
        /// agreement.
        /// </summary>
        private int? _O_branchno;

        [Column(Name="o_no", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_No { get { return _O_No; } set { if (_O_No != value) { SendPropertyChanging(); _O_No = value; SendPropertyChanged("O_No"); } } }

        [Column(Name="o_stateno", Storage="_O_stateno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_stateno { get { return _O_stateno; } set { if (_O_stateno != value) { SendPropertyChanging(); _O_stateno = value; SendPropertyChanged("O_stateno"); } } }

        [Column(Name="o_userno", Storage="_O_userno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_userno { get { return _O_userno; } set { if (_O_userno != value) { SendPropertyChanging(); _O_userno = value; SendPropertyChanged("O_userno"); } } }

        /// <summary>
        /// The position starts at 1, because WorkState.AfterAddUser gives the current count plus
        /// one, and WorkState orders its user list by this value.
        /// </summary>
        [Column(Name="o_indx", Storage="_O_indx", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_indx { get { return _O_indx; } set { if (_O_indx != value) { SendPropertyChanging(); _O_indx = value; SendPropertyChanged("O_indx"); } } }

        [Column(Name="o_pass", Storage="_O_pass", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
        public bool? O_pass { get { return _O_pass; } set { if (_O_pass != value) { SendPropertyChanging(); _O_pass = value; SendPropertyChanged("O_pass"); } } }

        [Column(Name="o_branchno", Storage="_O_branchno", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_branchno { get { return _O_branchno; } set { if (_O_branchno != value) { SendPropertyChanging(); _O_branchno = value; SendPropertyChanged("O_branchno"); } } }

        private EntityRef<WorkState> _workState;
        private EntityRef<User> _User;
        private EntityRef<WorkStateBranch> _workStateBranch;

        public WorkUser()
        {
            _workState = default(EntityRef<WorkState>);
            _User = default(EntityRef<User>);
            _workStateBranch = default(EntityRef<WorkStateBranch>);
        }

        [Association(Name="FK_WorkUser_WorkState", Storage="_workState", ThisKey="O_stateno", OtherKey="O_stateno", IsForeignKey=true)]
        public WorkState workState { get { return Own(_workState.Entity); } }

        [Association(Name="FK_WorkUser_User", Storage="_User", ThisKey="O_userno", OtherKey="O_userno", IsForeignKey=true)]
        public User User { get { return Own(_User.Entity); } }

        [Association(Name="FK_WorkUser_WorkStateBranch", Storage="_workStateBranch", ThisKey="O_branchno", OtherKey="O_No", IsForeignKey=true)]
        public WorkStateBranch workStateBranch
        {
            get { return Own(_workStateBranch.Entity); }
            // Assigning the entity raises no events, but the O_branchno assignment does when the
            // key actually changes. It then marks the row modified, so a following Modify saves
            // the choice. Null clears the key, and an unsaved branch stores 0.
            internal set { _workStateBranch.Entity = value; O_branchno = value != null ? value.O_No : (int?)null; }
        }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            // Every changed value marks the row modified.
            StatusModify = true;
        }

        public override bool Write()
        {
            // The mutex is held until the finally block, on every path including the early return
            // when writing is off.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                    return false;
                if (WriteDataBase)
                {
                    dBSource.DContext.WorkUser.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    return Modify();
                }
            }
            catch (Exception ex)
            {
                // Reverses the pending insert after a failure. The full exception text is logged
                // only in debug mode.
                dBSource.DContext.WorkUser.DeleteOnSubmit(this);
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
                dBSource.DContext.WorkUser.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                StatusDeleteToDB = true;
            }
            catch (Exception ex)
            {
                // Reverses the DeleteOnSubmit after a failure and logs only the exception message.
                dBSource.DContext.WorkUser.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return true;
        }

        public override bool Modify()
        {
            try
            {
                // Takes no lock itself. WorkStateBranch calls it directly after setting O_pass and
                // the chosen branch, and again when clearing passes.
                if (ModifyDataBase)
                {
                    dBSource.DataBaseSubmit(RefreshMode.KeepChanges);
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

        private List<WorkAudit> mWorkAuditList = null;
        /// <summary>The audit remarks this user wrote in this state.</summary>
        public List<WorkAudit> WorkAuditList
        {
            get
            {
                // Loaded once per instance from this state's remarks by this user. Later reads
                // return the cached list, so remarks written after the first read are not in it.
                if (mWorkAuditList == null)
                {
                    mWorkAuditList = dBSource.Bind(dBSource.DContext.WorkAudit.Where(wa => wa.O_WorkStateNo == O_stateno && wa.O_CheckerID == O_userno));
                    // Points each remark back at this row, matching what WorkState.WorkAuditList
                    // does by comparing O_CheckerID.
                    mWorkAuditList.ForEach(wa => wa.workUser = this);
                }
                return mWorkAuditList;
            }
        }

        /// <summary>This user's passes of the state.</summary>
        public List<WorkStateHistory> GetHistoryList()
        {
            // Keeps the state's pass entries whose CheckUser is this row's User. With no state it
            // returns an empty list, never null.
            return workState != null ? workState.HistoryList.Where(h => h.CheckUser == User).ToList() : new List<WorkStateHistory>();
        }
    }
}
