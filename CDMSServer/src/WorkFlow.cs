/*
 * Maps one row of dbo.CDMS_WorkFlow: a running workflow of a definition (DefWorkFlow), bound to a
 * project (O_ProjectNo) or to documents (Doc.O_WorkFlowno and Attach rows of type WorkFlow), with
 * its current state (O_StateNo) and its states (CDMS_WorkState). Columns and Write/Delete/Modify
 * follow Storage.cs. DBSource.NewWorkFlow starts one; WorkStateBranch moves it between states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace MELNOVO.CDMS.Server
{
    [Serializable]
    [Table(Name="dbo.CDMS_WorkFlow")]
    public class WorkFlow : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private int _O_WorkFlowno;
        private int _O_DefWorkFlowNo;
        private int? _O_StateNo;
        private int _O_ProjectNo;
        private enWorkFlowStatus _O_WorkFlowStatus;
        private DateTime? _O_CreateDate;
        private int? _O_iuser4;

        [Column(Name="o_workflowno", Storage="_O_WorkFlowno", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int O_WorkFlowno { get { return _O_WorkFlowno; } set { if (_O_WorkFlowno != value) { SendPropertyChanging(); _O_WorkFlowno = value; SendPropertyChanged("O_WorkFlowno"); } } }

        [Column(Name="o_defworkflowno", Storage="_O_DefWorkFlowNo", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_DefWorkFlowNo { get { return _O_DefWorkFlowNo; } set { if (_O_DefWorkFlowNo != value) { SendPropertyChanging(); _O_DefWorkFlowNo = value; SendPropertyChanged("O_DefWorkFlowNo"); } } }

        [Column(Name="o_stateno", Storage="_O_StateNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_StateNo { get { return _O_StateNo; } set { if (_O_StateNo != value) { SendPropertyChanging(); _O_StateNo = value; SendPropertyChanged("O_StateNo"); } } }

        [Column(Name="o_projectno", Storage="_O_ProjectNo", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public int O_ProjectNo { get { return _O_ProjectNo; } set { if (_O_ProjectNo != value) { SendPropertyChanging(); _O_ProjectNo = value; SendPropertyChanged("O_ProjectNo"); } } }

        [Column(Name="o_workflowstatus", Storage="_O_WorkFlowStatus", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public enWorkFlowStatus O_WorkFlowStatus { get { return _O_WorkFlowStatus; } set { if (_O_WorkFlowStatus != value) { SendPropertyChanging(); _O_WorkFlowStatus = value; SendPropertyChanged("O_WorkFlowStatus"); } } }

        [Column(Name="o_createdate", Storage="_O_CreateDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public DateTime? O_CreateDate { get { return _O_CreateDate; } set { if (_O_CreateDate != value) { SendPropertyChanging(); _O_CreateDate = value; SendPropertyChanged("O_CreateDate"); } } }

        [Column(Name="o_iuser4", Storage="_O_iuser4", DbType="Int", UpdateCheck=UpdateCheck.Never)]
        public int? O_iuser4 { get { return _O_iuser4; } set { if (_O_iuser4 != value) { SendPropertyChanging(); _O_iuser4 = value; SendPropertyChanged("O_iuser4"); } } }

        private EntityRef<Project> _Project;
        private EntityRef<DefWorkFlow> _DefWorkFlow;
        private EntityRef<WorkState> _CuWorkState;

        public WorkFlow()
        {
            _Project = default(EntityRef<Project>);
            _DefWorkFlow = default(EntityRef<DefWorkFlow>);
            _CuWorkState = default(EntityRef<WorkState>);
        }

        [Association(Name="FK_WorkFlow_Project", Storage="_Project", ThisKey="O_ProjectNo", OtherKey="O_projectno", IsForeignKey=true)]
        public Project Project
        {
            get { return Own(_Project.Entity); }
            set
            {
                if (_Project.Entity == value && _Project.HasLoadedOrAssignedValue)
                    return;
                SendPropertyChanging();
                _Project.Entity = value;
                _O_ProjectNo = value != null ? value.O_projectno : 0;
                SendPropertyChanged("Project");
            }
        }

        [Association(Name="FK_WorkFlow_DefWorkFlow", Storage="_DefWorkFlow", ThisKey="O_DefWorkFlowNo", OtherKey="O_No", IsForeignKey=true)]
        public DefWorkFlow DefWorkFlow { get { return Own(_DefWorkFlow.Entity); } }

        /// <summary>The current state (O_StateNo).</summary>
        [Association(Name="FK_WorkFlow_WorkState", Storage="_CuWorkState", ThisKey="O_StateNo", OtherKey="O_stateno", IsForeignKey=true)]
        public WorkState CuWorkState { get { return Own(_CuWorkState.Entity); } }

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
                    dBSource.DContext.WorkFlow.InsertOnSubmit(this);
                    dBSource.DataBaseSubmit();
                    dBSource.NewAudit(enActionType.WorkFlowCreate, O_WorkFlowno);
                    StatusWriteToDB = true;
                }
                else if (ModifyDataBase)
                {
                    return Modify();
                }
            }
            catch (Exception ex)
            {
                if (dBSource.DContext.GetChangeSet().Inserts.Contains(this))
                    dBSource.DContext.WorkFlow.DeleteOnSubmit(this);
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
            return Delete(false);
        }

        /// <summary>
        /// Without DeleteMark the workflow is only marked deleted (recycle bin); with DeleteMark the
        /// row is removed.
        /// </summary>
        public bool Delete(bool DeleteMark)
        {
            if (O_WorkFlowno == 0)
                return true;
            if (!DeleteMark)
            {
                O_WorkFlowStatus = enWorkFlowStatus.Delete;
                if (!Modify())
                    return false;
                dBSource.NewAudit(enActionType.WorkFlowDelete, O_WorkFlowno);
                return true;
            }
            dBSource.muxConsole.WaitOne();
            try
            {
                dBSource.DContext.WorkFlow.DeleteOnSubmit(this);
                dBSource.DataBaseSubmit();
                dBSource.NewAudit(enActionType.WorkFlowDelete, O_WorkFlowno, this.ToString + " 操作计算机:" + dBSource.ComputerName);
            }
            catch (Exception ex)
            {
                if (dBSource.DContext.GetChangeSet().Deletes.Contains(this))
                    dBSource.DContext.WorkFlow.InsertOnSubmit(this);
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
                    dBSource.NewAudit(enActionType.WorkFlowModify, O_WorkFlowno);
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

        /// <summary>Reloads the row and drops the cached lists.</summary>
        public bool Refresh()
        {
            try
            {
                dBSource.DContextRefresh(RefreshMode.OverwriteCurrentValues, this);
            }
            catch (Exception e)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, dBSource.IsDebug ? e.ToString() : e.Message);
                return false;
            }
            mDocList = null;
            mWorkStateList = null;
            mAllWorkAuditList = null;
            return true;
        }

        public int ID { get { return O_WorkFlowno; } }
        /// <summary>Source code, WF and the workflow number, e.g. A1WF4.</summary>
        public string KeyWord { get { return dBSource.DBSourceCode + "WF" + O_WorkFlowno; } }
        public new string ToString { get { return DefWorkFlow != null ? DefWorkFlow.ToString : O_WorkFlowno.ToString(); } }

        /// <summary>Set by the recycle bin; not stored.</summary>
        public bool DeleteWorkflow { get; set; }

        private List<Doc> mDocList = null;
        /// <summary>The documents bound to this workflow that are not deleted.</summary>
        public List<Doc> DocList
        {
            get
            {
                if (mDocList == null)
                    mDocList = dBSource.Bind(dBSource.DContext.Doc.Where(d => d.O_WorkFlowno == O_WorkFlowno && d.O_dmsstatus != enDocStatus.Delete).OrderBy(d => d.O_itemno));
                return mDocList;
            }
        }

        /// <summary>The first document of the workflow.</summary>
        public Doc doc { get { return DocList.Count > 0 ? DocList[0] : null; } }

        /// <summary>Removes the Attach rows that attach the document to this workflow.</summary>
        public bool DeleteDoc(Doc doc)
        {
            List<Attach> list = dBSource.Bind(dBSource.DContext.Attach.Where(a => a.O_typeno == enAttachFileType.WorkFlow && a.O_itemno == O_WorkFlowno && a.O_inote == doc.O_itemno));
            foreach (Attach a in list)
            {
                if (!a.Delete())
                    return false;
            }
            return true;
        }

        private List<WorkState> mWorkStateList = null;
        public List<WorkState> WorkStateList
        {
            get
            {
                if (mWorkStateList == null)
                    mWorkStateList = dBSource.Bind(dBSource.DContext.WorkState.Where(ws => ws.O_WorkFlowNo == O_WorkFlowno).OrderBy(ws => ws.O_stateno));
                return mWorkStateList;
            }
        }

        private List<WorkAudit> mAllWorkAuditList = null;
        /// <summary>The audit remarks written in all states of this workflow.</summary>
        public List<WorkAudit> AllWorkAuditList
        {
            get
            {
                if (mAllWorkAuditList == null)
                {
                    List<int> states = WorkStateList.Select(ws => ws.O_stateno).ToList();
                    mAllWorkAuditList = dBSource.Bind(dBSource.DContext.WorkAudit.Where(wa => states.Contains(wa.O_WorkStateNo)));
                }
                return mAllWorkAuditList;
            }
        }

        public string[] ExcuteDefnExpression(string expression)
        {
            return dBSource.ExcuteDefnExpression(Project, doc, this, null, expression, null);
        }

        /// <summary>
        /// The group a role keyword names: the users of this workflow's latest state of that code,
        /// else the role on the workflow's project or first document.
        /// </summary>
        public Group GetAllGroupByKeyWord(string keyword)
        {
            WorkState ws = string.IsNullOrEmpty(keyword) ? null : WorkStateList.LastOrDefault(s => s.Code.ToUpper() == keyword.ToUpper() && s.WorkUserList.Count > 0);
            if (ws != null)
                return ws.group;
            if (Project != null)
                return Project.GetGroupByKeyWord(keyword);
            return doc != null ? doc.GetGroupByKeyWord(keyword) : null;
        }

        /// <summary>
        /// What the login user may do: act while listed and not yet passed in the current state
        /// (MODIFY in the state that follows START, CHECK elsewhere), view a workflow taken part in,
        /// or nothing.
        /// </summary>
        public enWKUserStatus UserStatus
        {
            get
            {
                WorkState ws = CuWorkState;
                if (ws == null || dBSource.LoginUser == null)
                    return enWKUserStatus.NoActive;
                WorkUser wu = ws.CuWorkUser;
                if (wu != null && wu.O_pass != true && O_WorkFlowStatus == 0)
                {
                    WorkState pre = ws.PreWorkState;
                    return pre != null && pre.Code.ToUpper() == "START" ? enWKUserStatus.MODIFY : enWKUserStatus.CHECK;
                }
                return WorkStateList.Any(s => s.CuWorkUser != null) ? enWKUserStatus.VIEW : enWKUserStatus.NoActive;
            }
        }

        /// <summary>The audit rows of this workflow (created, changed, passed, withdrawn, deleted).</summary>
        public List<Audit> AllAuditList
        {
            get
            {
                enActionType[] types = { enActionType.WorkFlowCreate, enActionType.WorkFlowModify, enActionType.WorkFlowReBack, enActionType.WorkFlowDelete };
                return dBSource.Bind(dBSource.DContext.Audit.Where(a => a.O_objno == O_WorkFlowno && types.Contains(a.O_actiontype)).OrderBy(a => a.O_acttime));
            }
        }

        public List<DictData> ProblomTypeList { get { return new List<DictData>(); } }

        /// <summary>The other workflows that the documents of this one take part in.</summary>
        public List<WorkFlow> OtherWorkflowsList
        {
            get { return DocList.SelectMany(d => HistoryWorkflowList(d.O_itemno)).Distinct().ToList(); }
        }

        /// <summary>The workflows other than this one that the document is attached to.</summary>
        public List<WorkFlow> HistoryWorkflowList(int docID)
        {
            List<Attach> list = dBSource.Bind(dBSource.DContext.Attach.Where(a => a.O_typeno == enAttachFileType.WorkFlow && a.O_inote == docID && a.O_itemno != O_WorkFlowno));
            return list.Select(a => dBSource.GetWorkFlowByID(a.O_itemno)).Where(w => w != null && w.O_WorkFlowStatus != enWorkFlowStatus.Delete).Distinct().ToList();
        }

        public string CurrentWSDefaultAuditList
        {
            get { return CuWorkState != null && CuWorkState.DefWorkState != null ? CuWorkState.DefWorkState.DefualtAuditList ?? "" : ""; }
        }

        /// <summary>The keyword of this workflow's END state (the Note of the messages sent on ending), or "".</summary>
        public string GetENDWorkStateKeyword()
        {
            WorkState end = WorkStateList.LastOrDefault(s => s.Code.ToUpper() == "END");
            return end != null ? end.KeyWord : "";
        }

        /// <summary>
        /// The audit page of the workflow form in remote mode, as WorkFlowContentCtrl reads it, with
        /// the values the form shows locally: //Data holds the title, the states' line
        /// (UserString), the login user's status (Check, Modify or View), the withdraw button and
        /// the current state's default audits; a WSB node per branch of the current state (K its
        /// keyword, D its text) and a WA node per audit of AllWorkAuditList (U handler, C time, P
        /// comment, D reply, W state, K its index there).
        /// </summary>
        public string GetWorkFlowXML()
        {
            WorkState ws = CuWorkState;
            User login = dBSource.LoginUser;
            enWKUserStatus status = UserStatus;
            string stateName = ws == null ? "" : ws.DefWorkState != null && (ws.DefWorkState.O_Code.ToUpper() == "END" || O_WorkFlowStatus == enWorkFlowStatus.END) ? "流程结束" : ws.ToString;
            string title = status == enWKUserStatus.CHECK ? "(当前状态 : " + stateName + " 当前用户状态: 填写校审意见)"
                : status == enWKUserStatus.MODIFY ? "(当前流程状态 : " + stateName + " 当前用户状态: 设计修改)"
                : status == enWKUserStatus.VIEW ? "(当前流程状态 : " + stateName + " 当前用户状态: 浏览)" : "";
            int n = 0;
            string userString = WorkStateList.Count == 0 ? "异常....." : string.Join(" ", WorkStateList.Where(s => s.WorkUserList.Count > 0).Select(s =>
            {
                string users = string.Join(",", s.WorkUserList.Select(u => u.User != null ? u.User.ToString : ""));
                return ++n + " " + s.Description + (users.Length > 0 ? ":" + users : "");
            }));
            // Withdraw: an administrator (only the one named admin, with AdminShowReback 1) may
            // always delete; others get delete while modifying or in the first state after START.
            bool admin = login.IsAdmin && (dBSource.GetCDMSUserConfig("AdminShowReback") != "1" || login.Code == "admin");
            bool delete = status == enWKUserStatus.MODIFY || ws != null && ws.PreWorkState != null && ws.PreWorkState.Code.ToLower() == "start" && ws.O_Index == 1;
            bool enabled = admin || dBSource.GetCDMSUserConfig(delete ? "DONOTShowDeleteWF" : "DONOTShowRebackWF") != "1";
            return new XElement("Data",
                new XAttribute("Title", title),
                new XAttribute("UserString", userString),
                new XAttribute("UserStatus", status == enWKUserStatus.CHECK ? "Check" : status == enWKUserStatus.MODIFY ? "Modify" : "View"),
                new XAttribute("RebackVisible", (admin || CanWithDraw(login)).ToString().ToLower()),
                new XAttribute("RebackEnabled", enabled.ToString().ToLower()),
                new XAttribute("RebackText", admin || delete ? "删除流程" : "撤销提交"),
                new XAttribute("DefaultAuditList", CurrentWSDefaultAuditList),
                new XAttribute("HasOtherWorkflow", (OtherWorkflowsList.Count > 0).ToString().ToLower()),
                ws == null ? null : ws.workStateBranchList.Select(b => new XElement("WSB", new XAttribute("K", b.KeyWord), new XAttribute("D", b.defStateBrach.O_Description ?? ""))),
                AllWorkAuditList.Select((wa, i) =>
                {
                    User checker = dBSource.GetUserByID(wa.O_CheckerID);
                    WorkState state = WorkStateList.FirstOrDefault(s => s.ID == wa.O_WorkStateNo);
                    return new XElement("WA",
                        new XAttribute("U", wa.workUser != null && wa.workUser.User != null ? wa.workUser.User.ToString : checker != null ? checker.ToString : wa.O_CheckerID.ToString()),
                        new XAttribute("C", wa.O_CheckDate.ToString()), new XAttribute("P", wa.O_Problom ?? ""), new XAttribute("D", wa.O_DesignerCom ?? ""),
                        new XAttribute("W", state != null ? state.Description : ""), new XAttribute("K", i));
                })).ToString();
        }

        /// <summary>
        /// Whether the login user may withdraw the last step (WorkFlowEvent.CanWorkFlowWithDraw's
        /// rule): of an ended workflow, a user of its last state; else, while no one of the current
        /// state has passed or written an audit, a user who passed the state before, or the
        /// starter from the first state after START or while the first state is current again.
        /// </summary>
        private bool CanWithDraw(User login)
        {
            WorkState ws = CuWorkState;
            if (ws == null)
                return false;
            if (O_WorkFlowStatus == enWorkFlowStatus.Finish)
                return ws.WorkUserList.Any(wu => wu.O_userno == login.O_userno);
            WorkState pre = ws.PreWorkState;
            if (pre == null || ws.WorkUserList.Any(wu => wu.O_pass == true) || ws.WorkAuditList.Count > 0)
                return false;
            WorkUser starter = WorkStateList[0].WorkUserList.FirstOrDefault();
            return pre.WorkUserList.Any(wu => wu.O_pass.HasValue && wu.O_userno == login.O_userno)
                || starter != null && starter.O_userno == login.O_userno && (pre.Code == "START" || ws.Code == WorkStateList[0].Code);
        }

        /// <summary>
        /// The other pages of the workflow form in remote mode, as WorkFlowContentCtrl reads them:
        /// the definition's Code and Desc, an Attach node per document (or, with none, for the
        /// project), CanAddDoc, an item per step of the history (the start, then AllAuditList), a
        /// state node per state with users holding a node per user, and HasOtherWorkflow.
        /// </summary>
        public string GetWorkFlowOtherPageXML()
        {
            Func<string, string, string, string, string, DateTime, DateTime?, string, XElement> attach = (type, code, desc, name, size, create, update, status) =>
                new XElement("Attach", new XAttribute("type", type), new XAttribute("code", code), new XAttribute("desc", desc), new XAttribute("name", name ?? ""),
                    new XAttribute("size", size), new XAttribute("create", create.ToString()), new XAttribute("update", update.ToString()), new XAttribute("status", status));
            WorkUser starter = WorkStateList.Count > 0 ? WorkStateList[0].WorkUserList.FirstOrDefault() : null;
            return new XElement("Data",
                new XElement("Code", DefWorkFlow != null ? DefWorkFlow.O_Code : ""),
                new XElement("Desc", DefWorkFlow != null ? DefWorkFlow.O_Description : ""),
                DocList.Count > 0 ? DocList.Select(d => attach("doc", d.Code, d.Description, d.O_filename, d.O_size.ToString(), d.O_credatetime, d.O_updatetime, d.O_dmsstatus.ToString()))
                    : Project == null ? null : new[] { attach("project", Project.Code, Project.Description, "", "", Project.O_credatetime, Project.O_updatetime, Project.O_status.ToString()) },
                new XElement("CanAddDoc", (UserStatus == enWKUserStatus.CHECK || UserStatus == enWKUserStatus.MODIFY).ToString()),
                starter == null || starter.User == null ? null : new XElement("item", new XAttribute("user", starter.User.ToString), new XAttribute("oper", "发起流程"), new XAttribute("time", O_CreateDate.ToString())),
                AllAuditList.Select(a => new XElement("item", new XAttribute("user", a.user != null ? a.user.ToString : ""), new XAttribute("oper", a.O_comments ?? ""), new XAttribute("time", a.O_acttime.ToString()))),
                WorkStateList.Where(s => s.WorkUserList.Count > 0).Select(s => new XElement("state",
                    new XAttribute("text", s.ToString + (CuWorkState == s && !s.ToString.EndsWith("(流程结束)") ? " [←当前状态]" : s.IsRuning ? " [运行]" : "")),
                    s.WorkUserList.Select(u => new XElement("user", new XAttribute("text", u.User == null ? "" : (u.O_indx > 0 ? u.O_indx + "." : "") + u.User.ToString
                        + (u.workStateBranch != null && u.GetHistoryList().Count > 0 ? "[" + u.workStateBranch.defStateBrach.O_Description + "]" : "") + (u.O_pass == true ? "[通过]" : "")))))),
                new XElement("HasOtherWorkflow", (OtherWorkflowsList.Count > 0).ToString())).ToString();
        }

        /// <summary>
        /// Makes workState the current state (a finished workflow runs again) and gives it its
        /// branches.
        /// </summary>
        public bool MoveToState(WorkState workState)
        {
            if (workState == null)
                return false;
            O_StateNo = workState.O_stateno;
            _CuWorkState.Entity = workState;
            if (O_WorkFlowStatus == enWorkFlowStatus.END)
                O_WorkFlowStatus = 0;
            return Modify() && workState.CreateBranches();
        }

        /// <summary>A new state of this workflow made from defWorkState, written at once; null when writing fails.</summary>
        public WorkState NewWorkState(DefWorkState defWorkState)
        {
            if (defWorkState == null)
                return null;
            WorkState ws = new WorkState();
            ws.dBSource = dBSource;
            ws.O_WorkFlowNo = O_WorkFlowno;
            ws.O_DefStateNo = defWorkState.O_No;
            ws.O_Index = defWorkState.O_Index;
            ws.StatusNew = true;
            List<WorkState> list = WorkStateList; // loaded before the insert, so the row is added once
            if (!ws.Write())
                return null;
            list.Add(ws);
            return ws;
        }

        /// <summary>An audit remark of the login user in the current state, written at once; null when that fails.</summary>
        public WorkAudit NewAudit(string audit, int problomType)
        {
            WorkState ws = CuWorkState;
            if (ws == null || dBSource.LoginUser == null)
                return null;
            WorkAudit wa = new WorkAudit();
            wa.dBSource = dBSource;
            wa.O_WorkStateNo = ws.O_stateno;
            wa.O_CheckerID = dBSource.LoginUser.O_userno;
            wa.O_CheckDate = dBSource.GetServerDateTime();
            wa.O_Problom = audit;
            wa.O_ProblomType = problomType;
            wa.workUser = ws.CuWorkUser;
            wa.StatusNew = true;
            List<WorkAudit> list = ws.WorkAuditList; // loaded before the insert, so the row is added once
            if (!wa.Write())
                return null;
            list.Add(wa);
            if (mAllWorkAuditList != null)
                mAllWorkAuditList.Add(wa);
            return wa;
        }
    }
}
