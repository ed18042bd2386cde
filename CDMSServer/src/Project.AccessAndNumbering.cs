/*
 * Works out and caches data for one project folder: the shortcut target project, removal of empty
 * folders up the tree, attribute values read for all siblings at once, access-right rows and
 * workflow lists, a progress figure averaged from documents, and the next document or project
 * number. Most collections load the first time they are read and stay cached until UpDate clears
 * them. Queries against the shared data context run only while dBSource.muxConsole is held, and it
 * is released in a finally block. Number generation scans template definitions and then ancestors
 * for a code expression and finds the highest existing name in the database. Each later number
 * then counts up from that cached counter without another query.
 */
using System;
using System.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace MELNOVO.CDMS.Server
{
    using System.Data.Linq;
    using log4net;
    using System.Windows.Forms;
    using System.Collections;
    using System.Xml.Linq;


    public partial class Project : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region 方法定义
        /// <summary>Project单个对象属性</summary>
        public Project ShortProject
        {
            // Loads the target on first read and caches it. A null result is not cached, so a
            // later read tries again.
            get
            {
                if (this.mShortProject == null)
                {
                    // A missing or non-positive O_shortno means this is a plain project, not a
                    // shortcut, and the getter returns null.
                    if (null != this.O_shortno && this.O_shortno > 0)
                    {
                        // A shortcut that points into another data source is resolved through
                        // IPInfo.RefDBSource, but only while that source is logged in. If IPInfo
                        // is set and not logged in, neither branch runs and the result stays null
                        // for now.
                        if (this.IPInfo != null && this.IPInfo.RefDBSource != null && this.IPInfo.RefDBSource.IsLogin)
                        {
                            this.mShortProject = this.IPInfo.RefDBSource.GetProjectByID((int)this.O_shortno);
                        }
                        else if (this.IPInfo == null)
                        {
                            this.mShortProject = this.dBSource.GetProjectByID((int)this.O_shortno);
                        }

                        if (this.mShortProject != null)
                        {
                            // The target is reached through this shortcut, so it is told which
                            // parent it appears under here. This is kept apart from its real
                            // parent.
                            this.mShortProject.ShortParentProject = this.ParentProject;
                        }

                    }
                }
                return this.mShortProject;
            }
            set
            {
                // Assigning null clears the shortcut: O_shortno becomes null in the last branch.
                this.mShortProject = value;

                // A target from a different data source needs an IPInfo link before its number is
                // worth anything here. If NewIPInfo returns null, the object is cached but
                // O_shortno keeps its old value.
                if (this.mShortProject != null && this.mShortProject.dBSource != this.dBSource)
                {
                    IPInfo iPInfo = this.dBSource.NewIPInfo(this.mShortProject.dBSource);

                    if (iPInfo != null)
                    {
                        this.IPInfo = iPInfo;
                        this.O_shortno = this.mShortProject.O_projectno;
                    }

                 }
                 else if (this.mShortProject != null)
                 {
                     this.O_shortno = this.mShortProject.O_projectno;
                 }
                 else
                 {
                     this.O_shortno = null;
                 }

                 // Every assignment marks the project as modified, even when O_shortno did not
                 // change.
                 this.StatusModify = true;
             }
        }

        /// <summary>逻辑删除Project</summary>
        public bool DeleteLogicProject()
        {
            // Project number 0 is the root. Neither it nor a Local-type project is ever deleted,
            // and these are the only two cases that return false.
            if (this.O_projectno == 0)
            {
                return false;
            }
            //本地根路径不能删除
            if (this.O_type == enProjectType.Local)
            {
                return false;
            }

            try
            {
                // Walks from this project toward the root. It deletes each folder that has no
                // documents and no child projects, then checks the parent, which may have just
                // become empty. The walk stops at the first non-empty folder, at the root (number
                // 0) or at a missing parent.
                Project project = this;
                //递归向上
                while (project != null && project.O_projectno > 0)
                {
                    if (project.DocList.Count == 0 && project.ChildProjectList.Count == 0)
                    {
                        // Folders marked in O_iuser1 as one of the two old local kinds end the
                        // walk and are kept. The method still reports success.
                        if (project.O_iuser1 != null && (project.O_iuser1 == (int)enOldLocalProjectType.LocalFile ||
                              project.O_iuser1 == (int)enOldLocalProjectType.LocalProject))
                        {
                            return true;
                        }
                        else
                        {
                            project.Delete();
                        }
                        try
                        {
                            // Removing the deleted folder from the parent's cached child list is
                            // what lets the next pass see the parent as empty. Without it,
                            // ChildProjectList.Count would still count the deleted child and the
                            // walk would stop.
                            if (project.ParentProject != null && project.ParentProject.ChildProjectList != null && project.ParentProject.ChildProjectList.Contains(project))
                            {
                                project.ParentProject.ChildProjectList.Remove(project);
                            }
                        }
                        catch
                        {
                        }
                        //父亲节点，继续判断删除
                        project = project.ParentProject;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch
            {
            }
            // Any exception during the walk is swallowed, so true only means the call got past the
            // two guards above.
            return true;
        }

        /// <summary>判断是是否为同一个Project跟OrganizationManager.IsEqual不同</summary>
        /// <param name="project">传入的Project</param>
        public bool IsEqual(Project project)
        {
            if (project == null)
            {
                return false;
            }
            // Identity is the project number alone. Two instances loaded separately for the same
            // row compare equal, and other fields are not looked at.
            if (this.O_projectno == project.O_projectno)
            {
                return true;
            }
            return false;
        }

        #region UpDate
        /// <summary>
        /// Drops the cached document, child-project and attribute lists so the next read of each
        /// reloads it from the database.
        /// </summary>
        public void UpDate()
        {
            this.mDocList = null;
            this.mChildProjectList = null;
            this.mAttrDataList = null;

        }
        #endregion
        #region SetDefaultAttrData
        public void SetDefaultAttrData()
        {
            if (this.AttrDataList != null)
            {
                foreach (AttrData attrdata in this.AttrDataList)
                {
                    TempDefn tempdefn = attrdata.TempDefn;
                    string Code = attrdata.Code;
                }
            }
        }
        #endregion
        #region GetGroupByKeyWord
        public Group GetGroupByKeyWord(string keyword)
        {
            // Passes this project to the data source as the scope for the keyword lookup.
            return this.dBSource.GetGroupByKeyWord(keyword, this);
        }
        #endregion
        #region GetAttrDataList
        /// <summary>
        /// Returns the attribute values of one document in the order of its template's code and
        /// description columns. A single query fetches those columns for every document in the
        /// project, and the result is cached under the template ID.
        /// </summary>
        public string[] GetAttrDataList(Doc doc)
        {
            if (doc == null)
            {
                return null;
            }
            if (doc.TempDefn == null)
            {
                return null;
            }
            try
            {
                // mDocAttrDataList is keyed by template ID only. The first document read for a
                // template decides which project's rows fill the cache entry.
                string[] documents = (string[])this.mDocAttrDataList[doc.TempDefn.ID.ToString()];
                // Count is the width of one result row: 1 for ItemNo plus one for each non-empty
                // code or description field name. For example, two attribute templates that each
                // have both names give Count = 5.
                int Count = 1;
                if (documents == null)
                {
                    string sqlcolumns = "ItemNo,";
                    foreach (TempDefn temp in doc.TempDefn.AttrTempDefnList)
                    {
                        if (!string.IsNullOrEmpty(temp.FieldNameCODE))
                        {
                            sqlcolumns += temp.FieldNameCODE + ",";
                            Count += 1;
                        }
                        if (!string.IsNullOrEmpty(temp.FieldNameDESC))
                        {
                            sqlcolumns += temp.FieldNameDESC + ",";
                            Count += 1;
                        }
                    }
                    if (sqlcolumns.Length == 0)
                    {
                        return null;
                    }
                    if (sqlcolumns.Length > 0)
                    {
                        // Drops the trailing comma left by the loop, because every column was
                        // appended with one.
                        sqlcolumns = sqlcolumns.Substring(0, sqlcolumns.Length - 1);
                    }
                    // The scan below reads the result as one flat array, row after row, with
                    // ItemNo first in each row.
                    documents = this.dBSource.DBExecuteSQL(string.Format("select {0} from {1} where ProjectNo={2} and Itemno > {3}",
                    sqlcolumns, doc.TempDefn.TableName, doc.O_projectno, 0));
                    this.mDocAttrDataList.Add(doc.TempDefn.ID.ToString(), documents);
                }
                else
                {
                    // On a cache hit Count must still be worked out, because the scan needs the
                    // row width. It has to match the widths used when the rows were cached.
                    foreach (TempDefn temp in doc.TempDefn.AttrTempDefnList)
                    {
                        if (!string.IsNullOrEmpty(temp.FieldNameCODE))
                        {
                            Count += 1;
                        }
                        if (!string.IsNullOrEmpty(temp.FieldNameDESC))
                        {
                            Count += 1;
                        }
                    }
                }
                string itemno = doc.O_itemno.ToString();
                string[] attrvalue = new string[Count - 1];
                int i;
                // Steps one whole row at a time. With Count = 5 the ItemNo cells sit at 0, 5, 10,
                // …, and a match at i = 5 copies cells 6 to 9 into the result.
                for (i = 0; i < documents.Count(); )
                {
                    if (documents[i] == itemno)
                    {
                        for (int j = 1; j < Count; j += 1)
                        {
                            attrvalue[j - 1] = documents[i + j];
                        }
                        return attrvalue;
                    }
                    else
                    {
                        //跳跃性指针替代顺序性指针，降低计算复杂度
                        i += Count;
                    }
                }
            }
            catch
            {
            }
            // Reached when no row carries this document's item number, or when anything above
            // threw. Callers get null in both cases.
            return null;
        }
        #endregion

        #region GetAttrDataList
        /// <summary>
        /// Called on the parent project. It fetches attribute columns for every child of
        /// project.O_parentno in one query, caches them under the child's template ID, and returns
        /// the one row whose ProjectNo matches.
        /// </summary>
        public string[] GetAttrDataList(Project project)
        {
            if (project == null)
            {
                return null;
            }
            if (project.TempDefn == null)
            {
                return null;
            }
            try
            {
                // Each parent keeps its own cache. Siblings that share a template are served from
                // the one query made for the first of them.
                string[] projects = (string[])this.mProjectAttrDataList[project.TempDefn.ID.ToString()];
                int Count = 1;
                if (projects == null)
                {
                    string sqlcolumns = "ProjectNo,";
                    foreach (TempDefn temp in project.TempDefn.AttrTempDefnList)
                    {
                        if (!string.IsNullOrEmpty(temp.FieldNameCODE))
                        {
                            sqlcolumns += temp.FieldNameCODE + ",";
                            Count += 1;
                        }
                        if (!string.IsNullOrEmpty(temp.FieldNameDESC))
                        {
                            sqlcolumns += temp.FieldNameDESC + ",";
                            Count += 1;
                        }
                    }
                    if (sqlcolumns.Length == 0)
                    {
                        return null;
                    }
                    if (sqlcolumns.Length > 0)
                    {
                        sqlcolumns = sqlcolumns.Substring(0, sqlcolumns.Length - 1);
                    }

                    projects = this.dBSource.DBExecuteSQL(string.Format("select {0} from {1} where ProjectNo in (select o_projectno from CDMS_Project where o_parentno = {2})",
                      sqlcolumns, project.TempDefn.TableName, project.O_parentno));

                    this.mProjectAttrDataList.Add(project.TempDefn.ID.ToString(), projects);
                }
                else
                {
                    foreach (TempDefn temp in project.TempDefn.AttrTempDefnList)
                    {
                        if (!string.IsNullOrEmpty(temp.FieldNameCODE))
                        {
                            Count += 1;
                        }
                        if (!string.IsNullOrEmpty(temp.FieldNameDESC))
                        {
                            Count += 1;
                        }
                    }
                };
                // The key column here is ProjectNo, so the match is on the project number. Rows
                // are stepped through with the same Count-wide stride as the document version.
                string itemno = project.O_projectno.ToString();
                string[] attrvalue = new string[Count - 1];
                int i;
                for (i = 0; i < projects.Count(); )
                {
                    if (projects[i] == itemno)
                    {
                        for (int j = 1; j < Count; j += 1)
                        {
                            attrvalue[j - 1] = projects[i + j];
                        }
                        return attrvalue;
                    }
                    else
                    {
                        i += Count;
                    }
                }

            }
            catch
            {
            }
            return null;
        }
        #endregion
        #region GetAttrDataList
        public string[] GetAttrDataList()
        {
            if (this.ParentProject == null)
            {

                return this.dBSource.VirtualProject.GetAttrDataList(this);
            }

            return this.ParentProject.GetAttrDataList(this);
        }
        #endregion
        #region GetAttrDefaultCode
        public string GetAttrDefaultCode(TempDefn tempDefn)
        {
            // Results are cached per project keyword and template ID. A cached empty string is not
            // null, so it is never worked out again.
            string value = (string)this.defaultCodeList[this.KeyWord + "_" + tempDefn.ID];
            if (null == value)
            {

                if (this.ParentProject != null)
                {
                    // The template's default-code expression is evaluated in the parent's context.
                    // Only the first result is kept, and a project with no parent gets an empty
                    // string.
                    value = this.ParentProject.ExcuteDefnExpression(tempDefn.DefaultCode)[0];
                }
                else
                {
                    value = "";
                }
                this.defaultCodeList.Add(this.KeyWord + "_" + tempDefn.ID, value);
            }
            return value;
        }
        #endregion
        #region GetAttrDefaultDesc
        public string GetAttrDefaultDesc(TempDefn tempDefn)
        {
            // Works like GetAttrDefaultCode but evaluates DefaultDescription, and the results go
            // into their own cache.
            string value = (string)this.defaultDescList[this.KeyWord + "_" + tempDefn.ID];
            if (null == value)
            {

                if (this.ParentProject != null)
                {
                    value = this.ParentProject.ExcuteDefnExpression(tempDefn.DefaultDescription)[0];
                }
                else
                {
                    value = "";
                }
                this.defaultDescList.Add(this.KeyWord + "_" + tempDefn.ID, value);
            }

            return value;
        }
        #endregion
        #endregion
        #region Access表相关
        /// <summary>获取ParentAcceData</summary>
        public AcceData ParentAcceData
        {
            get
            {
                // Walks up past every ancestor whose access data equals this project's own and
                // stops at the first one that differs. That nearest differing set is cached as the
                // inherited rights.
                if (this.mParentAcceData == null)
                {
                    Project project = this;

                    while (project != null && project.acceData.Equal(this.acceData))
                    {
                        project = project.ParentProject;
                    }

                    // If every ancestor matches, or the differing one has no entries, the
                    // project's own access data is used instead.
                    this.mParentAcceData = project == null || project.acceData.Count() == 0 ? this.acceData : project.acceData;
                }

                return this.mParentAcceData;

            }
        }
        /// <summary>获取ChildAcceData</summary>
        internal List<Acce> ChildProjectAcceList
        {
            get
            {
                // Loads, in one query, the project-level access rows of every direct child of this
                // project. Child projects read their rights from this shared list through
                // AcceList.
                if (this.mChildProjectAcceList == null)
                {
                    try
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {

                            //如果dBSource.RootProjectIDSList存在需要更新的proj，则删除，
                            if (O_projectno == 0 && dBSource.RootProjectIDSList != null && dBSource.RootProjectIDSList.Count() > 0
                                && this.O_type == enProjectType.Local)
                            {
                                this.mChildProjectAcceList = dBSource.DContext.Acce.SelectMany(ac => dBSource.DContext.Project, (ac, proj) => new { ac, proj }).Where(h => h.proj.O_parentno == this.O_projectno
                                    && h.ac.O_objno == h.proj.O_projectno && dBSource.RootProjectIDSList.Contains(h.proj.O_projectno)
                                    && h.ac.O_objno2 == 0 && h.ac.O_objtype == enObjectType.Project).Select(h => h.ac).ToList();

                                // ToList has already run the query, so clearing the list here
                                // cannot change the rows that were loaded.
                                dBSource.RootProjectIDSList.Clear();
                            }
                            else
                            {
                                this.mChildProjectAcceList = dBSource.DContext.Acce.SelectMany(ac => dBSource.DContext.Project, (ac, proj) => new { ac, proj }).Where(h => h.proj.O_parentno == this.O_projectno
                                    && h.ac.O_objno == h.proj.O_projectno
                                    && h.ac.O_objno2 == 0 && h.ac.O_objtype == enObjectType.Project).Select(h => h.ac).ToList();
                            }

                            foreach (Acce acce in mChildProjectAcceList)
                            {
                                // Rows that come from the data context carry no data source, so
                                // each one is given it before use.
                                acce.dBSource = dBSource;
                            }


                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            dBSource.muxConsole.ReleaseMutex();
                        }

                        if (mChildProjectAcceList != null && mChildProjectAcceList.Count() > 0)
                        {
                            // Group and user details are filled in after the mutex is released.
                            // Only the database read itself is held under the lock.
                            dBSource.SetAcceUserGroup(mChildProjectAcceList);
                        }

                    }
                    catch (Exception ex)
                    {
                        // If loading failed, the field stays null, so the next read tries again.
                        this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, this.dBSource.IsDebug ? ex.ToString() : ex.Message);
                    }
                }
                return this.mChildProjectAcceList;
            }
            set
            {
                this.mChildProjectAcceList = value;
            }
        }
        /// <summary>获取ChildAcceData</summary>
        internal List<Acce> ChildDocAcceList
        {
            get
            {
                if (this.mChildDocAcceList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Loads the document-level access rows kept under this project: the object
                        // number is this project, O_objno2 is a document number above zero, and
                        // the type is Doc.
                        this.mChildDocAcceList = dBSource.DContext.Acce.Where(ac => ac.O_objno == this.O_projectno
                                      && ac.O_objno2 > 0 && ac.O_objtype == enObjectType.Doc).ToList();
                        foreach (Acce acce in mChildDocAcceList)
                        {
                            acce.dBSource = dBSource;
                        }
                        if (mChildDocAcceList != null && mChildDocAcceList.Count() > 0)
                        {
                            // Unlike the child-project list, group details here are set while the
                            // mutex is still held.
                            dBSource.SetAcceUserGroup(mChildDocAcceList);
                        }

                    }
                    catch (Exception ex)
                    {
                        this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, this.dBSource.IsDebug ? ex.ToString() : ex.Message);
                    }
                    finally
                    {
                        dBSource.muxConsole.ReleaseMutex();
                    }
                }
                return this.mChildDocAcceList;
            }
            set
            {
                this.mChildDocAcceList = value;
            }
        }
        /// <summary>获取AcceData</summary>
        public List<Acce> AcceList
        {
            get
            {
                // A project with a parent gets the parent's shared child list. That list holds
                // rows for all of its siblings too, so callers must match O_objno themselves.
                if (this.O_parentno > 0 && this.ParentProject != null)
                {
                    return this.ParentProject.ChildProjectAcceList;
                }
                else
                {
                    // Only top-level projects, or those whose parent cannot be loaded, query their
                    // own project-level rows directly.
                    if (this.mAcceList == null)
                    {
                        dBSource.muxConsole.WaitOne();
                        try
                        {
                            this.mAcceList = this.dBSource.DContext.Acce.Where(ac => ac.O_objno == this.O_projectno
                                         && ac.O_objno2 == 0 && ac.O_objtype == enObjectType.Project).ToList();
                            foreach (Acce acce in mAcceList)
                            {
                                acce.dBSource = dBSource;
                            }

                        }
                        catch
                        {
                        }
                        finally
                        {
                            this.dBSource.muxConsole.ReleaseMutex();
                        }

                    }
                    return this.mAcceList;
                }
            }
        }
        #endregion
        #region Schedule相关
        /// <summary>Project 批量设置进度</summary>
        public bool SetSchedule()
        {
            // Projects with more than 200 documents are skipped and the method returns false, as
            // it does for a project with no documents.
            if (DocCount > 200)
            {
                //运行速度降低
                return false;
            }
            if (DocList.Count() == 0)
            {
                return false;
            }
            try
            {
                // The project progress is a weighted average. Each document adds DOCSCHEDULE ÷
                // document count × DOCPERCENT, and a missing or empty percent counts as 1.
                // Example: two documents at 50 and 100 with no percent give 25 + 50 = 75.
                int docCount = DocList.Count();
                float schedule = 0;
                foreach (Doc doc in DocList)
                {
                    // Clearing the cached attributes makes each document reload its values, so the
                    // average uses stored data and not stale cached data.
                    doc.AttrDataList = null;
                    AttrData Adoc1 = doc.AttrDataList.GetAttrDataByKeyWord("DOCSCHEDULE");
                    AttrData Adoc2 = doc.AttrDataList.GetAttrDataByKeyWord("DOCPERCENT");
                    if (Adoc1 != null && Adoc1.Code.Length > 0)
                    {
                        schedule += float.Parse(Adoc1.Code) / docCount * (Adoc2 != null && Adoc2.Code.Length > 0 ? float.Parse(Adoc2.Code) : 1);
                    }
                }
                // A total of zero is never written, so the stored SCHEDULE keeps its old value
                // when no document reports progress.
                if (schedule > 0)
                {
                    AttrData Aproj = GetAttrDataByKeyWord("SCHEDULE");
                    if (Aproj != null)
                    {
                        // The value is capped at 100 and the fraction is cut off. For example,
                        // 74.8 is stored as "74".
                        if (schedule > 100)
                        {
                            schedule = 100;
                        }
                        Aproj.Code = ((int)schedule).ToString();
                        AttrDataList.SaveData();
                    }
                }
            }
            catch (Exception e)
            {
                // A value that cannot be parsed ends the loop here. It is logged, nothing is
                // saved, and the method still returns true.
                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, this.dBSource.IsDebug ? e.ToString() : e.Message);
            }
            return true;
        }
        #endregion
        #region WorkFlow相关
        /// <summary>获取Project的相关工作流定义列表</summary>
        public List<WorkFlow> WorkFlowList
        {
            get
            {
                if (this.mWorkFlowList == null)
                {
                    // Without a positive O_WorkFlowno nothing is loaded and the property returns
                    // null, not an empty list.
                    if (this.O_WorkFlowno != null && this.O_WorkFlowno > 0)
                    {
                        // The attached-workflow query runs only when the parent lists this project
                        // in WorkFlowProjectIDList. Other projects get at most their own WorkFlow.
                        if (this.ParentProject != null && this.ParentProject.WorkFlowProjectIDList.Contains(this.O_projectno))
                        {
                            dBSource.muxConsole.WaitOne();
                            try
                            {
                                // Joins workflows to their attach records whose file type is
                                // AttachWorkFlowDoc, O_inote1 is this project and O_inote is 0.
                                // Deleted workflows are left out, and the result is sorted by
                                // workflow number.
                                this.mWorkFlowList = this.dBSource.DContext.WorkFlow.SelectMany(WF => this.dBSource.DContext.Attach, (WF, AT) => new { WF, AT })
                                        .Where(h => h.AT.O_typeno == enAttachFileType.AttachWorkFlowDoc &&
                                        h.AT.O_itemno == h.WF.O_WorkFlowno && h.WF.O_WorkFlowStatus != enWorkFlowStatus.Delete && h.AT.O_inote1 == this.O_projectno && h.AT.O_inote == 0)
                                        .OrderBy(h => h.WF.O_WorkFlowno).Select(h => h.WF).ToList();
                                if (mWorkFlowList != null)
                                {
                                    foreach (WorkFlow wf in mWorkFlowList)
                                    {
                                        wf.dBSource = dBSource;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                this.dBSource.CDMSLog(enLogLevel.Error, "  Class:" + this.GetType().Name + "  Method:" + MethodBase.GetCurrentMethod().Name, this.dBSource.IsDebug ? e.ToString() : e.Message);
                            }
                            finally
                            {
                                dBSource.muxConsole.ReleaseMutex();
                            }
                        }
                        if (mWorkFlowList == null)
                        {
                            mWorkFlowList = new List<WorkFlow>();
                        }
                        // The project's own workflow is added at the end if the query did not
                        // return it, so it appears once.
                        if (this.WorkFlow != null && !mWorkFlowList.Contains(this.WorkFlow))
                        {
                            mWorkFlowList.Add(this.WorkFlow);
                        }
                    }

                }
                return this.mWorkFlowList;
            }
        }
        #endregion
        #region Number相关

        /// <summary>
        /// Makes a new document or project number from a code expression containing NUMBER followed
        /// by an optional width digit. The digit block is filled with one more than the highest
        /// matching name already in the database. The pieces around the counter are cached so later
        /// calls can just count up.
        /// </summary>
        private string GetProjectDocNumber(TempDefn tempdefn, bool IsDoc)
        {
            // A null template means the project's own template is searched.
            TempDefn nexttempdefn = tempdefn == null ? this.TempDefn : tempdefn;

            string Code_Expression = "";
            string Desc_Expression = "";
            if (nexttempdefn != null)
            {
                foreach (TempDefn temp in nexttempdefn.AllTempDefnList)
                {
                    foreach (TempDefn attr in temp.AttrTempDefnList)
                    {
                        // Documents take the first attribute whose Box_order is 998 or 999, and
                        // projects the first with 996 or 997. Either way, the search stops as soon
                        // as a non-empty code expression is found.
                        if (IsDoc == true)
                        {
                            if (attr.Box_order != 998 && attr.Box_order != 999)
                            {
                                continue;
                            }
                            Code_Expression = attr.Code_Expression;
                            Desc_Expression = attr.Desc_Expression;

                            break;
                        }
                        else
                        {
                            if (attr.Box_order != 996 && attr.Box_order != 997)
                            {
                                continue;
                            }
                            Code_Expression = attr.Code_Expression;
                            Desc_Expression = attr.Desc_Expression;

                            break;
                        }
                    }
                    if (Code_Expression.Length > 0)
                    {
                        break;
                    }
                }
            }

            // If the template gave nothing, the search climbs from this project through its
            // ancestors. At this stage only order 998 (documents) or 996 (projects) is accepted.
            for (Project project = this; Code_Expression.Length == 0 && project != null; project = project.ParentProject)
            {
                if (project != null && project.TempDefn != null)
                {

                    foreach (TempDefn temp in project.TempDefn.AllTempDefnList)
                    {
                        foreach (TempDefn attr in temp.AttrTempDefnList)
                        {

                            if (IsDoc == true)
                            {
                                if (attr.Box_order != 998)
                                {
                                    continue;
                                }
                                Code_Expression = attr.Code_Expression;
                                Desc_Expression = attr.Desc_Expression;
                                break;
                            }
                            else
                            {
                                if (attr.Box_order != 996)
                                {
                                    continue;
                                }
                                Code_Expression = attr.Code_Expression;
                                Desc_Expression = attr.Desc_Expression;
                                break;
                            }
                        }
                        if (Code_Expression.Length > 0)
                        {
                            break;
                        }
                    }
                }
            }


            if (Code_Expression.Length > 0)
            {
                Hashtable hashTable = new Hashtable();

                string Version = "";
                //项目定义中VERSION IS “VERSION”,CODE IS “=[VERSION]” 则；修订版本
                if (dBSource.mKeyWordValueList != null && dBSource.mKeyWordValueList.Contains("VERSION"))
                {
                    // A VERSION value already in the data source's keyword list wins. Otherwise
                    // the default-version expression is evaluated, and the result is handed to the
                    // code expression as its VERSION variable.
                    Version = (string)dBSource.mKeyWordValueList["VERSION"];
                }
                else
                {
                    Version = ExcuteDefnExpression(dBSource.DocDefaultVersion)[0];
                }


                hashTable.Add("VERSION", Version);

                string preCode = ExcuteDefnExpression(Code_Expression, hashTable)[0];


                // The NUMBER marker is matched in any letter case. A code with no marker returns
                // an empty string and leaves the cached counters alone.
                if (preCode.ToUpper().Contains("NUMBER"))
                {

                    int numIndex = preCode.ToUpper().IndexOf("NUMBER");

                    // The character right after NUMBER sets the width. For "ABC-NUMBER4-X",
                    // numIndex is 4 and the width is 4. If the character is missing or not a
                    // digit, the width stays 3, but that character is still skipped by the
                    // numIndex + 7 cut.
                    int length = 3;
                    try
                    {
                        length = int.Parse(preCode.Substring(numIndex + 6, 1));

                    }
                    catch
                    {

                    }

                    string regex = "";

                    for (int i = 0; i < length; i += 1)
                    {
                        regex += "[0-9]";
                    }

                    // Builds a LIKE pattern with one [0-9] class per digit. For the example this
                    // gives ABC-[0-9][0-9][0-9][0-9]-X.
                    // Single quotes are doubled before it goes into the SQL.
                    string likePattern = preCode.Substring(0, numIndex) + regex + (preCode.Length > (numIndex + 7) ? preCode.Substring(numIndex + 7) : "");



                    string MaxCode;
                    if (IsDoc == true)
                    {
                        MaxCode = dBSource.ExcuteDefnExpression("select max(o_itemname) from CDMS_Doc where O_dmsstatus <> 10"
                            + " and  o_itemname like '" + likePattern.Replace("'", "''") + "' and o_shortDocID is null", null);
                    }
                    else
                    {
                        MaxCode = dBSource.ExcuteDefnExpression("select max(o_projectname) from CDMS_project where O_type <> 12"
                            + " and o_projectname like '" + likePattern.Replace("'", "''") + "' and o_shortno is null", null);
                    }

                    // The highest name's digits are read at numIndex. A match on "ABC-0012-X"
                    // gives 12 + 1 = 13. A name too short gives 0 + 1, and a failed parse or a
                    // null result leaves 1.
                    int preId = 1;
                    try
                    {
                        preId = int.Parse(MaxCode.Length >= numIndex + length ? MaxCode.Substring(numIndex, length) : "0") + 1;
                    }
                    catch
                    {

                    }

                    // A positive CDMS.SetDocNumber forces the next value once and is then reset to
                    // 0. The value used is recorded in CDMS.LastDocNumber.
                    if (CDMS.SetDocNumber > 0)
                    {
                        preId = CDMS.SetDocNumber;
                        CDMS.SetDocNumber = 0;
                    }
                    CDMS.LastDocNumber = preId;

                    // Prefix, suffix, counter and width are cached per kind so that
                    // GetDocNextNumber or GetProjectNextNumber can go on without a query.
                    if (IsDoc == true)
                    {
                        NextDocNumber1 = preCode.Substring(0, numIndex);
                        NextDocNumber2 = preCode.Length > (numIndex + 7) ? preCode.Substring(numIndex + 7) : "";
                        NextDocNumber = preId;
                        NextDocNumberLength = length;
                    }
                    else
                    {
                        NextProjectNumber1 = preCode.Substring(0, numIndex);
                        NextProjectNumber2 = preCode.Length > (numIndex + 7) ? preCode.Substring(numIndex + 7) : "";
                        NextProjectNumber = preId;
                        NextProjectNumberLength = length;
                    }

                    // The counter is zero-padded to the width, so 13 at width 4 gives
                    // "ABC-0013-X". Every number handed out is added to dBSource.DocNumberList.
                    string returnCode = preCode.Substring(0, numIndex) + string.Format("{0:D" + length + "}", preId) + (preCode.Length > (numIndex + 7) ? preCode.Substring(numIndex + 7) : "");
                    dBSource.DocNumberList.Add(returnCode);


                    return returnCode;
                }
                else
                {
                    return "";
                }
            }
            return "";

        }

        public string GetProjectNextNumber()
        {
            // A counter of 0 means nothing is cached yet, so the full lookup runs and sets up the
            // cache.
            if (NextProjectNumber == 0)
            {
                return GetProjectNumber();
            }

            // Later calls only count up from the cached value. Names created since then by others
            // are not checked against the database.
            this.NextProjectNumber += 1;

            string preCode = NextProjectNumber1 + string.Format("{0:D" + NextProjectNumberLength + "}", this.NextProjectNumber) + NextProjectNumber2;
            
            this.dBSource.DocNumberList.Add(preCode);

            return preCode;
        }


        public string GetDocNextNumber()
        {
            //如果NextDocNumber == 0,则查找出原数据
            if (NextDocNumber == 0)
            {
                // As with project numbers, the first call runs the database lookup and later calls
                // count up from NextDocNumber.
                return GetDocNumber();
            }
            this.NextDocNumber += 1;

            string preCode = NextDocNumber1 + string.Format("{0:D" + NextDocNumberLength + "}", this.NextDocNumber) + NextDocNumber2;

            this.dBSource.DocNumberList.Add(preCode);


            return preCode;
        }

        public string GetDocNumber()
        {
            TempDefn tempdefn=null;
            // Uses the first child template of type Doc. If none exists, null is passed on and the
            // project's own template is searched.
            if (this.TempDefn != null && this.TempDefn.ChildTempDefnList != null)
            {
                foreach (TempDefn temp in this.TempDefn.ChildTempDefnList)
                {
                    if (temp.Attr_type == enAttrType.Doc)
                    {
                        tempdefn = temp;
                        break;
                    }
                }
            }
            return GetProjectDocNumber(tempdefn, true);
        }

        public string GetDocNumber(TempDefn tempdefn)
        {
            // The caller chooses the template. A null value falls back to the project's own
            // template.
            return GetProjectDocNumber(tempdefn, true);
        }
        public string GetProjectNumber()
        {
            TempDefn tempdefn = null;
            // Uses the first child template of type Project, in the same way GetDocNumber picks
            // its document template.
            if (this.TempDefn != null && this.TempDefn.ChildTempDefnList != null)
            {
                foreach (TempDefn temp in this.TempDefn.ChildTempDefnList)
                {
                    if (temp.Attr_type == enAttrType.Project)
                    {
                        tempdefn = temp;
                        break;
                    }
                }
            }
            return GetProjectDocNumber(tempdefn, false);
        }
        #endregion
    }
}
