/*
 * Maps one row of dbo.CDMS_WorkState: one state a workflow has reached, made from a state
 * definition (DefWorkState), with its users (CDMS_WorkUser), its branches (CDMS_WorkStateBranch)
 * and the audit remarks written in it.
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
    [Serializable]
    [Table(Name="dbo.CDMS_WorkState")]
    public class WorkState : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_stateno;
        private int _O_WorkFlowNo;
        private int _O_DefStateNo;
        private DateTime? _O_SendDate;
        private DateTime? _O_FinishDate;
        private int _O_Index;

        [Column(Name="o_stateno", Storage="_O_stateno", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_stateno { get { return _O_stateno; } set { if (_O_stateno != value) { SendPropertyChanging(); _O_stateno = value; SendPropertyChanged("O_stateno"); } } }

        [Column(Name="o_workflowno", Storage="_O_WorkFlowNo", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_WorkFlowNo { get { return _O_WorkFlowNo; } set { if (_O_WorkFlowNo != value) { SendPropertyChanging(); _O_WorkFlowNo = value; SendPropertyChanged("O_WorkFlowNo"); } } }

        [Column(Name="o_defstateno", Storage="_O_DefStateNo", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_DefStateNo { get { return _O_DefStateNo; } set { if (_O_DefStateNo != value) { SendPropertyChanging(); _O_DefStateNo = value; SendPropertyChanged("O_DefStateNo"); } } }

        [Column(Name="o_senddate", Storage="_O_SendDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public DateTime? O_SendDate { get { return _O_SendDate; } set { if (_O_SendDate != value) { SendPropertyChanging(); _O_SendDate = value; SendPropertyChanged("O_SendDate"); } } }

        [Column(Name="o_finishdate", Storage="_O_FinishDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public DateTime? O_FinishDate { get { return _O_FinishDate; } set { if (_O_FinishDate != value) { SendPropertyChanging(); _O_FinishDate = value; SendPropertyChanged("O_FinishDate"); } } }

        /// <summary>The O_Index of the state's definition (START 0, END 99).</summary>
        [Column(Name="o_index", Storage="_O_Index", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_Index { get { return _O_Index; } set { if (_O_Index != value) { SendPropertyChanging(); _O_Index = value; SendPropertyChanged("O_Index"); } } }

        private EntityRef<WorkFlow> _WorkFlow;
        private EntityRef<DefWorkState> _DefWorkState;

        public WorkState()
        {
            _WorkFlow = default(EntityRef<WorkFlow>);
            _DefWorkState = default(EntityRef<DefWorkState>);
        }

        [Association(Name="FK_WorkState_WorkFlow", Storage="_WorkFlow", ThisKey="O_WorkFlowNo", OtherKey="O_WorkFlowno", IsForeignKey=true)]
        public WorkFlow WorkFlow { get { return Own(_WorkFlow.Entity); } }

        [Association(Name="FK_WorkState_DefWorkState", Storage="_DefWorkState", ThisKey="O_DefStateNo", OtherKey="O_No", IsForeignKey=true)]
        public DefWorkState DefWorkState { get { return Own(_DefWorkState.Entity); } }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            StatusModify = true;
        }

        public override bool Write()
        {
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                    return false;
                if (WriteDataBase)
                {
                    dBSource.DContext.WorkState.InsertOnSubmit(this);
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
                dBSource.DContext.WorkState.DeleteOnSubmit(this);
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
                dBSource.DContext.WorkState.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                StatusDeleteToDB = true;
            }
            catch (Exception ex)
            {
                dBSource.DContext.WorkState.InsertOnSubmit(this);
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

        public int ID { get { return O_stateno; } }
        /// <summary>Source code, WS and the state number, e.g. A1WS9.</summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "WS" + O_stateno; } }
        public new string ToString { get { return DefWorkState != null ? DefWorkState.ToString : O_stateno.ToString(); } }
        public string Code { get { return DefWorkState != null ? DefWorkState.O_Code : ""; } }
        public string Description { get { return DefWorkState != null ? DefWorkState.O_Description : ""; } }

        /// <summary>The state whose branch led to this one, or null for the first state.</summary>
        public WorkState PreWorkState
        {
            get
            {
                WorkStateBranch branch = dBSource.Bind(dBSource.DContext.WorkStateBranch.Where(b => b.O_NextStateNo == O_stateno)).FirstOrDefault();
                return branch != null ? branch.workState : null;
            }
        }

        /// <summary>True while this is the current state of its workflow.</summary>
        public bool IsRuning { get { return WorkFlow != null && WorkFlow.CuWorkState == this; } }

        private List<WorkUser> mWorkUserList = null;
        public List<WorkUser> WorkUserList
        {
            get
            {
                if (mWorkUserList == null)
                    mWorkUserList = dBSource.Bind(dBSource.DContext.WorkUser.Where(wu => wu.O_stateno == O_stateno).OrderBy(wu => wu.O_indx));
                return mWorkUserList;
            }
        }

        /// <summary>The login user's entry in this state, or null.</summary>
        public WorkUser CuWorkUser
        {
            get { return dBSource.LoginUser == null ? null : WorkUserList.Find(wu => wu.O_userno == dBSource.LoginUser.O_userno); }
        }

        public List<User> SelectUserList { get { return WorkUserList.Select(wu => wu.User).Where(u => u != null).ToList(); } }

        private List<WorkStateBranch> mworkStateBranchList = null;
        public List<WorkStateBranch> workStateBranchList
        {
            get
            {
                if (mworkStateBranchList == null)
                    mworkStateBranchList = dBSource.Bind(dBSource.DContext.WorkStateBranch.Where(b => b.O_stateno == O_stateno).OrderBy(b => b.O_No));
                return mworkStateBranchList;
            }
        }

        private List<WorkAudit> mWorkAuditList = null;
        public List<WorkAudit> WorkAuditList
        {
            get
            {
                if (mWorkAuditList == null)
                {
                    mWorkAuditList = dBSource.Bind(dBSource.DContext.WorkAudit.Where(wa => wa.O_WorkStateNo == O_stateno));
                    foreach (WorkAudit wa in mWorkAuditList)
                        wa.workUser = WorkUserList.Find(wu => wu.O_userno == wa.O_CheckerID);
                }
                return mWorkAuditList;
            }
        }

        /// <summary>Removes the user's entry from this state.</summary>
        public bool DeleteUser(User user)
        {
            WorkUser wu = user == null ? null : WorkUserList.Find(w => w.O_userno == user.O_userno);
            if (wu == null || !wu.Delete())
                return false;
            WorkUserList.Remove(wu);
            return true;
        }

        /// <summary>The users of this state as a group, or null while it has none.</summary>
        public Group group { get { return WorkUserList.Count > 0 ? dBSource.NewGroup(SelectUserList) : null; } }

        /// <summary>
        /// The users who check this state: its own users, else the group its role names (an
        /// O_Role of one keyword), else null.
        /// </summary>
        public Group CheckGroup
        {
            get
            {
                if (WorkUserList.Count > 0)
                    return group;
                string role = DefWorkState != null ? DefWorkState.O_Role : null;
                return string.IsNullOrEmpty(role) || role.Contains(":") ? null : WorkFlow.GetAllGroupByKeyWord(role);
            }
        }

        /// <summary>Who passed this state, from the pass audits (WorkFlowModify rows with this state in O_objno1).</summary>
        public List<WorkStateHistory> HistoryList
        {
            get
            {
                return dBSource.Bind(dBSource.DContext.Audit.Where(a => a.O_actiontype == enActionType.WorkFlowModify && a.O_objno == O_WorkFlowNo && a.O_objno1 == O_stateno))
                    .Select(a => new WorkStateHistory { CheckUser = dBSource.GetUserByID(a.O_userno) }).ToList();
            }
        }

        /// <summary>Adds the users of group not yet in this state; false when group is null or a write fails.</summary>
        public bool SaveSelectUser(Group group)
        {
            if (group == null)
                return false;
            foreach (User user in group.AllUserList)
            {
                if (!WorkUserList.Exists(wu => wu.O_userno == user.O_userno) && !AfterAddUser(user))
                    return false;
            }
            return true;
        }

        /// <summary>Adds the user to this state, last in order.</summary>
        public bool AfterAddUser(User user)
        {
            WorkUser wu = new WorkUser();
            wu.dBSource = dBSource;
            wu.O_stateno = O_stateno;
            wu.O_userno = user.O_userno;
            wu.O_indx = WorkUserList.Count + 1;
            wu.StatusNew = true;
            if (!wu.Write())
                return false;
            WorkUserList.Add(wu);
            return true;
        }

        /// <summary>
        /// Moves the workflow on once this state is passed: by all its users when the state is
        /// O_Union, else by any one. The branch taken is the one the login user (or else the last
        /// user who passed) chose.
        /// </summary>
        public void SetCuWorkStatePass()
        {
            List<WorkUser> passed = WorkUserList.Where(wu => wu.O_pass == true).ToList();
            if (passed.Count == 0 || (DefWorkState != null && DefWorkState.O_Union == true && passed.Count < WorkUserList.Count))
                return;
            WorkUser chooser = passed.Contains(CuWorkUser) ? CuWorkUser : passed.Last();
            if (chooser.workStateBranch != null)
                chooser.workStateBranch.SetCurrent();
        }

        /// <summary>
        /// Gives this state its branches once: one for each branch definition whose condition holds
        /// for the workflow, leading to the workflow's state of the next definition (unless the
        /// branch asks for a new one) or to a new state.
        /// </summary>
        internal bool CreateBranches()
        {
            if (DefWorkState == null || workStateBranchList.Count > 0)
                return true;
            WorkFlow wf = WorkFlow;
            foreach (DefStateBranch db in DefWorkState.DefStateBranchList)
            {
                if (!dBSource.CanRunActive(wf, db.O_Condition))
                    continue;
                WorkState next = db.O_NextIsNewState ? null : wf.WorkStateList.Find(s => s.O_DefStateNo == db.O_NextDefWorkStateNo);
                if (next == null)
                    next = wf.NewWorkState(db.NextDefWorkState);
                WorkStateBranch branch = new WorkStateBranch(this, db, next);
                if (next == null || !branch.Write())
                    return false;
                workStateBranchList.Add(branch);
            }
            return true;
        }
    }

    /// <summary>One pass of a user through a state.</summary>
    [Serializable]
    public class WorkStateHistory
    {
        public User CheckUser { get; set; }
    }
}
