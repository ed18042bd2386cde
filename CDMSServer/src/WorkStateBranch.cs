/*
 * Maps one row of dbo.CDMS_WorkStateBranch: a way out of a workflow state, made from a branch
 * definition (DefStateBranch), leading to the next state. Passing it moves the workflow there
 * and runs the definition's actions.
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
    /// Saves branch rows through the shared data source and carries out the move along a branch. A
    /// branch starts unsaved, built by the internal constructor with both ends already linked.
    /// Write inserts it while holding the data source's mutex, and the workState, defStateBrach and
    /// NextWorkState associations read the linked rows back later. SetCurrentUserPass records on
    /// the login user's WorkUser row that this branch was chosen. SetCurrent closes the source
    /// state, makes the next state current and ends the workflow when that state's code is END.
    /// RunActive then performs the branch definition's actions under a tag that tells which state
    /// or ending produced them.
    /// </summary>
    [Serializable]
    [Table(Name="dbo.CDMS_WorkStateBranch")]
    public class WorkStateBranch : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance with an empty property name is raised for every changing event, so
        /// handlers cannot tell which property is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_No;
        private int _O_stateno;
        private int _O_DefStateBranchNo;
        private int? _O_NextStateNo;

        [Column(Name="o_no", Storage="_O_No", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_No { get { return _O_No; } set { if (_O_No != value) { SendPropertyChanging(); _O_No = value; SendPropertyChanged("O_No"); } } }

        [Column(Name="o_stateno", Storage="_O_stateno", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_stateno { get { return _O_stateno; } set { if (_O_stateno != value) { SendPropertyChanging(); _O_stateno = value; SendPropertyChanged("O_stateno"); } } }

        [Column(Name="o_defstatebranchno", Storage="_O_DefStateBranchNo", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_DefStateBranchNo { get { return _O_DefStateBranchNo; } set { if (_O_DefStateBranchNo != value) { SendPropertyChanging(); _O_DefStateBranchNo = value; SendPropertyChanged("O_DefStateBranchNo"); } } }

        [Column(Name="o_nextstateno", Storage="_O_NextStateNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_NextStateNo { get { return _O_NextStateNo; } set { if (_O_NextStateNo != value) { SendPropertyChanging(); _O_NextStateNo = value; SendPropertyChanged("O_NextStateNo"); } } }

        /// <summary>
        /// Two references point at WorkState rows: _workState is the state the branch leaves
        /// (O_stateno), and _NextWorkState is the state it enters (O_NextStateNo).
        /// </summary>
        private EntityRef<WorkState> _workState;
        private EntityRef<DefStateBranch> _defStateBrach;
        private EntityRef<WorkState> _NextWorkState;

        public WorkStateBranch()
        {
            _workState = default(EntityRef<WorkState>);
            _defStateBrach = default(EntityRef<DefStateBranch>);
            _NextWorkState = default(EntityRef<WorkState>);
        }

        /// <summary>An unsaved branch of state made from def, leading to next.</summary>
        internal WorkStateBranch(WorkState state, DefStateBranch def, WorkState next) : this()
        {
            // Filling the entity references directly lets the associations return these objects
            // before the row is saved. The keys are copied as they stand now, so state and next
            // must already carry their generated numbers, or 0 is stored. O_No stays 0 until Write
            // inserts the row and AutoSync reads the identity back.
            dBSource = state.dBSource;
            _workState.Entity = state;
            _defStateBrach.Entity = def;
            _NextWorkState.Entity = next;
            O_stateno = state.O_stateno;
            O_DefStateBranchNo = def.O_No;
            O_NextStateNo = next != null ? next.O_stateno : (int?)null;
            StatusNew = true;
        }

        [Association(Name="FK_WorkStateBranch_WorkState", Storage="_workState", ThisKey="O_stateno", OtherKey="O_stateno", IsForeignKey=true)]
        public WorkState workState { get { return Own(_workState.Entity); } }

        [Association(Name="FK_WorkStateBranch_DefStateBranch", Storage="_defStateBrach", ThisKey="O_DefStateBranchNo", OtherKey="O_No", IsForeignKey=true)]
        public DefStateBranch defStateBrach { get { return Own(_defStateBrach.Entity); } }

        [Association(Name="FK_WorkStateBranch_NextWorkState", Storage="_NextWorkState", ThisKey="O_NextStateNo", OtherKey="O_stateno", IsForeignKey=true)]
        public WorkState NextWorkState { get { return Own(_NextWorkState.Entity); } }

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            // Every changed value marks the row modified, including the key assignments made in
            // the constructor.
            StatusModify = true;
        }

        public override bool Write()
        {
            // The mutex serialises use of the shared DContext, and the finally block releases it
            // on every exit, including the early return when writing is off.
            dBSource.muxConsole.WaitOne();
            try
            {
                if (!dBSource.IsWriteToDataBase)
                    return false;
                // WriteDataBase leads to an insert, and ModifyDataBase leads to an update through
                // Modify, still inside the mutex. When neither holds, nothing is written and the
                // method returns true.
                if (WriteDataBase)
                {
                    dBSource.DContext.WorkStateBranch.InsertOnSubmit(this);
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
                // Reverses the InsertOnSubmit so the failed row is not left pending in the shared
                // context. The full exception text is logged only in debug mode.
                dBSource.DContext.WorkStateBranch.DeleteOnSubmit(this);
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
                dBSource.DContext.WorkStateBranch.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                StatusDeleteToDB = true;
            }
            catch (Exception ex)
            {
                // Reverses the DeleteOnSubmit after a failure, and only the exception message is
                // logged.
                dBSource.DContext.WorkStateBranch.InsertOnSubmit(this);
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, CDMSServer.Properties.Resources.RsDeleteSQLErr, ex.Message);
                return false;
            }
            finally
            {
                dBSource.muxConsole.ReleaseMutex();
            }
            return true;
        }

        /// <summary>
        /// Takes no lock of its own: it runs under Write's mutex when reached from there, and
        /// without a lock when called directly.
        /// </summary>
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

        /// <summary>Source code, WSB and the branch number, e.g. A1WSB5.</summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "WSB" + O_No; } }

        /// <summary>Adds the users of group to the next state.</summary>
        public void NextStateAddGroup(Group group)
        {
            // SaveSelectUser skips users already in the next state. A null group or a missing next
            // state does nothing.
            if (group != null && NextWorkState != null)
                NextWorkState.SaveSelectUser(group);
        }

        /// <summary>The login user passes this branch's state by this branch (a pass audit records it).</summary>
        public void SetCurrentUserPass()
        {
            // Null when nobody is logged in or the login user has no row in this state; nothing is
            // recorded then.
            WorkUser wu = workState.CuWorkUser;
            if (wu == null)
                return;
            wu.O_pass = true;
            // Stores this branch's O_No in O_branchno, so the branch must already be saved.
            // WorkState.SetCuWorkStatePass reads O_pass and this choice to decide whether the
            // workflow moves and along which branch.
            wu.workStateBranch = this;
            // The audit is written only when the WorkUser row was saved. O_pass stays set in
            // memory if Modify fails.
            if (wu.Modify())
                dBSource.NewAudit(enActionType.WorkFlowModify, workState.O_WorkFlowNo, O_stateno, defStateBrach.ToString);
        }

        /// <summary>
        /// Takes this branch: closes its state, makes the next state current with none of its users
        /// passed, ends the workflow at END (its documents final when the definition says so), then
        /// runs the branch's actions for the next state.
        /// </summary>
        public void SetCurrent()
        {
            WorkState next = NextWorkState;
            WorkFlow wf = workState.WorkFlow;
            if (next == null || wf == null)
                return;
            // One server time closes the old state and opens the new one.
            DateTime now = dBSource.GetServerDateTime();
            workState.O_FinishDate = now;
            workState.Modify();
            // Clears passes left from an earlier visit, so a state reached again must be passed
            // anew.
            foreach (WorkUser wu in next.WorkUserList.Where(u => u.O_pass == true))
            {
                wu.O_pass = false;
                wu.Modify();
            }
            next.O_SendDate = now;
            next.O_FinishDate = null;
            // If saving the next state or moving the workflow fails, the method stops here. The
            // finish date and the cleared passes written above stay saved.
            if (!next.Modify() || !wf.MoveToState(next))
                return;
            // Code is empty when the state has no definition, so such a state never ends the
            // workflow. The comparison ignores case.
            bool end = next.Code.ToUpper() == "END";
            if (end)
            {
                wf.O_WorkFlowStatus = enWorkFlowStatus.END;
                wf.Modify();
                if (wf.DefWorkFlow != null && wf.DefWorkFlow.SetFileFinal)
                {
                    // Only documents already Final become WFFinal, and all others keep their
                    // status.
                    foreach (Doc d in wf.DocList.Where(d => d.O_dmsstatus == enDocStatus.Final))
                    {
                        d.OperateDocStatus = enDocStatus.WFFinal;
                        d.Modify();
                    }
                }
            }
            // The tag is the negated workflow number when the workflow ends, and otherwise the
            // next state's number. For example, ending workflow 12 gives -12, and moving to state
            // 40 gives 40.
            RunActive(wf, next, end ? -wf.O_WorkFlowno : next.O_stateno);
        }

        /// <summary>
        /// Runs the actions of the branch definition: tasks from its task templates, then logic
        /// projects (tagged in O_iuser1 for withdrawing), exported files, messages (Note: the next
        /// state's KeyWord, with the tasks) and SQL.
        /// </summary>
        private void RunActive(WorkFlow wf, WorkState next, int tag)
        {
            List<object> actives = defStateBrach.ActiveList;
            if (actives == null)
                return;
            List<Doc> docs = wf.DocList;
            List<Project> projects = wf.Project != null ? new List<Project> { wf.Project } : null;
            List<Task> tasks = new List<Task>();
            // All tasks are created before the second pass so that every message sent there
            // carries them, wherever the task templates stand in the list. A null result from
            // CreateTask counts as no tasks.
            foreach (TaskTemp t in actives.OfType<TaskTemp>())
                tasks.AddRange(t.CreateTask(docs, projects, next, null) ?? new List<Task>());
            // Actions run in list order. Task templates, already handled, and objects of any other
            // type match no case and are skipped.
            foreach (object o in actives)
            {
                if (o is DefLogicProject lp)
                {
                    Project p = lp.CreateLogicProject(wf.Project, docs, next.SelectUserList);
                    if (p != null)
                    {
                        // The tag is saved on the project so the project can be traced to the
                        // state or ended workflow that made it.
                        p.O_iuser1 = tag;
                        p.Modify();
                    }
                }
                else if (o is DefOutFile of)
                    docs.ForEach(d => of.ExportFile(d));
                else if (o is DefUserMessage um)
                    um.SendMessage(wf.doc, projects, docs, next.KeyWord, wf, tasks, null);
                else if (o is DefExcuteSQL sql)
                    sql.ExceteSQL(wf);
            }
        }
    }
}
