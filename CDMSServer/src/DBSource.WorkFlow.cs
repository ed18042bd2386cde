using System.Collections.Generic;

namespace MELNOVO.CDMS.Server
{
    public partial class DBSource
    {
        /// <summary>
        /// Starts a workflow of defWorkFlow on the documents (attached as the workflow form adds
        /// them) or, with none, on project, and keeps project (the documents' folder, which the
        /// branch actions use): the workflow row and its START state, holding the login user, with
        /// its branches. The starter then passes a START branch into the first state.
        /// Null when the definition has no START state or a write fails.
        /// </summary>
        public WorkFlow NewWorkFlow(DefWorkFlow defWorkFlow, Project project, List<Doc> docList)
        {
            DefWorkState start = defWorkFlow == null ? null : defWorkFlow.DefWorkStateList.Find(s => s.O_Code.ToUpper() == "START");
            if (start == null || LoginUser == null)
                return null;
            bool onDocs = docList != null && docList.Count > 0;
            WorkFlow wf = new WorkFlow();
            wf.dBSource = this;
            wf.O_DefWorkFlowNo = defWorkFlow.O_No;
            wf.O_ProjectNo = project == null ? 0 : project.O_projectno;
            wf.O_CreateDate = GetServerDateTime();
            wf.O_iuser4 = LoginUser.O_userno;
            wf.StatusNew = true;
            if (!wf.Write())
                return null;
            bool ok = true;
            if (onDocs)
            {
                foreach (Doc doc in docList)
                {
                    doc.WorkFlow = wf;
                    ok &= doc.Modify() && NewAttach(wf.O_WorkFlowno, doc.O_projectno, enAttachFileType.WorkFlow, "", "", doc.O_itemno, 0) != null;
                }
            }
            else if (project != null)
            {
                project.WorkFlow = wf;
                ok = project.Modify();
            }
            WorkState ws = ok ? wf.NewWorkState(start) : null;
            if (ws == null || !ws.AfterAddUser(LoginUser) || !wf.MoveToState(ws))
            {
                wf.Delete();
                return null;
            }
            return wf;
        }
    }
}
