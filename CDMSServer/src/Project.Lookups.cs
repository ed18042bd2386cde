/*
 * Wraps one project-folder row with lookups and cached collections. Attribute values come either
 * from a fixed keyword switch or from the data source's expression engine, and the keyword
 * searches can climb the parent chain. Lazy getters fill private caches by querying the shared
 * data context while holding dBSource.muxConsole. Refresh and RefreshAuto empty those caches,
 * including the ones the parent keeps for all of its children. Search SQL is split into
 * 2000-character attachment rows, rebuilt from them in order, and copied to linked projects when
 * it changes, while attached file names are another attachment type read through the same
 * attachment cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;


using CDMSCommon;
using CDMSServer.CDMSManager;
using CDMSServer.Properties;
using System.Data.Linq.Mapping;

namespace MELNOVO.CDMS.Server
{
    public partial class Project : Table, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region 属性的获取与设置

        /// <summary>
        /// Maps a fixed, case-sensitive set of keywords to this project's own fields. A keyword
        /// outside the list returns null, while a known keyword whose related object is missing
        /// returns an empty string.
        /// </summary>
        public string GetAttrValue(string keyWord)
        {
            switch (keyWord)
            {
                // PROJECTDEFNCODE and DEFNCODE both give the template keyword.
                case "PROJECTDEFNCODE": if (TempDefn == null) return ""; return TempDefn.KeyWord;
                case "PROJECTNO": return this.O_projectno.ToString();
                case "PROJECTCODE": return this.O_projectname;
                case "PROJECTDESC": return this.O_projectdesc;
                case "VERSION": return this.O_version;
                case "VERSIONSEQ": return this.O_version_seq.ToString();
                case "PROJECTMGRNO": return this.O_projectmgr.ToString();
                case "PROJECTMGRCODE": if (Manager == null) return ""; return Manager.Code;
                case "PROJECTMGRDESC": if (Manager == null) return ""; return Manager.Description;
                case "DEFAULTSTORNO": return this.O_defaultstor.ToString();
                case "DEFAULTSTORCODE": if (Storage == null) return ""; return Storage.Code;
                case "DEFAULTSTORDESC": if (Storage == null) return ""; return Storage.Description;
                case "CREATORNO": return this.O_creatorno.ToString();
                case "CREATORCODE": if (Creater == null) return ""; return Creater.Code;
                case "CREATORDESC": if (Creater == null) return ""; return Creater.Description;
                // Dates are turned into text by dBSource.DateTimeToString.
                case "CREDATETIME": return dBSource.DateTimeToString(this.O_credatetime);
                case "UPDATERNO": return this.O_updaterno.ToString();
                case "UPDATERCODE": if (Updater == null) return ""; return Updater.Code;
                case "UPDATERDESC": if (Updater == null) return ""; return Updater.Description;
                // O_updatetime is nullable, so an unset update time gives an empty string instead
                // of a formatted date.
                case "UPDATETIME": if (O_updatetime == null) return ""; return dBSource.DateTimeToString((DateTime)O_updatetime);
                case "WorkFlowNO": return O_WorkFlowno.ToString();
                // Both the workflow instance and its definition can be absent, and either case
                // gives an empty string.
                case "WorkFlowCODE": if (WorkFlow == null || WorkFlow.DefWorkFlow == null) return ""; return WorkFlow.DefWorkFlow.O_Code;
                case "WorkFlowDESC": if (WorkFlow == null || WorkFlow.DefWorkFlow == null) return ""; return WorkFlow.DefWorkFlow.O_Description;
                case "STATENO": if (WorkFlow == null) return ""; return WorkFlow.CuWorkState.O_stateno.ToString();
                case "STATECODE": if (WorkFlow == null) return ""; return WorkFlow.CuWorkState.Code;
                case "STATEDESC": if (WorkFlow == null) return ""; return WorkFlow.CuWorkState.Description;
                case "TYPE": return O_type.ToString();
                case "ARCHIVENO": return O_archiveno.ToString();
                case "ARCHIVECODE": if (Archiver == null) return ""; return Archiver.Code;
                case "ARCHIVEDESC": if (Archiver == null) return ""; return Archiver.Description;
                case "IPNO": return O_ipno.ToString();
                case "IPCODE": if (IPInfo == null) return ""; return IPInfo.Code;
                case "IPDESC": if (IPInfo == null) return ""; return IPInfo.Description;
                case "DEFNNO": return O_DefnID.ToString();
                case "DEFNCODE": if (TempDefn == null) return ""; return TempDefn.KeyWord;
                case "DEFNDESC": if (TempDefn == null) return ""; return TempDefn.Attr_Name;
                case "REFID": return O_refID.ToString();
                case "REFCODE": return O_refCode;
                case "SHORTNO": return O_shortno.ToString();
                case "SHORTCODE": if (ShortProject == null) return ""; return ShortProject.Code;
                case "SHORTDESC": if (ShortProject == null) return ""; return ShortProject.Description;
                default: return null;
            }
        }

        /// <summary>
        /// Resolves the keyword through the data source for this project alone, passing null as the
        /// second argument; GetValueByKeyWordLoop is the version that climbs to parents.
        /// </summary>
        public string GetValueByKeyWord(string keyWord)
        {
            return dBSource.GetValueByKeyWord(this, null, keyWord);
        }

        /// <summary>
        /// Climbs from this project through ParentProject until some level returns a non-null
        /// value. For example, if this project gives null for a keyword and its parent gives "X",
        /// the result is "X"; if no ancestor knows it, the result is null. An empty string counts
        /// as a found value and stops the climb.
        /// </summary>
        public string GetValueByKeyWordLoop(string keyWord)
        {
            Project p = this;
            string value = null;
            while (p != null && value == null)
            {
                value = p.GetValueByKeyWord(keyWord);
                p = p.ParentProject;
            }
            return value;
        }

        /// <summary>
        /// Evaluates an expression against this project through the data source; keywordValueList
        /// may supply extra keyword values, and the one-argument overload passes null for it.
        /// </summary>
        public string[] ExcuteDefnExpression(string expression, Hashtable keywordValueList)
        {
            return dBSource.ExcuteDefnExpression(this, null, expression, keywordValueList);
        }

        public string[] ExcuteDefnExpression(string expression)
        {
            return dBSource.ExcuteDefnExpression(this, null, expression, null);
        }

        #endregion

        #region 本地文件路径

        /// <summary>
        /// 本项目在本机当前用户下的本地路径记录
        /// </summary>
        public LocalPath localPath
        {
            // Reads at most once per cache cycle: ReadLocalPath records that a read was tried, so
            // a missing record is not queried again until Refresh clears the flag.
            get
            {
                if (!ReadLocalPath)
                {
                    // The mutex serializes use of the shared data context and is released in
                    // finally even when the query throws.
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Matches the single record for this project (ItemNo 0), this computer and
                        // the logged-in user. Single throws when there is none or more than one;
                        // the exception is swallowed and the field keeps whatever it held before.
                        mLocalPath = dBSource.DContext.LocalPath.Single(lp => lp.ProjectNo == this.O_projectno && lp.ItemNo == 0
                            && lp.ComputerName == this.dBSource.ComputerName && lp.UserID == this.dBSource.LoginUser.O_userno);
                        if (mLocalPath != null)
                        {
                            mLocalPath.dBSource = dBSource;
                        }
                    }
                    catch { }
                    finally { dBSource.muxConsole.ReleaseMutex(); }
                    ReadLocalPath = true;
                }
                return mLocalPath;
            }
        }

        List<LocalPath> mLocalPathList = null;

        /// <summary>
        /// Lists the path records of every user and computer for this project, not just the current
        /// one, loaded once and cached until Refresh.
        /// </summary>
        public List<LocalPath> LocalPathList
        {
            get
            {
                if (mLocalPathList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {

                        mLocalPathList = (from LocalPath lp in dBSource.DContext.LocalPath where lp.ProjectNo == this.O_projectno && lp.ItemNo == 0 select lp).ToList();
                        foreach (LocalPath p in mLocalPathList)
                        {
                            p.dBSource = dBSource;
                        }
                    }
                    catch { }
                    finally { dBSource.muxConsole.ReleaseMutex(); }
                    // If the query failed before assigning, callers still get an empty list rather
                    // than null.
                    if (mLocalPathList == null)
                    {
                        mLocalPathList = new List<LocalPath>();
                    }
                }
                return mLocalPathList;
            }
        }

        /// <summary>
        /// Creates and writes a path record for the current computer and user, and returns whether
        /// the write succeeded; any exception is logged and gives false.
        /// </summary>
        public bool NewLocalPath(string PathFile, enFileSynchr OutType)
        {
            try
            {
                mLocalPath = new LocalPath();
                mLocalPath.dBSource = dBSource;
                mLocalPath.ProjectNo = this.O_projectno;
                mLocalPath.CuProject = this;
                mLocalPath.ItemNo = 0;     //Project类型的直接用项目编号即可，ItemNo=0
                mLocalPath.UserID = dBSource.LoginUser.O_userno;     // 本机访问文件时的当前登陆用户。
                mLocalPath.OutType = OutType;
                mLocalPath.ComputerName = dBSource.ComputerName;
                mLocalPath.PathFileName = PathFile;       // 访问时的文件名
                mLocalPath.OutDate = dBSource.GetServerDateTime();   // 当前时间
                mLocalPath.FileLastWriteDate = this.O_updatetime;        // 文件的最后写入时间  
                mLocalPath.FileSize = 0;   // 文件的大小
                mLocalPath.StatusNew = true;
                // Setting the flag makes the localPath getter return this new record without
                // querying.
                ReadLocalPath = true;
                return mLocalPath.Write();
            }
            catch (Exception err)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name, Resources.RsLocalPath, err.Message, ToString);
                return false;
            }
        }


        /// <summary>
        /// Works like the other overload, but the computer name is supplied by the caller, and the
        /// written record itself is returned, or null when writing fails or throws.
        /// </summary>
        public LocalPath NewLocalPath(string PathFile, enFileSynchr OutType, string ComputerName)
        {
            try
            {
                mLocalPath = new LocalPath();
                mLocalPath.dBSource = dBSource;
                mLocalPath.ProjectNo = this.O_projectno;
                mLocalPath.CuProject = this;
                mLocalPath.ItemNo = 0;     //Project类型的直接用项目编号即可，ItemNo=0
                mLocalPath.UserID = dBSource.LoginUser.O_userno;     // 本机访问文件时的当前登陆用户。
                mLocalPath.OutType = OutType;
                mLocalPath.ComputerName = ComputerName;
                mLocalPath.PathFileName = PathFile;       // 访问时的文件名
                mLocalPath.OutDate = dBSource.GetServerDateTime();   // 当前时间
                mLocalPath.FileLastWriteDate = this.O_updatetime;        // 文件的最后写入时间  
                mLocalPath.FileSize = 0;   // 文件的大小
                mLocalPath.StatusNew = true;
                ReadLocalPath = true;
                return mLocalPath.Write() ? mLocalPath : null;
            }
            catch (Exception err)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name, Resources.RsLocalPath, err.Message, ToString);
                return null;
            }
        }

        #endregion

        #region 动态项目的Excel文档

        /// <summary>
        /// Each read takes the mutex, but once the document is cached the query is skipped.
        /// </summary>
        public Doc ProjectExcelDoc
        {
            get
            {
                dBSource.muxConsole.WaitOne();
                try
                {
                    if (mProjectExcelDoc == null)
                    {
                        // Finds the one non-deleted document of this project whose file type is
                        // ProjectModifyExcel. If there is none or more than one, Single throws and
                        // the catch leaves the cache null.
                        mProjectExcelDoc = dBSource.DContext.Doc.Single(doc => doc.O_dmsstatus != enDocStatus.Delete && doc.O_projectno == O_projectno && doc.O_filetype == enFileType.ProjectModifyExcel);
                        if (mProjectExcelDoc != null) mProjectExcelDoc.dBSource = dBSource;
                    }
                }
                catch { }
                finally { dBSource.muxConsole.ReleaseMutex(); }
                if (mProjectExcelDoc == null)
                {
                    // With no stored document, a new one is built from the project name; for a
                    // project named A1 the file name is "A1 Project Modify.xls". It is only marked
                    // new here, and writing it is left to the caller.
                    mProjectExcelDoc = NewDoc(O_projectname + " Project Modify.xls", O_projectname + " Project Modify", O_projectdesc + "目录编辑");
                    mProjectExcelDoc.O_filetype = enFileType.ProjectModifyExcel;
                    mProjectExcelDoc.StatusNew = true;
                }
                return mProjectExcelDoc;
            }
        }

        #endregion

        #region 项目对象的一些操作

        /// <summary>
        /// 取到本项目对象(从上级开始搜索到的)指定属性名的属性
        /// </summary>
        /// <param name="keyWord">要搜索的属性名</param>
        /// <returns>属性对象</returns>
        public AttrData GetAttrDataByKeyWord(String keyWord)
        {
            // The argument is uppercased before it is compared with the template keywords, and a
            // null keyword throws here.
            keyWord = keyWord.ToUpper();
            Project p = this;
            // Walks upward so that an attribute on this project wins over one with the same
            // keyword on a parent; null means no level has it.
            do
            {
                if ((p.AttrDataList != null) && (p != null))
                {
                    foreach (AttrData ad in p.AttrDataList)
                    {
                        if (ad.TempDefn.KeyWord == keyWord)
                        {

                            return ad;
                        }
                    }

                }
                p = p.ParentProject;
            } while (p != null);
            return null;
        }

        /// <summary>
        /// 按项目的名称得到项目对象（只搜索完整名称）
        /// </summary>
        /// <param name="mProjectName">要搜索的项目名称</param>
        /// <returns>项目对象</returns>
        public Project GetProjectByName(String mProjectName)
        {
            // A null or empty name returns null without touching the database.
            if ((mProjectName == null) || (mProjectName.Length == 0)) return null;
            dBSource.muxConsole.WaitOne();
            try
            {
                // Searches only the direct children of this project by exact name, excluding
                // deleted ones.
                Project mProject = dBSource.DContext.Project.Single(Project => Project.O_type != enProjectType.Delete && Project.O_projectname == mProjectName && Project.O_parentno == this.O_projectno);
                if (mProject != null) mProject.dBSource = dBSource;
                return mProject;
            }
            catch
            {
                // No match, several matches or a query error all give null.
                return null;
            }
            finally { dBSource.muxConsole.ReleaseMutex(); }

        }
        #endregion

        #region 目录及授权用户组相关
        List<Group> mgroupList = null;
        /// <summary>
        /// On first read, builds the permission groups that the project template asks for. Each
        /// template group's Code and Description are expressions evaluated against this project,
        /// and the first result of each becomes the group name and description.
        /// </summary>
        public List<Group> groupList
        {
            get
            {
                if (mgroupList == null)
                {
                    mgroupList = new List<Group>();
                    // With no template or no template groups, the first read returns null.
                    if (TempDefn == null || TempDefn.ProjectGroupList == null || TempDefn.ProjectGroupList.Count == 0) return null;
                    foreach (TempProjectGroup gp in TempDefn.ProjectGroupList)
                    {
                        string grname = ExcuteDefnExpression(gp.Code)[0];
                        string grdesc = ExcuteDefnExpression(gp.Description)[0];
                        // An empty evaluated name logs an error and stops the loop; the grants made
                        // so far are still saved and the groups made so far are returned.
                        if (grname == null || grname.Length == 0)
                        {
                            dBSource.CDMSLog(enLogLevel.Error, "创建用户组的时候, 解析表达式:" + gp.Code + "返回值为空!");
                            break;
                        }
                        // An existing group with the same name is reused; otherwise a Project-type
                        // group is created.
                        Group group = dBSource.GetGroupByName(grname);
                        if (group == null)
                            group = dBSource.NewGroup(grname, grdesc, enGroupType.Project, "");
                        if (group != null)
                        {
                            mgroupList.Add(group);
                            // Grants the template's mask to the group on this project; all grants
                            // are saved together after the loop.
                            acceData.AddAcce(group, gp.Mask);
                        }
                    }
                    acceData.Save();
                }
                return mgroupList;
            }
        }


        List<Audit> mAllAuditList = null;

        /// <summary>
        /// Holds the audit records of this project itself (O_objno1 is 0), oldest action first,
        /// cached until Refresh. A failed query gives an empty list.
        /// </summary>
        public List<Audit> AllAuditList
        {
            get
            {
                if(mAllAuditList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        mAllAuditList = dBSource.DContext.Audit.Where(ad => ad.O_objno == this.O_projectno && ad.O_objno1 == 0).OrderBy(ad=>ad.O_acttime).ToList();
                        foreach(Audit a in mAllAuditList)
                        {
                            a.dBSource = dBSource;
                        }
                    }
                    catch { mAllAuditList = new List<Audit>(); }
                    finally { dBSource.muxConsole.ReleaseMutex(); }
                }
                return mAllAuditList;
            }
        }

        #endregion

        #region 刷新

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <returns>刷新是否完成</returns>
        public bool Refresh()
        {
            return Refresh(true);
        }

        /// <summary>
        /// RefreshParent is true for a direct refresh and false when called from a parent or from
        /// RefreshAuto. This way only the top-level call refreshes documents and clears the
        /// parent's shared caches.
        /// </summary>
        bool Refresh(bool RefreshParent)
        {
            try
            {
                // A deleted project has nothing to reload and counts as refreshed.
                if(O_type == enProjectType.Delete) return true;
                // Search and custom folders only reload their own row; their cached lists are
                // kept.
                if (O_type == enProjectType.UserSearch || O_type == enProjectType.UserCustom || O_type == enProjectType.GlobSearch)
                {
                    dBSource.DContextRefresh(RefreshMode.OverwriteCurrentValues, this);
                    return true;
                }
                // Groups referenced by the cached permission entries are refreshed before the
                // caches that hold them are dropped below.
                if (macceDataList != null)
                {
                    foreach (AcceData ad in macceDataList)
                    {
                        foreach (Acce accec in ad)
                        {
                            if (accec.group != null)
                                accec.group.Refresh();
                        }
                    }
                }
                if (macceData != null)
                {
                    foreach (Acce accec in macceData)
                    {
                        if (accec.group != null)
                            accec.group.Refresh();
                    }
                }

                //对属性值刷新
                if (mChildProjectList != null)
                    foreach (Project ProjectChild in mChildProjectList)
                    {
                        // Children get false so that they do not clear this project's shared child
                        // caches again for each child.
                        ProjectChild.Refresh(false);
                    }
                if (mAttachList != null)
                    foreach (Attach attChild in mAttachList)
                    {
                        attChild.Refresh();
                    }
                if (mWorkFlowList != null)
                    foreach (WorkFlow wfl in mWorkFlowList)
                    {
                        wfl.Refresh();
                    }
                // Dropping the caches makes each lazy getter query again on its next read.
                mChildProjectList = null;
                mAttrDataList = null;
                mAttachList = null;
                mAttachFileList = null;
                mWorkFlowList = null;
                macceData = null;
                macceDataList = null;
                mpageDocList = null;
                mDocCount = -1;
                ReadLocalPath = false;
                mLocalPathList = null;
                mgroupList = null;
                mSearchSQL = null;
                mShortProjectList = null;
                mAllAuditList = null;
                mParentAcceData = null;
                mICON = null;

                if (RefreshParent)
                {
                    //对下级属性刷新
                    if (mDocList != null)
                    {
                        foreach (Doc docC in mDocList)
                        {
                            docC.Refresh(false);
                        }
                    }
                    mDocList = null;
                    mMinDocList = null;
                    mDocKeyWordList = null;
                    mDocCount = -1;
                    // The parent's caches are shared by all of its children; top-level projects
                    // use the data source's VirtualProject as their parent.
                    Project pp = (ParentProject != null) ? ParentProject : dBSource.VirtualProject;
                    //删除上级项目的目录的保存的权限表和属性表数据。下次再取的时候重新取
                    //因父级和子级单用成员变量引用保存的数据缓存同一表会出现下级刷新会删除上级保存的缓存的问题。
                    pp.ChildProjectAcceList = null;
                    pp.mProjectAttrDataList.Clear();
                    pp.mChildProjectDocCount = null;
                    pp.WorkFlowProjectIDList = null;


                    ChildDocAcceList = null;
                    mDocAttrDataList.Clear();
                    DocVersionList = null;
                    DocAttachList = null;
                    WorkFlowDocIDList = null;
                }

                // Reloads this row from the database last, overwriting local values.
                if (!dBSource.DContextRefresh(RefreshMode.OverwriteCurrentValues, this))
                {
                    // When the reload fails, the project is taken out of the data source's
                    // saveProjectList under its number, and false is returned.
                    if (dBSource.saveProjectList != null && dBSource.saveProjectList.ContainsKey(O_projectno))
                        dBSource.saveProjectList.Remove(O_projectno);
                    return false;
                }
                return true;
            }
            catch (System.Exception err)
            {
                dBSource.CDMSLog(enLogLevel.Error, "  Class:" + GetType().Name + "  Method:" + System.Reflection.MethodInfo.GetCurrentMethod().Name,
                    dBSource.IsDebug ? err.ToString() : err.Message);
                return false;
            }
        }

        /// <summary>
        /// 记录目录的刷新时间
        /// </summary>
        internal DateTime RefreshProjectTime
        {
            get { return mRefreshProjectTime; }
            set {mRefreshProjectTime = value;}
        }

        /// <summary>
        /// 自动刷新。会自动判断距离上次刷新时间是否达到一段时间
        /// </summary>
        /// <returns></returns>
        public bool RefreshAuto()
        {
            // Refreshes without clearing the parent's caches; that clearing is done below, at most
            // once a minute per parent.
            bool ret = Refresh(false);

            // For example, if the parent's RefreshProjectTime is T, calls before T plus one minute
            // skip the clearing, and the first call after that clears and stores the current time
            // as the new T. MinValue means the caches were never cleared, so the first call always
            // clears.
            Project p = (ParentProject != null) ? ParentProject : dBSource.VirtualProject;
            //目录更新的时间小于当前时间，或者大于更新间隔一分钟；
            if (p.RefreshProjectTime == DateTime.MinValue || p.RefreshProjectTime.AddMinutes(1) < DateTime.Now)
            {
                //删除上级项目的目录的保存的权限表和属性表数据。下次再取的时候重新取
                //因父级和子级单用成员变量引用保存的数据缓存同一表会出现下级刷新会删除上级保存的缓存的问题。
                p.ChildProjectAcceList = null;
                p.mProjectAttrDataList.Clear();
                p.mChildProjectDocCount = null;
                p.WorkFlowProjectIDList = null;


                ChildDocAcceList = null;
                mDocAttrDataList.Clear();
                DocVersionList = null;
                DocAttachList = null;
                WorkFlowDocIDList = null;
                // The time is stored on the parent, so all siblings share the one-minute window.
                p.RefreshProjectTime = DateTime.Now;
            }
            return ret;
        }

        #endregion

        #region 项目的SQL(S3000特有的数据存储方式：通过change的KeyWord=SEARCH-SQL方法存到项目对象的属性中)
        /// <summary>
        /// 加附属文件，主要存储用户定义的项目的SQL
        /// </summary>
        /// <param name="atype">文件类型</param>
        /// <param name="context">内容</param>
        /// <param name="note">内容</param>
        /// <param name="inote">内容</param>
        /// <param name="inote1">附件编号，只有在存储新建项目的SQL时用，其他情况下为0</param>
        /// <returns></returns>
        public Attach AddAttach(enAttachFileType atype, string context, string note, int inote, int inote1)
        {
            //删除已有的
            if (atype == enAttachFileType.AttachSQL)
            {
                // For SQL, the cached text is set first and every existing SQL chunk is deleted.
                // The loop walks backwards so that RemoveAt does not shift indexes still to be
                // visited.
                mSearchSQL = context;
                for (int n = AttachList.Count() - 1; n >= 0; n--)
                {
                    Attach at = AttachList[n];
                    if (at.O_typeno == enAttachFileType.AttachSQL)
                    {
                        at.Delete();
                        AttachList.RemoveAt(n);
                    }
                }
            }

            int chunkNo = 0;
            Attach attC = null;
            // Splits the text into 2000-character chunks, one attachment row each. A
            // 4500-character text gives chunks of 2000, 2000 and 500, numbered 1, 2 and 3. An
            // empty text makes no rows and returns null.
            while (context.Length > 0)
            {
                String chunk = "";
                if (context.Length > 2000)
                {
                    chunk = context.Substring(0, 2000);
                    context = context.Substring(2000);
                }
                else
                {
                    chunk = context;
                    context = "";
                }
                chunkNo++;
                // With inote1 at 0, the chunk number is stored as inote1, which SearchSQL later
                // sorts by; a nonzero inote1 is stored unchanged on every chunk.
                if (inote1 == 0)
                {
                    attC = dBSource.NewAttach(O_projectno, 0, atype, chunk, note, inote, chunkNo);
                }
                else
                {
                    attC = dBSource.NewAttach(O_projectno, 0, atype, chunk, note, inote, inote1);
                }
                if (attC != null)
                {     
                    AttachList.Add(attC);
                }
            }
            // Returns the attachment of the last chunk only, or null if that one could not be
            // created.
            return attC;
        }



        public string SearchSQL
        {
            get
            {
                // Rebuilds the text by joining the SQL chunks in O_inote1 order. The cache is set
                // to empty first, so a failed read is not retried until Refresh.
                if (mSearchSQL == null)
                {
                    mSearchSQL = "";
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // AttachList also takes the mutex; a mutex is re-entrant for the thread
                        // that holds it, so this nested wait does not block.
                        List<Attach> atL = AttachList.Where(at => at.O_typeno == enAttachFileType.AttachSQL).OrderBy(a=>a.O_inote1).ToList();
                        foreach (Attach at in atL)
                        {
                            mSearchSQL += at.O_content;
                        }
                    }
                    catch { }
                    finally { dBSource.muxConsole.ReleaseMutex(); }
                }
                return mSearchSQL;
            }
            set
            {
                // The trimmed text replaces all stored chunks, and the document and child caches
                // are dropped so that they follow the new query.
                mSearchSQL = value.Trim();
                AddAttach(enAttachFileType.AttachSQL, mSearchSQL, "", 0, 0);
                mpageDocList = null;
                mDocList = null;
                mMinDocList = null;
                mDocCount = -1;
                mDocKeyWordList = null;
                mChildProjectList = null;
                // A value starting with three spaces marks a copy pushed from a linked project. It
                // is stored trimmed but not passed on, which stops the copying from bouncing back
                // and forth.
                if (!value.StartsWith("   "))
                {
                    List<Project> pList = new List<Project>();
                    // When this project's own OtherProjectList is empty, the targets are
                    // MainProject and its OtherProjectList, minus this project.
                    OtherProjectList = null;
                    if (OtherProjectList != null && OtherProjectList.Count() > 0)
                    {
                        pList = OtherProjectList;
                    }
                    else if (MainProject != null)
                    {
                        pList.Add(MainProject);
                        pList.AddRange(MainProject.OtherProjectList);
                        if (pList.Contains(this))
                        {
                            pList.Remove(this);
                        }
                    }
                    foreach (Project p in pList)
                    {
                        // Each target gets the prefixed value, trims it back to the same text, and
                        // is then saved with Modify.
                        p.SearchSQL = "   " + value;
                        p.Modify();
                    }
                }
            }
        }

        List<Project> mShortProjectList = null;

        /// <summary>
        /// 收藏夹
        /// </summary>
        /// <returns>收藏夹列表</returns>
        public List<Project> ShortProjectList
        {
            get
            {
                if (mShortProjectList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Favourites are the projects whose O_shortno points at this project; a
                        // failed query gives an empty list.
                        mShortProjectList = (from MELNOVO.CDMS.Server.Project p in dBSource.DContext.Project where p.O_shortno == O_projectno select p).ToList();
                        foreach (Project p in mShortProjectList)
                        {
                            p.dBSource = dBSource;
                        }
                    }
                    catch { mShortProjectList = new List<Project>(); }
                    finally { dBSource.muxConsole.ReleaseMutex(); }
                }
                return mShortProjectList;
            }
            set
            {
                mShortProjectList = value;
            }
        }
        #endregion

        /// <summary>
        /// Joins the storage path, the project code and a backslash, with no separator added
        /// between the first two. For storage path "D:\Store\" and code "P01" the result is
        /// "D:\Store\P01\"; without a storage record it is empty.
        /// </summary>
        public string FullPath
        {
            get
            {
                if (Storage != null)
                    return Storage.O_path + O_projectcode + "\\";
                return "";
            }
        }

        #region 文档的附属文件

        /// <summary>
        /// 返回附件列表
        /// O_itemno1为0的附件
        /// </summary>
        /// <returns>附件列表</returns>
        public List<Attach> AttachList
        {
            get
            {
                if (mAttachList == null)
                {
                    dBSource.muxConsole.WaitOne();
                    try
                    {
                        // Keeps only the project-level attachments of DocAttachList, those with
                        // O_itemno1 of 0.
                        mAttachList = (from Attach a in DocAttachList where a.O_itemno1 == 0 select a).ToList<Attach>();
                        foreach (Attach at in mAttachList) at.dBSource = dBSource;
                    }
                    catch { mAttachList = new List<Attach>(); }
                    finally { dBSource.muxConsole.ReleaseMutex(); }
                }
                return mAttachList;
            }
        }

        List<String> mAttachFileList = null;
        /// <summary>
        /// 返回附件文件名列表
        /// Attach的O_typeno为AttachDoc的附件列表
        /// </summary>
        /// <returns>附件列表</returns>
        public List<String> AttachFileList
        {
            get
            {
                if (mAttachFileList == null)
                {
                    mAttachFileList = new List<string>();
                    foreach (Attach att in AttachList)
                    {
                        // Only AttachDoc rows with content count as file names, so SQL chunks and
                        // other types are left out.
                        if (att.O_typeno == enAttachFileType.AttachDoc && !string.IsNullOrEmpty(att.O_content))
                        {
                            mAttachFileList.Add(att.O_content);
                        }
                    }
                }
                return mAttachFileList;
            }
        }

        /// <summary>
        /// 增加附件
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <returns>是否成功</returns>
        public bool AddAttachFile(string FileName)
        {
            foreach (string s in AttachFileList)
            {
                // Names are compared case-insensitively, so adding "a.xls" when "A.XLS" exists
                // returns false and creates nothing.
                if (s.ToUpper() == FileName.ToUpper())
                {
                    return false;
                }
            }
            Attach att = dBSource.NewAttach(O_projectno, 0, enAttachFileType.AttachDoc, FileName, "", 0, 0);
            if (att == null) return false;
            // Both caches are updated by hand so that the new file appears without a reload.
            AttachFileList.Add(FileName);
            AttachList.Add(att);
            return true;
        }

        /// <summary>
        /// 删除附件，只将附件数据库记录删除，不删除文件
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <returns>是否成功</returns>
        public bool DeleteAttachFile(string FileName)
        {
            // Removes the first case-insensitive match from the name cache; the break avoids
            // changing the list while the foreach is still enumerating it.
            foreach (string s in AttachFileList)
            {
                if (s.ToUpper() == FileName.ToUpper())
                {
                    AttachFileList.Remove(s);
                    break;
                }
            }
            foreach (Attach att in AttachList)
            {
                // Deletes the first cached attachment whose content matches the name, again
                // breaking right after the list changes.
                if (att.O_content != null && att.O_content.ToUpper() == FileName.ToUpper())
                {
                    AttachList.Remove(att);
                    att.Delete();
                    break;
                }
            }
            // Returns true whether or not a match was found.
            return true;
        }

        #endregion
    }
}
