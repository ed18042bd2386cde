/*
 * Chooses the users for a workflow's next state, driven by the O_Role text of the state
 * definition. SelectUser splits that text on colons and routes to one of three things: the general
 * user picker in SimpleSelUser, the state's CheckGroup, or a role lookup on one project or on
 * several sibling projects found by SelProjectsByKeyWord. Role lookups return a lone member
 * directly and otherwise show a string list dialog; when nothing is picked there, the general
 * picker opens. Two static fields carry context into SimpleSelUser, so they are set right before
 * the nested call that reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;

namespace MELNOVO.CDMS.Common
{
    public class SelUserForNextState
    {
        /// <summary>
        /// Prefix for the general picker's title. SelectUser empties it on its zero-, one- and
        /// two-part paths and sets it to the current project while looping over chosen projects.
        /// </summary>
        private static string ProjectDesc = "";
        /// <summary>
        /// SelUserOnOneProject sets this only for the span of one SimpleSelUser call. While it is
        /// set, role lookups use this project before the workflow's project or the first document.
        /// </summary>
        private static MELNOVO.CDMS.Server.Project RoleProject = null;
        /// <summary>
        /// 用户选择
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="selectRole"></param>
        /// <param name="isSelectRole"></param>
        /// <returns></returns>
        public static MELNOVO.CDMS.Server.Group SimpleSelUser(MELNOVO.CDMS.Server.WorkState ws, String selectRole, Boolean isSelectRole)
        {
            MELNOVO.CDMS.Server.DBSource source = ws.dBSource;
            bool isAll = false;
            List<Object> possiblelist = null;
            List<MELNOVO.CDMS.Server.User> defaultlist = null;
            if (!String.IsNullOrEmpty(selectRole))
            {
                MELNOVO.CDMS.Server.Group possibleGroup = null;
                // With isSelectRole the candidates are the state's SelectUserList, each user added
                // once. Otherwise they come from the role keyword on RoleProject, else the
                // workflow's project, else the first document.
                if (isSelectRole)
                {
                    if (ws != null && ws.SelectUserList != null)
                    {
                        foreach (MELNOVO.CDMS.Server.User user in ws.SelectUserList)
                        {
                            if (possibleGroup == null)
                                possibleGroup = ws.dBSource.NewGroup();
                            if (!possibleGroup.ContainUser(user))
                                possibleGroup.AddUser(user);
                        }
                    }
                }
                else
                {
                    possibleGroup = RoleProject != null ? RoleProject.GetGroupByKeyWord(selectRole) : (ws.WorkFlow.Project != null ? ws.WorkFlow.Project.GetGroupByKeyWord(selectRole) : ws.WorkFlow.DocList[0].GetGroupByKeyWord(selectRole));
                }
                if (possibleGroup != null && possibleGroup.UserList != null)
                {
                    // A single candidate is returned without any dialog.
                    if (possibleGroup.UserList.Count == 1)
                    {
                        return possibleGroup;
                    }
                    else if (possibleGroup.UserList.Count > 1)
                    {
                        List<String> tempSelectedUserStrings = new List<string>();
                        foreach (MELNOVO.CDMS.Server.User user in possibleGroup.UserList)
                        {
                            tempSelectedUserStrings.Add(user.ToString);
                        }
                        MELNOVO.CDMS.Server.Group group = null;

                        // Users are listed by display text, and picks are mapped back by comparing
                        // that text ignoring case, so every candidate with matching text is taken.
                        // Each match becomes its own one-user group in GroupList, not in UserList.
                        fmSelString fm = new fmSelString(tempSelectedUserStrings, null, true);
                        fm.Text = "选择 " + ws.ToString + " 人员";
                        fm.ShowDialog();
                        if (fm.DialogResult == DialogResult.OK
                            && fm.SelStrings != null && fm.SelStrings.Count > 0)
                        {
                            foreach (String str in fm.SelStrings)
                            {
                                foreach (MELNOVO.CDMS.Server.User user in possibleGroup.UserList)
                                {
                                    if (str.ToUpper() == user.ToString.ToUpper())
                                    {
                                        if (group == null)
                                            group = user.dBSource.NewGroup();
                                        MELNOVO.CDMS.Server.Group tempGroup = user.dBSource.NewGroup(user);
                                        group.GroupList.Add(tempGroup);
                                    }
                                }

                            }
                        }
                        fm.Dispose();
                        // A cancelled dialog or no match leaves group null, and control falls
                        // through to the general picker below.
                        if ((group != null && group.UserList != null && group.UserList.Count > 0) || (group != null && group.GroupList != null && group.GroupList.Count > 0))
                            return group;
                    }
                }
            }
            // The state's SelectUserList is copied and handed to the picker as its default list;
            // the role candidates above do not restrict this picker.
            if (ws.SelectUserList != null && ws.SelectUserList.Count > 0)
            {
                defaultlist = new List<MELNOVO.CDMS.Server.User>();
                foreach (MELNOVO.CDMS.Server.User tempItem in ws.SelectUserList)
                {
                    defaultlist.Add(tempItem);
                }
            }

            String desc = ProjectDesc + "选择 " + ws.DefWorkState.ToString + " 人员";
            MELNOVO.CDMS.Server.CDMS.Write("fmSelUserOrGroup：弹框前");
            fmSelUserOrGroup fm1 = new fmSelUserOrGroup(source, MELNOVO.CDMS.Common.enCallerName.User, true, isAll, possiblelist, defaultlist);
            fm1.Text = desc;
            fm1.ShowDialog();
            MELNOVO.CDMS.Server.CDMS.Write("fmSelUserOrGroup：弹框后");
            MELNOVO.CDMS.Server.Group group1 = null;
            // Only User objects from the picker's result are added, and other kinds of items are
            // ignored. Choosing nothing returns null.
            if (fm1.ListObject != null && fm1.ListObject.Count > 0)
            {
                group1 = source.NewGroup();
                foreach (Object objectItem in fm1.ListObject)
                {
                    if (objectItem is MELNOVO.CDMS.Server.User)
                        group1.AddUser(objectItem as MELNOVO.CDMS.Server.User);
                }
            }
            fm1.Dispose();
            return group1;
        }
        /// <summary>
        /// With no role the role block is skipped, so the general picker opens at once with
        /// SelectUserList as its defaults.
        /// </summary>
        public static MELNOVO.CDMS.Server.Group SimpleSelUser(MELNOVO.CDMS.Server.WorkState ws)
        {
            return SimpleSelUser(ws, null, false);
        }
        /// <summary>
        /// 选择一个项目下的某个角色人员
        /// </summary>
        /// <param name="ws">当前的workstate</param>
        /// <param name="role">角色标识 如 dm dh sh pzsp sj</param>
        /// <returns></returns>
        public static MELNOVO.CDMS.Server.Group SelUserOnOneProject(MELNOVO.CDMS.Server.WorkState ws, MELNOVO.CDMS.Server.Project proj,
            String role, bool isSelectedRole)
        {
            MELNOVO.CDMS.Server.Group group = null;

            MELNOVO.CDMS.Server.Group possibleGroup = null;
            // With isSelectedRole the candidates come from SelectUserList instead of the project's
            // role group, the same way SimpleSelUser builds them.
            if (isSelectedRole)
            {
                if (ws != null && ws.SelectUserList != null)
                {
                    foreach (MELNOVO.CDMS.Server.User user in ws.SelectUserList)
                    {
                        if (possibleGroup == null)
                            possibleGroup = ws.dBSource.NewGroup();
                        if (!possibleGroup.ContainUser(user))
                            possibleGroup.AddUser(user);
                    }
                }
            }
            else
            {
                possibleGroup = proj.GetGroupByKeyWord(role);
            }
            //如果没有该角色直接选人
            if (possibleGroup == null)
            {
                group = SimpleSelUser(ws, null, isSelectedRole);
            }
            else if (possibleGroup != null && possibleGroup.UserList != null && possibleGroup.UserList.Count > 1)
            {
                // RoleProject aims SimpleSelUser's role lookup at proj. The finally clears it even
                // if the dialog throws, so later calls are not sent to this project.
                RoleProject = proj;
                try
                {
                    group = SimpleSelUser(ws, role, isSelectedRole);
                }
                finally
                {
                    RoleProject = null;
                }
            }
            //如果只有一个人、则直接返回。
            else
            {
                // A group with one user, no users or a null UserList is returned as it is, without
                // a dialog.
                group = possibleGroup;
            }
            return group;
        }

        /// <summary>
        /// O_Role is split on ':' with empty parts dropped, so "a::b" acts like "a:b". No part
        /// opens the general picker. One part uses CheckGroup when it has any user, else the
        /// picker; the part's text is not read. "SELECT:role", with SELECT in any case, chooses
        /// from SelectUserList for the workflow's project. "KEY:role" lets the user pick projects
        /// of template KEY, then picks role users per project. Three or more parts return null.
        /// </summary>
        public static MELNOVO.CDMS.Server.Group SelectUser(MELNOVO.CDMS.Server.WorkFlow wf, MELNOVO.CDMS.Server.WorkState ws)
        {
            String defn = String.IsNullOrEmpty(ws.DefWorkState.O_Role) ? "" : ws.DefWorkState.O_Role;
            String[] defnArr = defn.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            MELNOVO.CDMS.Server.Group group = null;
            if (defnArr == null || defnArr.Length <= 0)
            {
                ProjectDesc = "";
                MELNOVO.CDMS.Server.CDMS.Write("SimpleSelUser：选人前");
                group = SimpleSelUser(ws);
                MELNOVO.CDMS.Server.CDMS.Write("SimpleSelUser：选人后");
            }
            //如果上一步检出人员为null则弹出选择人员
            else if (defnArr.Length == 1)
            {
                ProjectDesc = "";
                group = ws.CheckGroup;
                if (group == null || group.AllUserList == null || group.AllUserList.Count <= 0)
                {
                    group = SimpleSelUser(ws);
                }
            }
            else if (defnArr.Length == 2)
            {
                ProjectDesc = "";
                if (defnArr[0].ToUpper() == "SELECT")
                {
                    // When the workflow has no project, the first document's project is used.
                    group = SelUserOnOneProject(ws, wf.Project != null ? wf.Project : wf.DocList[0].Project,
                        defnArr[1], true);
                }
                else
                {
                    List<MELNOVO.CDMS.Server.Project> projs = MELNOVO.CDMS.Common.SelUserForNextState.SelProjectsByKeyWord(defnArr[0], wf);
                    if (projs != null && projs.Count > 0)
                    {
                        List<String> tempSelectedUserStrings = new List<string>();
                        Hashtable userHash = new Hashtable();
                        foreach (MELNOVO.CDMS.Server.Project proj in projs)
                        {
                            if (userHash.ContainsKey(proj.ToString))
                                continue;
                            tempSelectedUserStrings.Add(proj.ToString);
                            // Projects that share the same display text are listed once.
                            userHash.Add(proj.ToString, proj);
                        }
                        fmSelString fm = new fmSelString(tempSelectedUserStrings, null, true);
                        // The dialog title takes the template description of the first project
                        // found.
                        fm.Text = "选择参与 " + ws.DefWorkState.O_Description + " 的" + projs[0].TempDefn.Description;
                        fm.ShowDialog();
                        List<MELNOVO.CDMS.Server.Project> selectedProjects = new List<MELNOVO.CDMS.Server.Project>();
                        if (fm.SelStrings != null && fm.SelStrings.Count > 0)
                        {
                            foreach (String str in fm.SelStrings)
                            {
                                if (userHash.ContainsKey(str))
                                {
                                    selectedProjects.Add((MELNOVO.CDMS.Server.Project)userHash[str]);
                                }
                            }
                        }
                        fm.Dispose();
                        // If no project is picked, group stays null and the general picker is not
                        // opened.
                        if (selectedProjects.Count > 0)
                        {
                            group = ws.dBSource.NewGroup();
                            foreach (MELNOVO.CDMS.Server.Project oneProj in selectedProjects)
                            {
                                // Each SimpleSelUser dialog opened for this project carries the
                                // project's name in its title.
                                ProjectDesc = "为 " + oneProj.ToString + " ";

                                // Each project's result is nested with AddGroup. A project that
                                // yields null adds nothing, so the returned group can be empty.
                                MELNOVO.CDMS.Server.Group tempGroup = SelUserOnOneProject(ws, oneProj, defnArr[1], false);

                                if (tempGroup != null)
                                {
                                    group.AddGroup(tempGroup);
                                }
                            }
                        }
                    }
                    else
                    {
                        // No matching projects: fall back to the general picker.
                        group = SimpleSelUser(ws);
                    }
                }
            }
            return group;
        }
        /// <summary>
        /// Walks up from the workflow's project, or the first document's, to the nearest ancestor
        /// whose template code equals keyword ignoring case, then returns every child of that
        /// ancestor's parent with the same code. Example: project P sits under U (code UNIT) under
        /// S; keyword "unit" matches U and returns all children of S coded UNIT, U included. The
        /// result is an empty list when no ancestor matches or the match has no parent. The walk
        /// also stops at a project with empty display text.
        /// </summary>
        public static List<MELNOVO.CDMS.Server.Project> SelProjectsByKeyWord(String keyword, MELNOVO.CDMS.Server.WorkFlow wf)
        {
            MELNOVO.CDMS.Server.Project proj = wf.Project != null ? wf.Project : wf.DocList[0].Project;
            MELNOVO.CDMS.Server.Project parentProj = null;
            keyword = keyword.ToUpper();
            while (proj != null && !String.IsNullOrEmpty(proj.ToString))
            {
                if (proj.TempDefn != null && proj.TempDefn.Code.ToUpper() == keyword)
                {
                    parentProj = proj.ParentProject;
                    break;
                }
                proj = proj.ParentProject;
            }
            List<MELNOVO.CDMS.Server.Project> projs = new List<MELNOVO.CDMS.Server.Project>();
            if (parentProj == null)
                return projs;
            foreach (MELNOVO.CDMS.Server.Project child in parentProj.ChildProjectList)
            {
                if (child.TempDefn != null && child.TempDefn.Code.ToUpper() == keyword)
                {
                    projs.Add(child);
                }
            }
            return projs;
        }

    }
}
