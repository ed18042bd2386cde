/*
 * Builds trees of projects and documents under a parent project from template definitions. Items
 * come either from the template's code and description expressions or from the tasks of a loaded
 * schedule plan. The expression overload creates one level and can recurse into child templates by
 * itself. The plan overload decides, per template, whether to use the expressions, the top-level
 * tasks, or the subtasks of the task a project was created from, and then recurses through
 * CreateCircle. Each object created by these paths goes through the creation-condition check and
 * is deleted again if it fails. OnFinishedCreateOne is the one piece of state shared across calls,
 * and the reference-expression parser drives every plan-related decision.
 */
using System;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    using CDMS = MELNOVO.CDMS.Server.CDMS;
    /// <summary>
    /// Every member is static and there are no instance fields, so the only state shared between
    /// calls is the OnFinishedCreateOne hook. Assigning it from one caller replaces it for every
    /// other caller in the process.
    /// </summary>
    public class PTManager
    {
        #region 完成一级返回事件
        /// <summary>
        /// 回调外部调用者
        /// </summary>
        public delegate void FinishedCreateOne(object projectOrDoc, string detail, int iRemain, int iCreated);
        /// <summary>
        /// This is a static hook shared by all callers. It is invoked synchronously on the creating
        /// thread after each level or item, and the count arguments are always passed as 0.
        /// </summary>
        public static FinishedCreateOne OnFinishedCreateOne = null;
        #endregion
        #region public
        /// <summary>
        /// 根据指定模版创建项目列表
        /// </summary>
        public static List<Object> CreateProjectListByTempDefn(Project pProject, TempDefn subTempDefn, bool isBuiltAll)
        {
            // The list is created only when the first item passes its creation condition. A call
            // that creates nothing, or whose items are all rejected, therefore returns null rather
            // than an empty list. Callers in this class test both for null and for Count, so
            // either outcome is handled.
            List<Object> projectList = null;
            try
            {
                // This early return comes before the callback, so a rejected input raises no
                // notification. Only Project and Doc templates are accepted, so the type branches
                // further down see only these two values.
                if (pProject == null || subTempDefn == null || (subTempDefn.Attr_type != enAttrType.enAttrType_Project && subTempDefn.Attr_type != enAttrType.enAttrType_Doc))
                    return null;
                #region 创建项目
                // With no expressions there is nothing to create. projectList is still null here,
                // so the recursion block below never runs, and the method only raises the callback
                // and returns null.
                if ((string.IsNullOrEmpty(subTempDefn.Code_Expression)) && (string.IsNullOrEmpty(subTempDefn.Desc_Expression)))
                {
                    if (isBuiltAll)
                    {
                        if (subTempDefn.ChildTempDefnList != null && subTempDefn.ChildTempDefnList.Count > 0)
                        {
                            foreach (TempDefn temp_childTempDefn in subTempDefn.ChildTempDefnList)
                            {
                                if (projectList != null && projectList.Count > 0)
                                {
                                    foreach (Object temp_object in projectList)
                                    {
                                        if (temp_object is Project)
                                        {
                                            Project temp_pPrj = (Project)temp_object;
                                            CreateProjectListByTempDefn(temp_pPrj, temp_childTempDefn, isBuiltAll);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The callback fires even when nothing was created, with an empty detail
                    // string.
                    if (OnFinishedCreateOne != null) OnFinishedCreateOne(pProject, "", 0, 0);
                    return projectList;
                }
                #endregion
                #region 根据表达式创建多个项目或文档
                string[] temp_Code_Exprs = null;
                string[] temp_Desc_Exprs = null;
                // Both expressions are evaluated on the parent project, because the new items do
                // not exist yet. Each returned string is used either as one item's code or
                // description or, for a field-mapped expression, as one half of a code and
                // description pair.
                if (!string.IsNullOrEmpty(subTempDefn.Code_Expression)) temp_Code_Exprs = pProject.ExcuteDefnExpression(subTempDefn.Code_Expression);
                if (!string.IsNullOrEmpty(subTempDefn.Desc_Expression)) temp_Desc_Exprs = pProject.ExcuteDefnExpression(subTempDefn.Desc_Expression);
                // From here on there are three shapes per type. Codes and descriptions paired by
                // index, codes only, or descriptions only. The codes-only and descriptions-only
                // shapes split again on whether the expression maps to fields, which changes how
                // the result array is read.
                if (subTempDefn.Attr_type == enAttrType.enAttrType_Project)
                {
                    #region 创建项目
                    if (temp_Code_Exprs != null && temp_Code_Exprs.Length > 0)
                    {
                        if (temp_Desc_Exprs != null && temp_Desc_Exprs.Length > 0)
                        {
                            // The loop is driven by the code list, so the code count decides how
                            // many projects are attempted. For example, 2 codes with 5
                            // descriptions give 2 projects, and the last 3 descriptions are never
                            // read.
                            for (int i = 0; i < temp_Code_Exprs.Length; i++)
                            {
                                string temp_Code_Expr = temp_Code_Exprs[i];
                                string temp_Desc_Expr = "";
                                // The description list may be shorter than the code list. Missing
                                // descriptions become "", so 3 codes with 2 descriptions give a
                                // third item with an empty description.
                                if (i < temp_Desc_Exprs.Length) temp_Desc_Expr = temp_Desc_Exprs[i];
                                // The third argument is null in every NewProject call in this
                                // file. A null return means creation did not happen, so the entry
                                // is skipped and there is nothing to delete.
                                Project newProject = pProject.NewProject(temp_Code_Expr, temp_Desc_Expr, null, subTempDefn);
                                if (newProject == null)
                                    continue;
                                // The creation condition is checked after the object already
                                // exists, because the condition expressions are evaluated against
                                // the new object. A failing condition deletes it again.
                                if (!IsNewProjectOrDocAvailible(newProject))
                                {
                                    newProject.Delete();
                                    continue;
                                }
                                if (projectList == null) projectList = new List<Object>();
                                // Contains guards against the same object being added twice when
                                // two expression entries resolve to it.
                                if (!projectList.Contains(newProject)) projectList.Add(newProject);
                            }
                        }
                        else
                        {
                            // The choice between reading pairs and reading single codes depends on
                            // the template's expression text, not on the evaluated values. The
                            // same result array is therefore read in two different ways depending
                            // on the template.
                            if (CDMS.IsToField(subTempDefn.Code_Expression))
                            {
                                // For a field-mapped expression the result alternates code and
                                // description, as in [c1, d1, c2, d2]. The loop stops at Length -
                                // 1 so that an odd trailing element is ignored and never read past
                                // the end.
                                for (int i = 0; i < temp_Code_Exprs.Length - 1; i += 2)
                                {
                                    string temp_Code_Expr = temp_Code_Exprs[i];
                                    string temp_Desc_Expr = temp_Code_Exprs[i + 1];
                                    // Both halves of the pair come from the code result array,
                                    // because no description expression exists in this branch.
                                    Project newProject = pProject.NewProject(temp_Code_Expr, temp_Desc_Expr, null, subTempDefn);
                                    if (newProject == null)
                                        continue;
                                    if (!IsNewProjectOrDocAvailible(newProject))
                                    {
                                        newProject.Delete();
                                        continue;
                                    }
                                    if (projectList == null) projectList = new List<Object>();
                                    if (!projectList.Contains(newProject)) projectList.Add(newProject);
                                }
                            }
                            else
                            {
                                // Each value becomes one project with an empty description. With a
                                // result of ["A", "B"], two projects with codes A and B are
                                // attempted, and each is checked and kept or deleted on its own.
                                foreach (String temp_Code_Expr in temp_Code_Exprs)
                                {
                                    Project newProject = pProject.NewProject(temp_Code_Expr, "", null, subTempDefn);
                                    if (newProject == null)
                                        continue;
                                    if (!IsNewProjectOrDocAvailible(newProject))
                                    {
                                        newProject.Delete();
                                        continue;
                                    }
                                    if (projectList == null) projectList = new List<Object>();
                                    if (!projectList.Contains(newProject)) projectList.Add(newProject);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (temp_Desc_Exprs != null && temp_Desc_Exprs.Length > 0)
                        {
                            // When there are no codes, the description expression alone supplies
                            // the items, and the same field-mapping test applies to it.
                            if (CDMS.IsToField(subTempDefn.Desc_Expression))
                            {
                                // Pairs are read from the description result here. With [c1, d1,
                                // c2], the loop runs only for i = 0 and gives code c1 with
                                // description d1, and c2 is dropped.
                                for (int i = 0; i < temp_Desc_Exprs.Length - 1; i += 2)
                                {
                                    String temp_Code_Expr = temp_Desc_Exprs[i];
                                    String temp_Desc_Expr = temp_Desc_Exprs[i + 1];

                                    Project newProject = pProject.NewProject(temp_Code_Expr, temp_Desc_Expr, null, subTempDefn);
                                    if (newProject == null)
                                        continue;
                                    if (!IsNewProjectOrDocAvailible(newProject))
                                    {
                                        newProject.Delete();
                                        continue;
                                    }
                                    if (projectList == null) projectList = new List<Object>();
                                    if (!projectList.Contains(newProject)) projectList.Add(newProject);
                                }
                            }
                            else
                            {
                                foreach (String temp_Desc_Expr in temp_Desc_Exprs)
                                {
                                    // An empty code is passed, so the project is identified only
                                    // by its description.
                                    Project newProject = pProject.NewProject("", temp_Desc_Expr, null, subTempDefn);
                                    if (newProject == null)
                                        continue;
                                    if (!IsNewProjectOrDocAvailible(newProject))
                                    {
                                        newProject.Delete();
                                        continue;
                                    }
                                    if (projectList == null) projectList = new List<Object>();
                                    if (!projectList.Contains(newProject)) projectList.Add(newProject);
                                }
                            }
                        }
                    }
                    #endregion
                }
                else if (subTempDefn.Attr_type == enAttrType.enAttrType_Doc)
                {
                    #region 创建文档
                    // Documents follow the same four shapes as projects, but go through NewDoc.
                    // The first argument of NewDoc is the template's FileName, so every document
                    // created in one call of this branch shares that name.
                    if (temp_Code_Exprs != null && temp_Code_Exprs.Length > 0)
                    {
                        if (temp_Desc_Exprs != null && temp_Desc_Exprs.Length > 0)
                        {
                            // Unlike the project branch, documents stop at the shorter of the two
                            // lists, so extra codes without a matching description produce no
                            // document.
                            for (int i = 0; i < temp_Code_Exprs.Length && i < temp_Desc_Exprs.Length; i++)
                            {
                                String temp_Code_Expr = temp_Code_Exprs[i];
                                String temp_Desc_Expr = temp_Desc_Exprs[i];

                                // A null document is skipped without cleanup, as in the project
                                // branch. A document that exists but fails its condition is
                                // deleted before the next entry.
                                Doc newDoc = pProject.NewDoc(subTempDefn.FileName, temp_Code_Expr, temp_Desc_Expr, subTempDefn);
                                if (newDoc == null)
                                    continue;
                                if (!IsNewProjectOrDocAvailible(newDoc))
                                {
                                    newDoc.Delete();
                                    continue;
                                }
                                if (projectList == null) projectList = new List<Object>();
                                if (!projectList.Contains(newDoc)) projectList.Add(newDoc);
                            }
                        }
                        else
                        {
                            if (CDMS.IsToField(subTempDefn.Code_Expression))
                            {
                                // Example: [c1, d1, c2, d2] gives two documents, (c1, d1) and (c2,
                                // d2). A five-element result gives the same two documents and
                                // ignores the fifth element.
                                for (int i = 0; i < temp_Code_Exprs.Length - 1; i += 2)
                                {
                                    String temp_Code_Expr = temp_Code_Exprs[i];
                                    String temp_Desc_Expr = temp_Code_Exprs[i + 1];

                                    Doc newDoc = pProject.NewDoc(subTempDefn.FileName, temp_Code_Expr, temp_Desc_Expr, subTempDefn);
                                    if (newDoc == null)
                                        continue;
                                    if (!IsNewProjectOrDocAvailible(newDoc))
                                    {
                                        newDoc.Delete();
                                        continue;
                                    }
                                    if (projectList == null) projectList = new List<Object>();
                                    if (!projectList.Contains(newDoc)) projectList.Add(newDoc);
                                }
                            }
                            else
                            {
                                foreach (String temp_Code_Expr in temp_Code_Exprs)
                                {
                                    // Code-only documents get an empty description. Each value in
                                    // the result array is tried once, in array order.
                                    Doc newDoc = pProject.NewDoc(subTempDefn.FileName, temp_Code_Expr, "", subTempDefn);
                                    if (newDoc == null)
                                        continue;
                                    if (!IsNewProjectOrDocAvailible(newDoc))
                                    {
                                        newDoc.Delete();
                                        continue;
                                    }
                                    if (projectList == null) projectList = new List<Object>();
                                    if (!projectList.Contains(newDoc)) projectList.Add(newDoc);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (temp_Desc_Exprs != null && temp_Desc_Exprs.Length > 0)
                        {
                            if (CDMS.IsToField(subTempDefn.Desc_Expression))
                            {
                                // Description-mapped pairs are read from the description result,
                                // and the first element of each pair becomes the document code.
                                for (int i = 0; i < temp_Desc_Exprs.Length - 1; i += 2)
                                {
                                    String temp_Code_Expr = temp_Desc_Exprs[i];
                                    String temp_Desc_Expr = temp_Desc_Exprs[i + 1];
                                    Doc newDoc = pProject.NewDoc(subTempDefn.FileName, temp_Code_Expr, temp_Desc_Expr, subTempDefn);
                                    if (newDoc == null)
                                        continue;
                                    if (!IsNewProjectOrDocAvailible(newDoc))
                                    {
                                        newDoc.Delete();
                                        continue;
                                    }
                                    if (projectList == null) projectList = new List<Object>();
                                    if (!projectList.Contains(newDoc)) projectList.Add(newDoc);
                                }
                            }
                            else
                            {
                                foreach (String temp_Desc_Expr in temp_Desc_Exprs)
                                {
                                    // A single space is passed as the code, unlike the empty
                                    // string used for projects, when only descriptions exist.
                                    Doc newDoc = pProject.NewDoc(subTempDefn.FileName, " ", temp_Desc_Expr, subTempDefn);
                                    if (newDoc == null)
                                        continue;
                                    if (!IsNewProjectOrDocAvailible(newDoc))
                                    {
                                        newDoc.Delete();
                                        continue;
                                    }
                                    if (projectList == null) projectList = new List<Object>();
                                    if (!projectList.Contains(newDoc)) projectList.Add(newDoc);
                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion
                #region 创建子项目
                // Recursion starts only after the whole level has been created and filtered. The
                // outer loop runs over child templates and the inner loop over created items. Two
                // child templates and three projects therefore give six recursive calls, with the
                // first template applied to all three projects before the second one.
                if (isBuiltAll)
                {
                    if (subTempDefn.ChildTempDefnList != null && subTempDefn.ChildTempDefnList.Count > 0)
                    {
                        foreach (TempDefn temp_childTempDefn in subTempDefn.ChildTempDefnList)
                        {
                            if (projectList != null && projectList.Count > 0)
                            {
                                foreach (Object temp_object in projectList)
                                {
                                    // Only projects can hold child templates. Documents in the
                                    // list are skipped during recursion.
                                    if (temp_object is Project)
                                    {
                                        Project temp_pPrj = (Project)temp_object;
                                        // The nested call gets the same isBuiltAll, so it keeps
                                        // descending through its own child templates. Its returned
                                        // list is discarded, and it raises its own callback before
                                        // this level's callback fires.
                                        CreateProjectListByTempDefn(temp_pPrj, temp_childTempDefn, isBuiltAll);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Rethrowing through "throw ex" resets the stack trace to this frame.
                throw ex;   
            }
            // The callback fires once per call with a detail text, after any recursion into child
            // templates, so nested calls report before their parent.
            if (OnFinishedCreateOne != null) OnFinishedCreateOne(pProject, "创建完一级目录", 0, 0);
            // The result holds only the items of this level. Projects and documents created deeper
            // by the recursion are not included in it.
            return projectList;
        }
        /// <summary>
        /// 根据指定模版和MS文件创建项目列表
        /// </summary>
        public static List<Object> CreateProjectListByTempDefn(Project pProject, TempDefn subTempDefn, MProject mProject, bool isBuiltAll)
        {
            // Unlike the expression overload, this method raises no callback of its own.
            // Notifications come from the expression overload and from the plan-based creators it
            // calls.
            List<Object> projectList = null;
            try
            {
                // A null plan makes the whole call return null, even for templates that would only
                // use expressions. The plan must be supplied whenever this overload is chosen.
                if (pProject == null || subTempDefn == null || 
                    (subTempDefn.Attr_type != enAttrType.enAttrType_Project && subTempDefn.Attr_type != enAttrType.enAttrType_Doc) || 
                    mProject == null)
                    return null;
                #region 创建项目
                // This is the root case, a project with no parent and no name or description. The
                // same three steps follow in each branch: pick the schedule path or the expression
                // path, take its list, then recurse into the child templates.
                if ((pProject.ParentProject == null && string.IsNullOrEmpty(pProject.O_projectname) && string.IsNullOrEmpty(pProject.O_projectdesc)))
                {
                    // TempDefnList2 holds the plan-based result and TempDefnList3 the
                    // expression-based result. Only one of the two is filled on any pass.
                    List<Object> TempDefnList2 = null, TempDefnList3 = null;
                    if (IsMSProjectTempDefn(subTempDefn))
                    {
                        // The description reference is tried first. The code reference is
                        // consulted only when the description reference does not parse. The parsed
                        // list holds the address at [0], then the property name and the third
                        // name.
                        List<String> refConn = ParseMSPrjTempDefnDesc(subTempDefn.RefDesc_Expression);
                        int iTaskAddress = 0;
                        string sTaskIDAttrTempDefn = "",sTaskNodeNameAttrTempDefn = "";
                        if (refConn == null || refConn.Count <= 0)
                            refConn = ParseMSPrjTempDefnDesc(subTempDefn.RefCode_Expression);
                        // refConn can still be null here if neither reference expression parses.
                        // That cannot happen after IsMSProjectTempDefn returned true. int.Parse
                        // throws on a non-numeric address, and the outer catch shows the stack
                        // trace and rethrows.
                        iTaskAddress = int.Parse(refConn[0].Trim());
                        sTaskIDAttrTempDefn = refConn[1];
                        sTaskNodeNameAttrTempDefn = refConn[2];
                        // Address 1 means the new items are built from the top-level tasks of the
                        // plan. Any other value goes to CreateProject_OfAllMSProject, which always
                        // returns null, so projectList then stays null.
                        if (iTaskAddress == 1)//子项目在根任务下
                        {
                            // For a reference such as "msproject:1:x:y", refConn[0] is "1" and
                            // parses to address 1. Items are then built from the top-level tasks.
                            TempDefnList2 = CreateProject_OfMSProjectRoot(pProject, subTempDefn, mProject);
                        }
                        else //子项目即可在根任务下又可能在其他任务下
                        {
                            TempDefnList2 = CreateProject_OfAllMSProject(pProject, subTempDefn, mProject);
                        }
                    }
                    else
                    {
                        // isBuiltAll is passed as false so that the expression-based overload does
                        // not recurse on its own. Child templates are handled afterwards through
                        // CreateCircle, which keeps the plan in the recursion.
                        TempDefnList3 = CreateProjectListByTempDefn(pProject, subTempDefn, false);
                    }
                    // TempDefnList3 is only filled when the template is not linked to the plan, so
                    // this choice picks whichever path actually ran.
                    if (TempDefnList2 != null && TempDefnList2.Count > 0)
                    {
                        projectList = TempDefnList2;
                    }
                    else
                    {
                        projectList = TempDefnList3;
                    }
                    #region 创建子项目
                    // The plan is passed on, so each child template again decides between plan and
                    // expressions for every project created here.
                    if (isBuiltAll)
                        CreateCircle(projectList, subTempDefn,mProject,isBuiltAll);
                    #endregion
                    // This branch returns whatever the chosen path produced, which may be null or
                    // an empty list. It does not apply the null-for-empty step used further down.
                    return projectList;
                }
                else if (pProject.TempDefn == null)
                {
                    // A project without a template, other than the bare root handled above, goes
                    // through the same steps as the root. It has no template relationship that
                    // could tie it to an existing task.
                    List<Object> TempDefnList2 = null, TempDefnList3 = null;
                    if (IsMSProjectTempDefn(subTempDefn))
                    {
                        List<String> refConn = ParseMSPrjTempDefnDesc(subTempDefn.RefDesc_Expression);
                        int iTaskAddress = 0;
                        string sTaskIDAttrTempDefn = "", sTaskNodeNameAttrTempDefn = "";
                        if (refConn == null || refConn.Count <= 0)
                            refConn = ParseMSPrjTempDefnDesc(subTempDefn.RefCode_Expression);
                        iTaskAddress = int.Parse(refConn[0].Trim());
                        sTaskIDAttrTempDefn = refConn[1];
                        sTaskNodeNameAttrTempDefn = refConn[2];
                        if (iTaskAddress == 1)//子项目在根任务下
                        {
                            TempDefnList2 = CreateProject_OfMSProjectRoot(pProject, subTempDefn, mProject);
                        }
                        else //子项目即可在根任务下又可能在其他任务下
                        {
                            TempDefnList2 = CreateProject_OfAllMSProject(pProject, subTempDefn, mProject);
                        }
                    }
                    else
                    {
                        // As in the root case, the expression overload is called with isBuiltAll
                        // false, so that child templates are reached only through CreateCircle.
                        TempDefnList3 = CreateProjectListByTempDefn(pProject, subTempDefn, false);
                    }
                    if (TempDefnList2 != null && TempDefnList2.Count > 0)
                    {
                        projectList = TempDefnList2;
                    }
                    else
                    {
                        projectList = TempDefnList3;
                    }
                    #region 创建子项目
                    if (isBuiltAll)
                        CreateCircle(projectList, subTempDefn,mProject,isBuiltAll);
                    #endregion
                    return projectList; 
                }
                else
                {
                    // When the subtemplate is not a direct child of this project's template, the
                    // project has no task context to inherit, so creation starts fresh from the
                    // plan or from the expressions, as in the root case.
                    if (!(subTempDefn.ParentTempDefn == pProject.TempDefn))
                    {
                        #region temp
                        // This block repeats the root-case steps for a template that is not a
                        // direct child of this project's template.
                        List<Object> TempDefnList2 = null, TempDefnList3 = null;
                        if (IsMSProjectTempDefn(subTempDefn))
                        {
                            List<String> refConn = ParseMSPrjTempDefnDesc(subTempDefn.RefDesc_Expression);
                            int iTaskAddress = 0;
                            string sTaskIDAttrTempDefn = "", sTaskNodeNameAttrTempDefn = "";
                            if (refConn == null || refConn.Count <= 0)
                                refConn = ParseMSPrjTempDefnDesc(subTempDefn.RefCode_Expression);
                            iTaskAddress = int.Parse(refConn[0].Trim());
                            sTaskIDAttrTempDefn = refConn[1];
                            sTaskNodeNameAttrTempDefn = refConn[2];
                            if (iTaskAddress == 1)//子项目在根任务下
                            {
                                TempDefnList2 = CreateProject_OfMSProjectRoot(pProject, subTempDefn, mProject);
                            }
                            else //子项目即可在根任务下又可能在其他任务下
                            {
                                TempDefnList2 = CreateProject_OfAllMSProject(pProject, subTempDefn, mProject);
                            }
                        }
                        else
                        {
                            TempDefnList3 = CreateProjectListByTempDefn(pProject, subTempDefn, false);
                        }
                        if (TempDefnList2 != null && TempDefnList2.Count > 0)
                        {
                            projectList = TempDefnList2;
                        }
                        else
                        {
                            projectList = TempDefnList3;
                        }
                        #region 创建子项目
                        if (isBuiltAll)
                            CreateCircle(projectList, subTempDefn,mProject,isBuiltAll);
                        #endregion
                        return projectList;
                        #endregion
                    }
                    else
                    {
                        {
                            //1.有模板的情况
                            if (!IsMSProjectTempDefn(subTempDefn))
                            {
                                // This is the direct-child case for a template that is not linked
                                // to the plan. It uses the expression path without self-recursion,
                                // and CreateCircle then takes care of the children.
                                projectList = CreateProjectListByTempDefn(pProject, subTempDefn, false);
                                #region 创建子项目
                                if (isBuiltAll)
                                    CreateCircle(projectList, subTempDefn,mProject,isBuiltAll);
                                #endregion
                                return projectList;
                            }
                            else
                            {
                                {
                                    {
                                        List<Object> TempDefnList2 = null, TempDefnList3 = null;
                                        // A project, or its parent, that already carries a task
                                        // reference, meaning an ID above zero and a non-empty
                                        // code, gets its children from the subtasks of that task
                                        // instead of from the top-level tasks.
                                        if ((pProject.O_refID > 0 && !string.IsNullOrEmpty(pProject.O_refCode)) ||
                                            (pProject.ParentProject != null && pProject.ParentProject.O_refID > 0 && !string.IsNullOrEmpty(pProject.ParentProject.O_refCode)))
                                        {
                                            // isBuiltAll is not checked before the branch.
                                            // Recursion into child templates happens through
                                            // CreateCircle only when it is set.
                                            TempDefnList3 = CreateProject_OfMTaskChildren(pProject, subTempDefn, mProject);
                                            // Because the project, or its parent, already points
                                            // at a task, the subtasks of that task become the new
                                            // items. This keeps the project tree aligned with the
                                            // plan's outline.
                                            projectList = TempDefnList3;
                                            #region 创建子项目
                                            if (isBuiltAll)
                                                CreateCircle(projectList, subTempDefn,mProject,isBuiltAll);
                                            #endregion
                                        }
                                        else
                                        {
                                            // Neither this project nor its parent carries a task
                                            // reference. The method therefore falls back to the
                                            // address in the template's reference, the same way as
                                            // in the root case.
                                            List<String> refConn = ParseMSPrjTempDefnDesc(subTempDefn.RefDesc_Expression);
                                            int iTaskAddress = 0;
                                            string sTaskIDAttrTempDefn = "", sTaskNodeNameAttrTempDefn = "";
                                            if (refConn == null || refConn.Count <= 0) refConn = ParseMSPrjTempDefnDesc(subTempDefn.RefCode_Expression);
                                            iTaskAddress = int.Parse(refConn[0].Trim());
                                            sTaskIDAttrTempDefn = refConn[1];
                                            sTaskNodeNameAttrTempDefn = refConn[2];
                                            if (iTaskAddress == 1)//子项目在根任务下
                                            {
                                                TempDefnList2 = CreateProject_OfMSProjectRoot(pProject, subTempDefn, mProject);
                                            }
                                            else //子项目即可在根任务下又可能在其他任务下
                                            {
                                                TempDefnList2 = CreateProject_OfAllMSProject(pProject, subTempDefn, mProject);
                                            }
                                            // The result of the plan path is used directly here.
                                            // There is no expression-based fallback in this
                                            // branch, because the template is known to be linked
                                            // to the plan.
                                            projectList = TempDefnList2;
                                            #region 创建子项目
                                            if (isBuiltAll)
                                                CreateCircle(projectList, subTempDefn,mProject,isBuiltAll);
                                            #endregion
                                            // An empty result is normalised to null so callers can
                                            // test one condition. The other branches above return
                                            // an empty list unchanged.
                                            if (projectList == null || projectList.Count <= 0)
                                            {
                                                return null;
                                            }
                                            else return projectList;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The stack trace is shown in a modal dialog, which blocks until it is dismissed,
                // before the exception is rethrown to the caller.
                MessageBox.Show(ex.StackTrace);
                throw ex;
            }
            // This is only reached after the nested branches fall through. Every branch shown
            // returns earlier, so in practice this acts as a final null-for-empty guard.
            if (projectList == null || projectList.Count <= 0)
                return null;
            // This return passes on a list that is known to be non-empty.
            return projectList;
        }
        /// <summary>
        /// Creates one project or document per top-level task, meaning outline level 1, in the
        /// plan. The code and description come from the task properties named in the template's
        /// reference expressions. Any exception is passed on to the caller.
        /// </summary>
        public static List<Object> CreateProject_OfMSProjectRoot(Project pProject, TempDefn subTempDefn, MProject mProject)
        {
            // The list is created lazily, once the first task yields an object that exists.
            List<Object> resultList = null;
            try
            {
                // A plan without root tasks yields null immediately. The template checks below are
                // never reached in that case.
                if (pProject == null || subTempDefn == null || mProject == null || mProject.allRootTaskList == null || mProject.allRootTaskList.Count <= 0) return null;
                if (IsMSProjectTempDefn(subTempDefn) == false) return null;
                // Each reference is parsed on its own. A missing one gives address 0 and empty
                // property names, so its lookups below use an empty property name.
                List<String> refConnCode = ParseMSPrjTempDefnDesc(subTempDefn.RefCode_Expression);
                List<String> refConnDesc = ParseMSPrjTempDefnDesc(subTempDefn.RefDesc_Expression);
                if (refConnDesc == null && refConnCode == null) return null;
                // Example: for "msproject:1:name:x", the address is 1 and the property name is
                // "name". Because the parser lowercases its input, the property names used for
                // lookups are always lowercase.
                int iTaskAddressCode = refConnCode != null ? int.Parse(refConnCode[0].Trim()) : 0;
                string sTaskIDAttrTempDefnCode = refConnCode != null ? refConnCode[1].Trim() : "";
                string sTaskNodeNameAttrTempDefnCode = refConnCode != null ? refConnCode[2].Trim() : "";
                int iTaskAddressDesc = refConnDesc != null ? int.Parse(refConnDesc[0].Trim()) : 0;
                string sTaskIDAttrTempDefnDesc = refConnDesc != null ? refConnDesc[1].Trim() : "";
                string sTaskNodeNameAttrTempDefnDesc = refConnDesc != null ? refConnDesc[2].Trim() : "";
                // Only address 1, the top level, is handled here. A template whose code and
                // description both point deeper yields null.
                if (iTaskAddressDesc != 1 && iTaskAddressCode != 1) return null;
                // allRootTaskList is filtered again by outline level, so entries of any other
                // level in that list produce nothing.
                foreach (MTask m in mProject.allRootTaskList)
                {
                    if (m.OutLineLevel == 1)
                    {
                        #region 创建工程
                        // The template type decides whether a project or a document is made from
                        // the task. The guard at the top of the plan overload leaves only these
                        // two types.
                        if (subTempDefn.Attr_type == enAttrType.enAttrType_Project)
                        {
                            Project newProject = null;
                            string Code = "";
                            string Desc = "";
                            // The code and the description may be read from two different task
                            // properties, or from the same one if both references name it.
                            MTaskProperty mtaskDefnCode = m.GetMTaskProperty(sTaskIDAttrTempDefnCode);//编号
                            MTaskProperty mtaskDefnDesc = m.GetMTaskProperty(sTaskIDAttrTempDefnDesc);//描述
                            if (mtaskDefnDesc != null) Desc = mtaskDefnDesc.value;
                            if (mtaskDefnCode != null) Code = mtaskDefnCode.value;
                            // If both values are empty, no project is created and the task is
                            // passed over without any further work.
                            if (!string.IsNullOrEmpty(Desc) || !string.IsNullOrEmpty(Code))
                            {
                                // If the code property is empty, the description is also used as
                                // the code, so every item gets a non-empty code.
                                newProject = pProject.NewProject(!string.IsNullOrEmpty(Code) ? Code : Desc, Desc, null, subTempDefn);
                            }
                            if (newProject != null)
                            {
                                // The task ID and name are stored on the new object. Later calls
                                // use them to find this task again and build from its subtasks.
                                newProject.O_refID = m.ID;//添加ObjectRefID
                                newProject.O_refCode = m.name;//添加ObjectRefCode
                                // Attributes exist only after NewProject has applied the template.
                                // They are then filled one by one from the same task that produced
                                // the project.
                                if (newProject.AttrDataList != null && newProject.AttrDataList.Count > 0)
                                {
                                    for (int k = 0; k < newProject.AttrDataList.Count; k++)
                                    {
                                        AttrData ad = newProject.AttrDataList[k];
                                        // Each attribute whose template also refers to the plan is
                                        // filled from the same task's properties. Attributes
                                        // without such a reference are left as the template set
                                        // them.
                                        if (ad != null && ad.TempDefn != null && (IsMSProjectTempDefn(ad.TempDefn)))
                                        {
                                            // The attribute's own references are parsed with the
                                            // same rules as the template's references. A
                                            // non-numeric address in them makes int.Parse throw,
                                            // and the exception leaves the whole method.
                                            List<String> refConnCode2 = ParseMSPrjTempDefnDesc(ad.TempDefn.RefCode_Expression);
                                            List<String> refConnDesc2 = ParseMSPrjTempDefnDesc(ad.TempDefn.RefDesc_Expression);
                                            if (refConnDesc2 == null && refConnCode2 == null) { continue; }
                                            int iTaskAddressCode2 = refConnCode2 != null ? int.Parse(refConnCode2[0].Trim()) : 0;
                                            string sTaskIDAttrTempDefnCode2 = refConnCode2 != null ? refConnCode2[1].Trim() : "";
                                            string sTaskNodeNameAttrTempDefnCode2 = refConnCode2 != null ? refConnCode2[2].Trim() : "";
                                            int iTaskAddressDesc2 = refConnDesc2 != null ? int.Parse(refConnDesc2[0].Trim()) : 0;
                                            string sTaskIDAttrTempDefnDesc2 = refConnDesc2 != null ? refConnDesc2[1].Trim() : "";
                                            string sTaskNodeNameAttrTempDefnDesc2 = refConnDesc2 != null ? refConnDesc2[2].Trim() : "";
                                            MTaskProperty mtaskDefnCode2 = m.GetMTaskProperty(sTaskIDAttrTempDefnCode2);//编号
                                            MTaskProperty mtaskDefnDesc2 = m.GetMTaskProperty(sTaskIDAttrTempDefnDesc2);//描述
                                            string code2 = mtaskDefnCode2 != null ? mtaskDefnCode2.value : "";
                                            string desc2 = mtaskDefnDesc2 != null ? mtaskDefnDesc2.value : "";
                                            // There are three outcomes. A code without a
                                            // description is stored as a single value, with
                                            // multi-value and date handling. A code with a
                                            // description is stored as a pair. With no code, the
                                            // description is stored, even if it is empty.
                                            if (!string.IsNullOrEmpty(code2))
                                            {
                                                if (string.IsNullOrEmpty(desc2))
                                                {
                                                    // Multi-value attributes get semicolon-separated
                                                    // text split into its parts, which are then passed
                                                    // through CDMS.ListToString before storing.
                                                    if (ad.TempDefn.MultiValue)
                                                    {
                                                        // IndexOf > 0 requires a ';' after the first
                                                        // character, so a value that starts with ';' is
                                                        // stored as one plain value.
                                                        if (code2.IndexOf(';') > 0)
                                                        {
                                                            char[] seprator = new char[] { ';' };
                                                            // Example: "a;b;c" splits into ["a", "b", "c"].
                                                            // Split never returns null or an empty array, so in
                                                            // practice the else branch below is not reached.
                                                            string[] arrVals = code2.Split(seprator);
                                                            if (arrVals != null && arrVals.Length > 0)
                                                            {
                                                                string sMultiVals = CDMS.ListToString(arrVals);
                                                                ad.SetCodeDesc(sMultiVals);
                                                            }
                                                            else
                                                                ad.SetCodeDesc(code2);
                                                        }
                                                        else
                                                            ad.SetCodeDesc(code2);
                                                    }
                                                    else
                                                    {
                                                        //装换时间类型数据格式
                                                        if (ad.TempDefn.Data_Type == enDateType.enDateType_DATE)
                                                        {
                                                            // Date attributes are reparsed and written back in
                                                            // the current culture's default format. An
                                                            // unparsable text is stored as it came.
                                                            try
                                                            {
                                                                DateTime finstishDate = DateTime.Parse(code2);
                                                                code2 = finstishDate.ToString();
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                        // Values that are not dates are stored as they are.
                                                        // Date values are stored in their reformatted form
                                                        // when parsing succeeded.
                                                        ad.SetCodeDesc(code2);
                                                    }
                                                }
                                                else
                                                {
                                                    // Both values are present, so the code and the
                                                    // description are stored together in one call.
                                                    ad.SetCodeDesc(code2, desc2);
                                                }
                                            }
                                            else
                                            {
                                                // The code is empty here, so only the description is
                                                // stored.
                                                ad.SetCodeDesc(desc2);
                                            }
                                        }
                                    }
                                    // The attributes are saved before the creation condition is
                                    // checked, because that condition may read them.
                                    newProject.AttrDataList.SaveData();
                                }
                                #region 添加进返回列表
                                // The list is created before the condition check, so a call where
                                // every item was rejected returns an empty list rather than null.
                                if (resultList == null) resultList = new List<Object>();
                                if (!IsNewProjectOrDocAvailible(newProject))
                                {
                                    newProject.Delete();
                                    continue;
                                }
                                // The per-item callback is raised only for projects here, not for
                                // documents.
                                if (OnFinishedCreateOne != null) OnFinishedCreateOne(newProject, "", 0, 0);
                                // The callback receives the new project before it is added to the
                                // result, and it fires only for projects that passed their
                                // condition.
                                resultList.Add(newProject);
                                #endregion
                            }
                        }
                        #endregion
                        #region 创建文档
                        else if (subTempDefn.Attr_type == enAttrType.enAttrType_Doc)
                        {
                            // The document branch mirrors the project branch: the same code and
                            // description rules, the same attribute filling, and the same
                            // condition check.
                            Doc newDoc = null;
                            string Code = "";
                            string Desc = "";
                            MTaskProperty mtaskDefnCode = m.GetMTaskProperty(sTaskIDAttrTempDefnCode);//编号
                            MTaskProperty mtaskDefnDesc = m.GetMTaskProperty(sTaskIDAttrTempDefnDesc);//描述
                            if (mtaskDefnDesc != null) Desc = mtaskDefnDesc.value;
                            if (mtaskDefnCode != null) Code = mtaskDefnCode.value;
                            if (!string.IsNullOrEmpty(Desc) || !string.IsNullOrEmpty(Code))
                            {
                                // Documents from tasks get an empty file name, unlike the
                                // expression path, which passes the template's FileName.
                                newDoc = pProject.NewDoc("",!string.IsNullOrEmpty(Code) ? Code : Desc, Desc, subTempDefn);
                            }
                            if (newDoc != null)
                            {
                                // The task ID and name are stored on the document as well, even
                                // though only projects are later searched for a task reference by
                                // the plan overload.
                                newDoc.O_refID = m.ID;//添加ObjectRefID
                                newDoc.O_refCode = m.name;//添加ObjectRefCode
                                if (newDoc.AttrDataList != null && newDoc.AttrDataList.Count > 0)
                                {
                                    for (int k = 0; k < newDoc.AttrDataList.Count; k++)
                                    {
                                        AttrData ad = newDoc.AttrDataList[k];
                                        // Attribute filling here uses the same three-way rule as
                                        // for projects, including the semicolon split and the date
                                        // reformatting.
                                        if (ad != null && ad.TempDefn != null && (IsMSProjectTempDefn(ad.TempDefn)))
                                        {
                                            List<String> refConnCode2 = ParseMSPrjTempDefnDesc(ad.TempDefn.RefCode_Expression);
                                            List<String> refConnDesc2 = ParseMSPrjTempDefnDesc(ad.TempDefn.RefDesc_Expression);
                                            if (refConnDesc2 == null && refConnCode2 == null) { continue; }
                                            int iTaskAddressCode2 = refConnCode2 != null ? int.Parse(refConnCode2[0].Trim()) : 0;
                                            string sTaskIDAttrTempDefnCode2 = refConnCode2 != null ? refConnCode2[1].Trim() : "";
                                            string sTaskNodeNameAttrTempDefnCode2 = refConnCode2 != null ? refConnCode2[2].Trim() : "";
                                            int iTaskAddressDesc2 = refConnDesc2 != null ? int.Parse(refConnDesc2[0].Trim()) : 0;
                                            string sTaskIDAttrTempDefnDesc2 = refConnDesc2 != null ? refConnDesc2[1].Trim() : "";
                                            string sTaskNodeNameAttrTempDefnDesc2 = refConnDesc2 != null ? refConnDesc2[2].Trim() : "";
                                            MTaskProperty mtaskDefnCode2 = m.GetMTaskProperty(sTaskIDAttrTempDefnCode2);//编号
                                            MTaskProperty mtaskDefnDesc2 = m.GetMTaskProperty(sTaskIDAttrTempDefnDesc2);//描述
                                            string code2 = mtaskDefnCode2 != null ? mtaskDefnCode2.value : "";
                                            string desc2 = mtaskDefnDesc2 != null ? mtaskDefnDesc2.value : "";
                                            if (!string.IsNullOrEmpty(code2))
                                            {
                                                if (string.IsNullOrEmpty(desc2))
                                                {
                                                    if (ad.TempDefn.MultiValue)
                                                    {
                                                        if (code2.IndexOf(';') > 0)
                                                        {
                                                            char[] seprator = new char[] { ';' };
                                                            string[] arrVals = code2.Split(seprator);
                                                            if (arrVals != null && arrVals.Length > 0)
                                                            {
                                                                string sMultiVals = CDMS.ListToString(arrVals);
                                                                ad.SetCodeDesc(sMultiVals);
                                                            }
                                                            else
                                                                ad.SetCodeDesc(code2);
                                                        }
                                                        else
                                                            ad.SetCodeDesc(code2);
                                                    }
                                                    else
                                                    {
                                                        //装换时间类型数据格式
                                                        if (ad.TempDefn.Data_Type == enDateType.enDateType_DATE)
                                                        {
                                                            try
                                                            {
                                                                DateTime finstishDate = DateTime.Parse(code2);
                                                                code2 = finstishDate.ToString();
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                        ad.SetCodeDesc(code2);
                                                    }
                                                }
                                                else
                                                {
                                                    ad.SetCodeDesc(code2, desc2);
                                                }
                                            }
                                            else
                                            {
                                                ad.SetCodeDesc(desc2);
                                            }
                                        }
                                    }
                                    // The attributes are saved before the condition check, as for
                                    // projects, so conditions that read attribute values see the
                                    // values from the task.
                                    newDoc.AttrDataList.SaveData();
                                }
                                #region 添加进返回列表
                                if (resultList == null) resultList = new List<Object>();
                                // A rejected document is deleted and the loop moves on to the next
                                // task. The result list exists by this point regardless.
                                if (!IsNewProjectOrDocAvailible(newDoc))
                                {
                                    newDoc.Delete();
                                    continue;
                                }
                                // Documents are added without raising the per-item callback.
                                resultList.Add(newDoc);
                                #endregion
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception)
            {
                // A bare rethrow keeps the original stack trace for the caller.
                throw;
            }
            // The result is null when no level-1 task produced an object. It is an empty list when
            // objects were created but all of them failed their condition.
            return resultList;
        }
        /// <summary>
        /// Creates one item per direct subtask of the task referenced by pProject, or by its parent
        /// when pProject has no reference ID. It requires pProject's template to be the direct
        /// parent of subTempDefn. Any exception is passed on to the caller.
        /// </summary>
        public static List<Object> CreateProject_OfMTaskChildren(Project pProject, TempDefn subTempDefn, MProject mProject)
        {
            // The list is created lazily, so a call that creates nothing returns null.
            List<Object> resultList = null;
            try
            {
                // The subtemplate must be a direct child of pProject's template and must be linked
                // to the plan. Any other combination returns null before the plan is touched.
                if (pProject == null || subTempDefn == null || mProject == null || pProject.TempDefn == null || pProject.TempDefn != subTempDefn.ParentTempDefn || IsMSProjectTempDefn(subTempDefn) == false) return null;
                // Example: if pProject has no reference ID, or has 0, and its parent has 42, task
                // 42 is used. The lookup falls back at most one level, to the parent.
                int iRefID = pProject.O_refID.HasValue ? pProject.O_refID.Value : 0;
                if (iRefID <= 0) iRefID = pProject.ParentProject != null ? (pProject.ParentProject.O_refID.HasValue ? pProject.ParentProject.O_refID.Value : 0) : 0;
                // Without any positive reference ID there is no task to expand, so nothing is
                // created.
                if (iRefID <= 0) return null;
                // A reference ID that the plan no longer contains gives null instead of an empty
                // list.
                MTask m = mProject.GetMTaskByID(iRefID);
                if (m == null) return null;
                // The subtemplate's references supply the property names used to read every
                // subtask. Each subtask is looked up with the same names.
                List<String> refConnCode = ParseMSPrjTempDefnDesc(subTempDefn.RefCode_Expression);
                List<String> refConnDesc = ParseMSPrjTempDefnDesc(subTempDefn.RefDesc_Expression);
                if (refConnDesc == null && refConnCode == null) return null;
                int iTaskAddressCode = refConnCode != null ? int.Parse(refConnCode[0].Trim()) : 0;
                string sTaskIDAttrTempDefnCode = refConnCode != null ? refConnCode[1].Trim() : "";
                string sTaskNodeNameAttrTempDefnCode = refConnCode != null ? refConnCode[2].Trim() : "";
                int iTaskAddressDesc = refConnDesc != null ? int.Parse(refConnDesc[0].Trim()) : 0;
                string sTaskIDAttrTempDefnDesc = refConnDesc != null ? refConnDesc[1].Trim() : "";
                string sTaskNodeNameAttrTempDefnDesc = refConnDesc != null ? refConnDesc[2].Trim() : "";
                // The referenced task must sit one level above the template's address. For
                // example, address 3 builds from the children of a level-2 task. Level 0 is never
                // accepted.
                if ((m.OutLineLevel == iTaskAddressDesc - 1 || m.OutLineLevel == iTaskAddressCode - 1) && m.OutLineLevel >= 1)
                {
                    // Only direct children of the referenced task are used. Deeper descendants are
                    // reached through later recursive calls, once their parents exist as projects.
                    if (m.childTaskList != null && m.childTaskList.Count > 0)
                    {
                        foreach (MTask m2 in m.childTaskList)
                        {
                            #region 创建工程
                            // Each subtask becomes a project or a document according to the
                            // subtemplate's type.
                            if (subTempDefn.Attr_type == enAttrType.enAttrType_Project)
                            {
                                Project newProject = null;
                                string Code = "";
                                string Desc = "";
                                MTaskProperty mtaskDefnCode = m2.GetMTaskProperty(sTaskIDAttrTempDefnCode);//编号
                                MTaskProperty mtaskDefnDesc = m2.GetMTaskProperty(sTaskIDAttrTempDefnDesc);//描述
                                if (mtaskDefnCode != null) Code = mtaskDefnCode.value;
                                if (mtaskDefnDesc != null) Desc = mtaskDefnDesc.value;
                                // A subtask with neither a code nor a description is skipped
                                // before the duplicate check runs.
                                if (string.IsNullOrEmpty(Desc) && string.IsNullOrEmpty(Code))
                                {
                                    continue;
                                }
                                // The duplicate check runs only when the parent already has child
                                // projects. On a first import, every subtask with a value is
                                // created.
                                if (pProject.ChildProjectList != null && pProject.ChildProjectList.Count > 0)
                                {
                                    bool IsExit = false;
                                    foreach (Project p in pProject.ChildProjectList)
                                    {
                                        // This is a duplicate check by name, ignoring case and
                                        // surrounding spaces, so rerunning an import skips
                                        // subtasks whose code already exists as a child project.
                                        if (p.O_projectname.ToUpper().Trim() == Code.ToUpper().Trim()) { IsExit = true; break; };
                                    }
                                    if (IsExit) { continue; }
                                }
                                // If the code is empty, the description is used as the code. A
                                // subtask with only a description is therefore matched by its
                                // description in the duplicate check of a later run.
                                newProject = pProject.NewProject(!string.IsNullOrEmpty(Code) ? Code : Desc, Desc, null, subTempDefn);
                                if (newProject != null)
                                {
                                    // The subtask's ID is stored, so that calls for deeper
                                    // templates can use this project as the parent task reference.
                                    newProject.O_refID = m2.ID;//添加ObjectRefID
                                    newProject.O_refCode = m2.name;//添加ObjectRefCode
                                    if (newProject.AttrDataList != null && newProject.AttrDataList.Count > 0)
                                    {
                                        for (int k = 0; k < newProject.AttrDataList.Count; k++)
                                        {
                                            AttrData ad = newProject.AttrDataList[k];
                                            if (ad != null && ad.TempDefn != null && (IsMSProjectTempDefn(ad.TempDefn)))
                                            {
                                                List<String> refConnCode2 = ParseMSPrjTempDefnDesc(ad.TempDefn.RefCode_Expression);
                                                List<String> refConnDesc2 = ParseMSPrjTempDefnDesc(ad.TempDefn.RefDesc_Expression);
                                                if (refConnDesc2 == null && refConnCode2 == null) { continue; }
                                                int iTaskAddressCode2 = refConnCode2 != null ? int.Parse(refConnCode2[0].Trim()) : 0;
                                                string sTaskIDAttrTempDefnCode2 = refConnCode2 != null ? refConnCode2[1].Trim() : "";
                                                string sTaskNodeNameAttrTempDefnCode2 = refConnCode2 != null ? refConnCode2[2].Trim() : "";
                                                int iTaskAddressDesc2 = refConnDesc2 != null ? int.Parse(refConnDesc2[0].Trim()) : 0;
                                                string sTaskIDAttrTempDefnDesc2 = refConnDesc2 != null ? refConnDesc2[1].Trim() : "";
                                                string sTaskNodeNameAttrTempDefnDesc2 = refConnDesc2 != null ? refConnDesc2[2].Trim() : "";
                                                MTaskProperty mtaskDefnCode2 = m2.GetMTaskProperty(sTaskIDAttrTempDefnCode2);//编号
                                                MTaskProperty mtaskDefnDesc2 = m2.GetMTaskProperty(sTaskIDAttrTempDefnDesc2);//描述
                                                string code2 = mtaskDefnCode2 != null ? mtaskDefnCode2.value : "";
                                                string desc2 = mtaskDefnDesc2 != null ? mtaskDefnDesc2.value : "";
                                                if (!string.IsNullOrEmpty(code2))
                                                {
                                                    if (string.IsNullOrEmpty(desc2))
                                                    {
                                                        if (ad.TempDefn.MultiValue)
                                                        {
                                                            if (code2.IndexOf(';') > 0)
                                                            {
                                                                char[] seprator = new char[] { ';' };
                                                                string[] arrVals = code2.Split(seprator);
                                                                if (arrVals != null && arrVals.Length > 0)
                                                                {
                                                                    string sMultiVals = CDMS.ListToString(arrVals);
                                                                    ad.SetCodeDesc(sMultiVals);
                                                                }
                                                                else
                                                                    ad.SetCodeDesc(code2);
                                                            }
                                                            else
                                                                ad.SetCodeDesc(code2);
                                                        }
                                                        else
                                                        {
                                                            //装换时间类型数据格式
                                                            if (ad.TempDefn.Data_Type == enDateType.enDateType_DATE)
                                                            {
                                                                try
                                                                {
                                                                    DateTime finstishDate = DateTime.Parse(code2);
                                                                    code2 = finstishDate.ToString();
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            ad.SetCodeDesc(code2);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ad.SetCodeDesc(code2, desc2);
                                                    }
                                                }
                                                else
                                                {
                                                    ad.SetCodeDesc(desc2);
                                                }
                                            }
                                        }
                                        // The attributes are saved before the condition check, so
                                        // conditions can read the values taken from the subtask.
                                        newProject.AttrDataList.SaveData();
                                    }
                                    #region 添加进返回列表
                                    if (resultList == null) resultList = new List<Object>();
                                    if (!IsNewProjectOrDocAvailible(newProject))
                                    {
                                        newProject.Delete();
                                        continue;
                                    }
                                    // The callback fires once for each accepted project, before it
                                    // is added to the result.
                                    if (OnFinishedCreateOne != null) OnFinishedCreateOne(newProject, "", 0, 0);
                                    resultList.Add(newProject);
                                    #endregion
                                }
                            }
                            #endregion
                            #region 创建文档
                            else if (subTempDefn.Attr_type == enAttrType.enAttrType_Doc)
                            {
                                Doc newDoc = null;
                                string Code = "";
                                string Desc = "";
                                MTaskProperty mtaskDefnCode = m2.GetMTaskProperty(sTaskIDAttrTempDefnCode);//编号
                                MTaskProperty mtaskDefnDesc = m2.GetMTaskProperty(sTaskIDAttrTempDefnDesc);//描述
                                // The code and description are read in the opposite order from the
                                // project branch, which makes no difference because they are
                                // independent.
                                if (mtaskDefnDesc != null) Desc = mtaskDefnDesc.value;
                                if (mtaskDefnCode != null) Code = mtaskDefnCode.value;
                                // For documents, the duplicate check runs before the empty-value
                                // test. An empty code is therefore compared with the trimmed,
                                // uppercased item names of the existing documents.
                                if (pProject.DocList != null && pProject.DocList.Count > 0)
                                {
                                    bool IsExit = false;
                                    foreach (Doc d in pProject.DocList)
                                    {
                                        // Documents are matched by O_itemname against the code.
                                        if (d.O_itemname.ToUpper().Trim() == Code.ToUpper().Trim()) { IsExit = true; break; };
                                    }
                                    if (IsExit) { continue; }
                                }
                                // A document is created only if at least one value is present. The
                                // code falls back to the description, as it does for projects.
                                if (!string.IsNullOrEmpty(Desc) || !string.IsNullOrEmpty(Code))
                                {
                                    newDoc = pProject.NewDoc("",!string.IsNullOrEmpty(Code) ? Code : Desc, Desc, subTempDefn);
                                }
                                if (newDoc != null)
                                {
                                    // The subtask's ID and name are stored on the document, in the
                                    // same way as on projects.
                                    newDoc.O_refID = m2.ID;//添加ObjectRefID
                                    newDoc.O_refCode = m2.name;//添加ObjectRefCode
                                    if (newDoc.AttrDataList != null && newDoc.AttrDataList.Count > 0)
                                    {
                                        for (int k = 0; k < newDoc.AttrDataList.Count; k++)
                                        {
                                            AttrData ad = newDoc.AttrDataList[k];
                                            if (ad != null && ad.TempDefn != null && (IsMSProjectTempDefn(ad.TempDefn)))
                                            {
                                                List<String> refConnCode2 = ParseMSPrjTempDefnDesc(ad.TempDefn.RefCode_Expression);
                                                List<String> refConnDesc2 = ParseMSPrjTempDefnDesc(ad.TempDefn.RefDesc_Expression);
                                                if (refConnDesc2 == null && refConnCode2 == null) { continue; }
                                                int iTaskAddressCode2 = refConnCode2 != null ? int.Parse(refConnCode2[0].Trim()) : 0;
                                                string sTaskIDAttrTempDefnCode2 = refConnCode2 != null ? refConnCode2[1].Trim() : "";
                                                string sTaskNodeNameAttrTempDefnCode2 = refConnCode2 != null ? refConnCode2[2].Trim() : "";
                                                int iTaskAddressDesc2 = refConnDesc2 != null ? int.Parse(refConnDesc2[0].Trim()) : 0;
                                                string sTaskIDAttrTempDefnDesc2 = refConnDesc2 != null ? refConnDesc2[1].Trim() : "";
                                                string sTaskNodeNameAttrTempDefnDesc2 = refConnDesc2 != null ? refConnDesc2[2].Trim() : "";
                                                MTaskProperty mtaskDefnCode2 = m2.GetMTaskProperty(sTaskIDAttrTempDefnCode2);//编号
                                                MTaskProperty mtaskDefnDesc2 = m2.GetMTaskProperty(sTaskIDAttrTempDefnDesc2);//描述
                                                string code2 = mtaskDefnCode2 != null ? mtaskDefnCode2.value : "";
                                                string desc2 = mtaskDefnDesc2 != null ? mtaskDefnDesc2.value : "";
                                                if (!string.IsNullOrEmpty(code2))
                                                {
                                                    if (string.IsNullOrEmpty(desc2))
                                                    {
                                                        if (ad.TempDefn.MultiValue)
                                                        {
                                                            if (code2.IndexOf(';') > 0)
                                                            {
                                                                char[] seprator = new char[] { ';' };
                                                                string[] arrVals = code2.Split(seprator);
                                                                if (arrVals != null && arrVals.Length > 0)
                                                                {
                                                                    string sMultiVals = CDMS.ListToString(arrVals);
                                                                    ad.SetCodeDesc(sMultiVals);
                                                                }
                                                                else
                                                                    ad.SetCodeDesc(code2);
                                                            }
                                                            else
                                                                ad.SetCodeDesc(code2);
                                                        }
                                                        else
                                                        {
                                                            //装换时间类型数据格式
                                                            if (ad.TempDefn.Data_Type == enDateType.enDateType_DATE)
                                                            {
                                                                try
                                                                {
                                                                    DateTime finstishDate = DateTime.Parse(code2);
                                                                    code2 = finstishDate.ToString();
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            ad.SetCodeDesc(code2);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ad.SetCodeDesc(code2, desc2);
                                                    }
                                                }
                                                else
                                                {
                                                    ad.SetCodeDesc(desc2);
                                                }
                                            }
                                        }
                                        newDoc.AttrDataList.SaveData();
                                    }
                                    #region 添加进返回列表
                                    // The list is created before the condition check, so
                                    // all-rejected input gives an empty list instead of null.
                                    if (resultList == null) resultList = new List<Object>();
                                    if (!IsNewProjectOrDocAvailible(newDoc))
                                    {
                                        newDoc.Delete();
                                        continue;
                                    }
                                    // Accepted documents are added without raising the callback.
                                    resultList.Add(newDoc);
                                    #endregion
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            // The returned list holds only objects of this level that passed their condition.
            // Objects skipped as duplicates are not included.
            return resultList;
        }
        /// <summary>
        /// Always returns null after its argument checks, so callers that choose a non-1 task
        /// address get no items.
        /// </summary>
        public static List<Object> CreateProject_OfAllMSProject(Project pProject, TempDefn subTempDefn, MProject mProject)
        {
            List<Object> resultList = null;
            try
            {
                // These argument checks return null, which is also the value returned when they
                // pass.
                if (pProject == null || subTempDefn == null || mProject == null || IsMSProjectTempDefn(subTempDefn) == false) return null;
            }
            catch (Exception)
            {
                return null;
            }
            return resultList;
        }
        /// <summary>
        /// Checks the creation conditions of the object's own template. It returns true when there
        /// is no template or no condition. Only the first evaluated value of each condition counts,
        /// and it passes only when it evaluates to "TRUE", ignoring case.
        /// </summary>
        public static bool IsNewProjectOrDocAvailible(Object projectOrDoc)
        {
            try
            {
                // A null object counts as not creatable. The creation loops skip nulls before
                // calling this method anyway.
                if (projectOrDoc == null) return false;
                Project pProject = null;
                Doc pDoc = null;
                // An object that is neither a Project nor a Doc leaves both variables null and
                // falls through to true.
                if (projectOrDoc is Project)
                {
                    // The object's own template supplies the conditions, so this overload can only
                    // be used after the object has been created from a template.
                    pProject = (Project)projectOrDoc;
                }
                else if (projectOrDoc is Doc)
                {
                    pDoc = (Doc)projectOrDoc;
                }
                string[] temp_Code_Exprs = null;
                string[] temp_Desc_Exprs = null;
                if (pProject != null)
                {
                    // No template, or a template with neither condition, means there is no
                    // restriction at all.
                    if (pProject.TempDefn == null || (pProject.TempDefn != null && string.IsNullOrEmpty(pProject.TempDefn.Cond_Code_Expression) && string.IsNullOrEmpty(pProject.TempDefn.Cond_Desc_Expression))) return true;
                    // The conditions are evaluated on the new object itself. This is why the
                    // creators call this method only after creation and after saving the
                    // attributes.
                    temp_Code_Exprs = pProject.ExcuteDefnExpression(pProject.TempDefn.Cond_Code_Expression);
                    temp_Desc_Exprs = pProject.ExcuteDefnExpression(pProject.TempDefn.Cond_Desc_Expression);
                }
                else if (pDoc != null)
                {
                    if (pDoc.TempDefn == null || (pDoc.TempDefn != null && string.IsNullOrEmpty(pDoc.TempDefn.Cond_Code_Expression) && string.IsNullOrEmpty(pDoc.TempDefn.Cond_Desc_Expression))) return true;
                    temp_Code_Exprs = pDoc.ExcuteDefnExpression(pDoc.TempDefn.Cond_Code_Expression);
                    temp_Desc_Exprs = pDoc.ExcuteDefnExpression(pDoc.TempDefn.Cond_Desc_Expression);
                }
                // A blank first value means no restriction. Any other result, including text that
                // cannot be evaluated to TRUE, rejects the object.
                if (temp_Code_Exprs != null && temp_Code_Exprs.Length > 0 && !string.IsNullOrEmpty(temp_Code_Exprs[0].Trim()))
                {
                    // Example: a first value that evaluates to "true" or "True" passes. "False"
                    // rejects the object. A value of spaces only is skipped as blank.
                    if (CDMS.EnvalExpression(temp_Code_Exprs[0]).ToUpper() != "TRUE")
                    {
                        return false;
                    }
                }
                // The description condition is checked independently. Both present conditions must
                // pass for the object to be kept.
                if (temp_Desc_Exprs != null && temp_Desc_Exprs.Length > 0 && !string.IsNullOrEmpty(temp_Desc_Exprs[0].Trim()))
                {
                    if (CDMS.EnvalExpression(temp_Desc_Exprs[0]).ToUpper() != "TRUE")
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // This point is reached when both checks passed or were skipped, and also for objects
            // that are neither projects nor documents.
            return true;
        }
        /// <summary>
        /// A template counts as linked to a schedule plan when either its code or its description
        /// reference expression parses. Only one of the two needs to be valid.
        /// </summary>
        public static bool IsMSProjectTempDefn(TempDefn tempDefn)
        {
            try
            {
                // A null template is not linked to the plan, so every caller treats it as an
                // expression-only template.
                if (tempDefn == null) return false;
                List<String> reflist2 = ParseMSPrjTempDefnDesc(tempDefn.RefDesc_Expression);
                List<String> reflist1 = ParseMSPrjTempDefnDesc(tempDefn.RefCode_Expression);
                // The description is parsed before the code, but the order does not matter,
                // because either successful parse is enough.
                if (reflist1 == null && reflist2 == null) return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Parses a reference expression of the form "msproject:address:property:name". It returns
        /// null for empty input, a missing prefix, a wrong colon position or the wrong number of
        /// parts, and never throws.
        /// </summary>
        public static List<String> ParseMSPrjTempDefnDesc(String refDesc_Expression)
        {
            List<String> reslist = null;
            try
            {
                if (string.IsNullOrEmpty(refDesc_Expression)) return null;
                // Lowercasing happens before every test, so "MSProject:2:X:Y" is accepted and
                // gives ["2", "x", "y"].
                string sTemp = refDesc_Expression.ToLower();
                // The expression must start with "msproject" at index 0 and have its first ':' at
                // index 9, right after those nine letters, so the accepted form is
                // "msproject:a:b:c". The input is lowercased first, so the prefix match ignores
                // case and the three returned parts are lowercase too.
                int iTemp = sTemp.IndexOf("msproject");
                if (iTemp != 0) return null;
                iTemp = -1;
                // IndexOf gives the first colon, so "msprojectx:1:a:b" has its first colon at
                // index 10 and is rejected.
                iTemp = sTemp.IndexOf(':', 0);
                if (iTemp != 9) return null;
                char[] _seprators = new char[]{':'};
                // Example: "msproject:1:code:name" splits into ["msproject", "1", "code", "name"].
                // "msproject:1:a" gives three pieces and returns null.
                string[] _arrString = sTemp.Split(_seprators);
                // Exactly four colon-separated pieces are required. An empty part still counts,
                // but a fifth colon inside a value makes the whole expression unrecognised and
                // null is returned.
                if (_arrString.Length != 4) return null;
                // The result always has exactly three entries: the task address, the task property
                // name used for the value, and a third name. Callers index [0] to [2] without
                // checking the count.
                reslist = new List<string>();
                // The first piece, the prefix itself, is dropped. The address stays as text and is
                // parsed by the callers.
                reslist.Add(_arrString[1]);
                reslist.Add(_arrString[2]);
                reslist.Add(_arrString[3]);
            }
            catch (Exception)
            {
                return null;
            }
            return reslist;
        }
        /// <summary>
        /// Runs the schedule-aware creation for every child template under every project in the
        /// list, but only for projects built from tempDefn itself. Exceptions are shown in a
        /// message box and turn into false instead of propagating.
        /// </summary>
        public static bool CreateCircle(List<object> objectList,TempDefn tempDefn,MProject mProject, bool isBuiltAll)
        {
			try
			{
                // False here only means there was nothing to process. An empty object list or a
                // template without children gives false without any error.
                if (objectList == null || objectList.Count <= 0 || tempDefn == null || tempDefn.ChildTempDefnList == null || tempDefn.ChildTempDefnList.Count <= 0) return false;
                // The outer loop runs over child templates and the inner loop over created
                // objects. The first child template is applied to every project before the next
                // template is applied.
                foreach (TempDefn childTempDefn in tempDefn.ChildTempDefnList)
                {
                    foreach (Object createdObject in objectList)
                    {
                        if (createdObject is Project)
                        {
                            Project createdProject = (Project)createdObject;
                            // Only projects whose template matches are used, so documents and
                            // items from other templates in the list are skipped.
                            if (createdProject.TempDefn == tempDefn)
                                CreateProjectListByTempDefn(createdProject, childTempDefn, mProject , isBuiltAll);
                        }
                    }
                }
			}
			catch (Exception ex)
			{
                // The first failure ends both loops, so the remaining child templates and projects
                // of this call are not processed. Because the plan overload ignores the result,
                // the failure does not stop its caller. A failure deep in the recursion shows one
                // dialog from the plan overload and another from this catch.
                MessageBox.Show("Exception : " + ex.StackTrace + "\r\n" + ex.Message);
				return false;
			}
			// True is returned even when the recursive calls created nothing.
			return true;
        }
        #region tempDefn
        #region 验证
        /// <summary>
        /// 验证能否创建工程或文档
        /// </summary>
        public static bool IsNewProjectOrDocAvailible(Object projectOrDoc, TempDefn tempDefn)
        {
            try
            {
                // Unlike the single-argument overload, a missing template makes this check fail
                // instead of pass. The conditions come from the given template rather than from
                // the object's own one.
                if (projectOrDoc == null || tempDefn == null) return false;
                Project pProject = null;
                Doc pDoc = null;
                // An object that is neither a Project nor a Doc leaves both variables null and
                // passes through to true.
                if (projectOrDoc is Project)
                {
                    pProject = (Project)projectOrDoc;
                }
                else if (projectOrDoc is Doc)
                {
                    pDoc = (Doc)projectOrDoc;
                }
                string[] temp_Code_Exprs = null;
                string[] temp_Desc_Exprs = null;
                if (pProject != null)
                {
                    // The given template's conditions are evaluated on the object. This lets a
                    // caller test an object against a template other than the one it was created
                    // from.
                    if (tempDefn == null || (tempDefn != null && string.IsNullOrEmpty(tempDefn.Cond_Code_Expression) && string.IsNullOrEmpty(tempDefn.Cond_Desc_Expression))) return true;
                    temp_Code_Exprs = pProject.ExcuteDefnExpression(tempDefn.Cond_Code_Expression);
                    temp_Desc_Exprs = pProject.ExcuteDefnExpression(tempDefn.Cond_Desc_Expression);
                }
                else if (pDoc != null)
                {
                    if (tempDefn == null || (tempDefn != null && string.IsNullOrEmpty(tempDefn.Cond_Code_Expression) && string.IsNullOrEmpty(tempDefn.Cond_Desc_Expression))) return true;
                    temp_Code_Exprs = pDoc.ExcuteDefnExpression(tempDefn.Cond_Code_Expression);
                    temp_Desc_Exprs = pDoc.ExcuteDefnExpression(tempDefn.Cond_Desc_Expression);
                }
                // The same rule applies as in the other overload: only the first value counts, a
                // blank one is skipped, and anything other than TRUE, ignoring case, rejects the
                // object.
                if (temp_Code_Exprs != null && temp_Code_Exprs.Length > 0 && !string.IsNullOrEmpty(temp_Code_Exprs[0].Trim()))
                {
                    if (CDMS.EnvalExpression(temp_Code_Exprs[0]).ToUpper() != "TRUE")
                    {
                        return false;
                    }
                }
                if (temp_Desc_Exprs != null && temp_Desc_Exprs.Length > 0 && !string.IsNullOrEmpty(temp_Desc_Exprs[0].Trim()))
                {
                    if (CDMS.EnvalExpression(temp_Desc_Exprs[0]).ToUpper() != "TRUE")
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // This point is reached when both conditions passed or were blank.
            return true;
        }
        #endregion
        #endregion
        #endregion
    }
}
