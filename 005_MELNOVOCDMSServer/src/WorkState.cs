/*
 * Maps one row of dbo.CDMS_WorkState: one state a workflow has reached, made from a state
 * definition (DefWorkState), with its users (CDMS_WorkUser), its branches (CDMS_WorkStateBranch)
 * and the audit remarks written in it. Choosing the users of a next state belongs to the
 * workflow engine and only carries its callers' signatures here.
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

        /// <summary>Position of the state in its workflow, from 1.</summary>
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

        private T Own<T>(T entity) where T : Table
        {
            if (entity != null && entity.dBSource == null)
                entity.dBSource = dBSource;
            return entity;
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
                    Modify();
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
                WorkStateBranch branch = Doc.QueryList(this, () => dBSource.DContext.WorkStateBranch.Where(b => b.O_NextStateNo == O_stateno)).FirstOrDefault();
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
                    mWorkUserList = Doc.QueryList(this, () => dBSource.DContext.WorkUser.Where(wu => wu.O_stateno == O_stateno).OrderBy(wu => wu.O_indx));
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
                    mworkStateBranchList = Doc.QueryList(this, () => dBSource.DContext.WorkStateBranch.Where(b => b.O_stateno == O_stateno).OrderBy(b => b.O_No));
                return mworkStateBranchList;
            }
        }

        private List<WorkAudit> mWorkAuditList = null;
        public List<WorkAudit> WorkAuditList
        {
            get
            {
                if (mWorkAuditList == null)
                    mWorkAuditList = Doc.QueryList(this, () => dBSource.DContext.WorkAudit.Where(wa => wa.O_WorkStateNo == O_stateno));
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

        // The workflow engine: signatures only for now.
        public Group CheckGroup { get { return null; } }
        public Group group { get { return null; } }
        public List<WorkStateHistory> HistoryList { get { return new List<WorkStateHistory>(); } }
        public bool SaveSelectUser(Group group) { return false; }
        public void AfterAddUser(User user) { }
        public void SetCuWorkStatePass() { }
    }

    /// <summary>One pass of a user through a state.</summary>
    [Serializable]
    public class WorkStateHistory
    {
        public User CheckUser { get; set; }
    }
}
