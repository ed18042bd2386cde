/*
 * Builds project trees in the document system from Primavera P3 data.
 * CreateProjectListByP3TempDefn is the entry point: from a template's P3 expressions and the
 * parent project's state, it picks the creation method. CreateCircle then calls the entry point
 * again for each child template of the created projects, walking the template tree depth-first.
 * CreateProject_OfP3Children queries WBS or task rows over ODBC, creates one project per row and
 * fills P3 attributes through GetP3AttrDataValue. The projectID field must be positive before
 * anything is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELNOVO.CDMS.Server;
using System.Data.Odbc;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// Primavera P3 接口管理类
    /// </summary>
    public class P3Manager
    {
        /// <summary>
        /// 当前工程集编号
        /// </summary>
        public int projectID = 0;
        /// <summary>
        /// Opened by CreateProject_OfP3Children for each call and released when that call's
        /// query loop ends.
        /// </summary>
        private OdbcConnection connection = null;

        /// <summary>
        /// Compared, upper-cased, with the key field of a template expression to choose between the
        /// WBS query and the task query.
        /// </summary>
        public static string p3WBSTypeStr = "PROJWBS";
        public static string p3TaskTypeStr = "PROJTASK";

        public P3Manager()
        {
          
        }

        /// <summary>
        /// //P3接口自动创建子工程方法入口
        /// </summary>
        /// <param name="pProject">父亲工程</param>
        /// <param name="subTempDefn">子模板定义</param>
        /// <param name="isBuiltAll">是否继续创建</param>
        /// <returns>创建成功工程列表</returns>
        public List<Object> CreateProjectListByP3TempDefn(Project pProject, TempDefn subTempDefn, Boolean isBuiltAll)
        {
            List<Object> objList = null;
            try
            {
                // Nothing is created until projectID is positive. Any exception below, including
                // int.Parse failing on a malformed level, makes the method return null.
                if ( this.projectID <=0 ) return null;
                // Only project page and project menu templates can produce projects here.
                if (pProject == null ||
                    subTempDefn == null ||
                    (subTempDefn.Attr_type != enAttrType.ProjectPageDefn &&
                    subTempDefn.Attr_type != enAttrType.ProjectMenuDefn))
                {
                    return null;
                }

                // Templates without P3 expressions are created by PTManager, and the tree walk
                // beneath them still runs when isBuiltAll is set.
                if (!P3Manager.IsP3TempDefn(subTempDefn))
                {
                    objList = PTManager.CreateProjectListByTempDefn(pProject, subTempDefn, false);
                    if (isBuiltAll && objList != null && objList.Count > 0)
                    {
                        this.CreateCircle(objList, subTempDefn, isBuiltAll);
                    }
                    return objList;
                }
                List<string> p3RootOrP3AllList = null;
                List<string> p3ChildrenList = null;

                string p3TypeStr = "";
                int level = 0;
                string keyField = "";
                string displayFieldType = "";
                string displayField = "";

                int p3_ParentLevelNumer;
                string p3_ParentKeyExpExpression_Code = "";
                string p3_ParentKeyExpExpression_Desc = "";

                // Example: a RefCode_Expression of "P3:Src:2:PROJWBS:wbs_short_name" gives source
                // "src", level 2, key field "projwbs" and display field "wbs_short_name", all
                // lower-cased by the parser. If the expression does not parse, level stays 0 and
                // the level checks below treat it as not 1.
                p3RootOrP3AllList = P3Manager.ParseP3TempDefnDesc(subTempDefn.RefCode_Expression);
                p3ChildrenList = P3Manager.ParseP3TempDefnDesc(subTempDefn.RefDesc_Expression);

                if (p3RootOrP3AllList != null)
                {
                    p3TypeStr = p3RootOrP3AllList[0];
                    level = int.Parse(p3RootOrP3AllList[1]);
                    keyField = p3RootOrP3AllList[2];
                    displayField = p3RootOrP3AllList[3];
                }

                if (p3ChildrenList != null)
                {
                    p3_ParentLevelNumer = int.Parse(p3ChildrenList[1]);
                    p3_ParentKeyExpExpression_Code = p3ChildrenList[2];
                    p3_ParentKeyExpExpression_Desc = p3ChildrenList[3];
                }
                // A parent with no parent project, no name and no description gets top-level
                // creation: the P3 root method at level 1, otherwise CreateProject_OfAllP3.
                if (pProject.ParentProject == null && 
                    string.IsNullOrEmpty(pProject.O_projectname) && 
                    string.IsNullOrEmpty(pProject.O_projectdesc))
                {
                    //创建P3RootOrP3All
                    if (level == 1)
                    {
                        objList = this.CreateProject_OfP3Root(pProject, subTempDefn);
                    }
                    else
                    {
                        objList = this.CreateProject_OfAllP3(pProject, subTempDefn);
                    }

                    if (isBuiltAll && objList != null && objList.Count > 0)
                    {
                        this.CreateCircle(objList, subTempDefn, isBuiltAll);
                    }
                    return objList;
                }
                else
                {
                    //创建下级
                    if ((pProject.TempDefn == null) ||
                        (pProject.TempDefn.DefnID != subTempDefn.ParentTempDefn.DefnID))
                    {
                        if (level == 1)
                        {
                            objList = this.CreateProject_OfP3Root(pProject, subTempDefn);
                        }
                        else
                        {
                            objList = this.CreateProject_OfAllP3(pProject, subTempDefn);
                        }

                        if (isBuiltAll && objList != null && objList.Count > 0)
                        {
                            this.CreateCircle(objList, subTempDefn, isBuiltAll);
                        }
                        return objList;
                    }

                    Boolean createFlag = true;

                    // Children are created only when a P3 id exists one level up. Either the
                    // parent has its own O_refID and its template level is exactly one less than
                    // this template's, or it has none but its own parent has one at one level
                    // less. Example: for a level-3 template, a parent with O_refID 57 and a
                    // level-2 template qualifies. A level-1 template does not, and neither does
                    // level 0 from an unparsable expression.
                    if (!pProject.O_refID.HasValue || pProject.O_refID.Value <= 0)
                    {
                        if (pProject.ParentProject == null ||
                            !pProject.ParentProject.O_refID.HasValue ||
                            pProject.ParentProject.O_refID.Value <= 0)
                        {
                            createFlag = false;
                        }
                        else
                        {
                            List<string> parentpProjList = P3Manager.ParseP3TempDefnDesc(
                                    pProject.ParentProject.TempDefn != null ? pProject.ParentProject.TempDefn.RefCode_Expression : "");
                            int parentPLevel = 0;
                            if (parentpProjList != null && parentpProjList.Count > 0)
                            {
                                parentPLevel = int.Parse(parentpProjList[1]);
                            }

                            if (parentPLevel <= 0 || parentPLevel != level - 1)
                            {
                                createFlag = false;
                            }

                        }
                    }
                    else
                    {
                        List<string> pProjList = P3Manager.ParseP3TempDefnDesc(
                                pProject.TempDefn != null ? pProject.TempDefn.RefCode_Expression : "");
                        int pLevel = 0;
                        if (pProjList != null && pProjList.Count > 0)
                        {
                            pLevel = int.Parse(pProjList[1]);
                        }

                        if (pLevel <= 0 || pLevel != level - 1)
                        {
                            createFlag = false;
                        }

                    }//end if (!pProject.O_refID.HasValue || pProject.O_refID.Value <= 0)

                    // Without a usable P3 id one level up, the level-based top-level creation is
                    // used instead.
                    if (!createFlag)
                    {
                        if (level == 1)
                        {
                            objList = this.CreateProject_OfP3Root(pProject, subTempDefn);
                        }
                        else
                        {
                            objList = this.CreateProject_OfAllP3(pProject, subTempDefn);
                        }

                        if (isBuiltAll && objList != null && objList.Count > 0)
                        {
                            this.CreateCircle(objList, subTempDefn, isBuiltAll);
                        }
                        return objList;
                    }
                    // Here the parent holds or inherits a P3 id, so its direct P3 children are
                    // queried and created.
                    objList = this.CreateProject_OfP3Children(pProject, subTempDefn);
                    if (isBuiltAll && objList != null && objList.Count > 0)
                    {
                        this.CreateCircle(objList, subTempDefn, isBuiltAll);
                    }
                    return objList;                    
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// //执行工程树的循环创建
        /// </summary>
        /// <param name="objectList">父亲工程</param>
        /// <param name="tempDefn">模板定义</param>
        /// <param name="isBuiltAll">是否继续创建</param>
        /// <returns>创建成功工程列表</returns>
        public Boolean CreateCircle(List<Object> objectList, TempDefn tempDefn, Boolean isBuiltAll)
        {
            try
            {
                // Returns false when there is nothing to recurse into. Child templates form the
                // outer loop, so every listed project is expanded for the first child template
                // before the second one is used. Only projects whose TempDefn is the same object
                // as tempDefn are expanded. Each expansion calls CreateProjectListByP3TempDefn,
                // which calls back here for its own results; the recursion ends when a template
                // has no children or nothing is created.
                if (objectList == null || objectList.Count <= 0 ||
                    tempDefn == null || tempDefn.ChildTempDefnList == null || tempDefn.ChildTempDefnList.Count <= 0) return false;
                foreach (TempDefn childTempDefn in tempDefn.ChildTempDefnList)
                {
                    foreach (Object pObj in objectList)
                    {
                        if (pObj is Project)
                        {
                            Project newPro = (Project)pObj;
                            if (newPro.TempDefn == tempDefn)
                                this.CreateProjectListByP3TempDefn(newPro, childTempDefn, isBuiltAll);
                        }

                    }
                }
            }
            catch (Exception ex)
            {                
                // Errors are shown in a message box and reported as false; projects created before
                // the error remain.
                System.Windows.Forms.MessageBox.Show("Exception : " + ex.StackTrace + "\r\n" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 创建或更新所有项目对象
        /// </summary>
        public List<Object> CreateProject_OfAllP3(Project pProject, TempDefn subTempDefn)
        {
            List<Object> pList = null;
            try
            {
                if (pProject == null || subTempDefn == null || !P3Manager.IsP3TempDefn(subTempDefn)) return null;
                // //上述参数验证（ADO连接、传入的父工程、传入模板定义参数）
            }
            catch (Exception e)
            {
                return null;
            }
            return pList;
        }

        /// <summary>
        /// 创建和更新P3的项目、阶段和任务，注意：阶段和任务只有一个根
        /// </summary>
        public List<Object> CreateProject_OfP3Root(Project pProject, TempDefn subTempDefn)
        {
            List<Object> pList = null;
            try
            {
                if (pProject == null || subTempDefn == null || !P3Manager.IsP3TempDefn(subTempDefn)) return null;
                // //上述参数验证（ADO连接、传入的父工程、传入模板定义参数）
                #region 上述参数验证（ADO连接、传入的父工程、传入模板定义参数）
                List<string> p3RootOrP3AllList = null;
                List<string> p3ChildrenList = null;

                string p3TypeStr = "";
                int level = 0;
                string keyField = "";
                string displayField = "";

                int p3_ParentLevelNumer;
                string p3_ParentKeyExpExpression_Code = "";
                string p3_ParentKeyExpExpression_Desc = "";

                p3RootOrP3AllList = P3Manager.ParseP3TempDefnDesc(subTempDefn.RefCode_Expression);
                p3ChildrenList = P3Manager.ParseP3TempDefnDesc(subTempDefn.RefDesc_Expression);

                if (p3RootOrP3AllList != null)
                {
                    p3TypeStr = p3RootOrP3AllList[0];
                    level = int.Parse(p3RootOrP3AllList[1]);
                    keyField = p3RootOrP3AllList[2];
                    displayField = p3RootOrP3AllList[3];
                }

                if (p3ChildrenList != null)
                {
                    p3_ParentLevelNumer = int.Parse(p3ChildrenList[1]);
                    p3_ParentKeyExpExpression_Code = p3ChildrenList[2];
                    p3_ParentKeyExpExpression_Desc = p3ChildrenList[3];
                }

                #endregion
            }
            catch (Exception e)
            {
                string str = e.Message;
            }            
            return pList;
        }
        
        /// <summary>
        /// 创建和更新P3的项目、阶段和任务，注意：阶段和任务有引用当前对象的父关系
        /// </summary>
        public List<Object> CreateProject_OfP3Children(Project pProject, TempDefn subTempDefn)
        {
            List<Object> pList = null;
            try
            {
                // The parent's template must be the very object held as subTempDefn's parent
                // template, not merely one with the same DefnID, or null is returned.
                if (pProject == null || subTempDefn == null || pProject.TempDefn == null || pProject.TempDefn != subTempDefn.ParentTempDefn || !P3Manager.IsP3TempDefn(subTempDefn))
                    return null;
                #region 上述参数验证（ADO连接、传入的父工程、传入模板定义参数）
                List<string> p3RootOrP3AllList = null;
                List<string> p3ChildrenList = null;
                int pProjP3ID = 0;
                // The P3 key used as the parent id comes from the parent project, or failing that
                // from its own parent; with neither, nothing is created.
                if (pProject.O_refID.HasValue && pProject.O_refID.Value > 0)
                {
                    pProjP3ID = pProject.O_refID.Value;
                }
                else
                {
                    if ( pProject.ParentProject != null &&
                    pProject.ParentProject.O_refID.HasValue && 
                    pProject.ParentProject.O_refID.Value > 0)
                    {
                        pProjP3ID = pProject.ParentProject.O_refID.Value;
                    }
                }
                if (pProjP3ID <= 0) return null;

                string p3TypeStr = "";
                int level = 0;
                string keyField = "";
                string displayFieldType = "";
                string displayField = "";

                int p3_ParentLevelNumer;
                string p3_ParentKeyExpExpression_Code = "";
                string p3_ParentKeyExpExpression_Desc = "";

                p3RootOrP3AllList = P3Manager.ParseP3TempDefnDesc(subTempDefn.RefCode_Expression);
                p3ChildrenList = P3Manager.ParseP3TempDefnDesc(subTempDefn.RefDesc_Expression);

                if (p3RootOrP3AllList != null)
                {
                    p3TypeStr = p3RootOrP3AllList[0];
                    level = int.Parse(p3RootOrP3AllList[1]);
                    keyField = p3RootOrP3AllList[2];
                    displayField = p3RootOrP3AllList[3];
                }

                if (p3ChildrenList != null)
                {
                    p3_ParentLevelNumer = int.Parse(p3ChildrenList[1]);
                    p3_ParentKeyExpExpression_Code = p3ChildrenList[2];
                    p3_ParentKeyExpExpression_Desc = p3ChildrenList[3];
                }

                #region 数据整理验证
                // The display field becomes the first selected column, so an expression without
                // one is rejected.
                if (string.IsNullOrEmpty(displayField))
                {
                    return null;
                }
                #endregion

                // The connection is looked up by the first expression part, which the parser has
                // lower-cased.
                ADOCon ado = pProject.dBSource.GetADOConByName(p3TypeStr);

                // A missing connection definition or an empty connection string returns null
                // before any ODBC work.
                if (ado == null || string.IsNullOrEmpty(ado.ADOConnectString)) return null;
                // Opened here and released after the query loop below.
                if (connection == null)
                {
                    connection = new OdbcConnection(ado.ADOConnectString);
                    connection.Open();
                }
                
                if (connection != null)
                { 
                    try
                    {
                        string sqlStr = "";
                        // A key field of projwbs selects WBS nodes whose parent_wbs_id is the
                        // parent's P3 id; projtask selects tasks with that wbs_id. The second
                        // column is the description expression from RefDesc_Expression when it is
                        // present, otherwise the P3 name column, and the third column is always
                        // the P3 id.
                        if (keyField.ToUpper() == P3Manager.p3WBSTypeStr.ToUpper())
                        {
                            if (!string.IsNullOrEmpty(p3_ParentKeyExpExpression_Desc))                                
                                sqlStr = string.Format("select {0} , {1} , wbs_id from projwbs where parent_wbs_id = {2} and proj_id = {3}", displayField, p3_ParentKeyExpExpression_Desc, pProjP3ID, this.projectID);
                            else
                                sqlStr = string.Format("select {0} , wbs_name , wbs_id from projwbs where parent_wbs_id = {1} and proj_id = {2}", displayField, pProjP3ID, this.projectID);                                                                
                        }
                        else if (keyField.ToUpper() == P3Manager.p3TaskTypeStr.ToUpper())
                        {
                            if (!string.IsNullOrEmpty(p3_ParentKeyExpExpression_Desc))
                                sqlStr = string.Format("select {0} , {1} , task_id from task where wbs_id = {2} and proj_id = {3}", displayField, p3_ParentKeyExpExpression_Desc, pProjP3ID, this.projectID);
                            else
                                sqlStr = string.Format("select {0} , task_name , task_id from task where wbs_id = {1} and proj_id = {2}", displayField, pProjP3ID, this.projectID);                                
                        }

                        // The result is read as one flat array, three values per row in the column
                        // order of the query.
                        string[] p3ObjKeyValueAndDescValueArr = ado.ExecuteSQL(sqlStr);
                        
                        if (p3ObjKeyValueAndDescValueArr != null && p3ObjKeyValueAndDescValueArr.Length > 0)
                        {
                            // Steps through the array three values at a time and ignores a
                            // trailing partial row. Example: with 7 values, rows start at 0 and 3;
                            // at 6, 6+2 is not below 7, so the loop ends.
                            for (int i = 0; i + 2 < p3ObjKeyValueAndDescValueArr.Length; i += 3)
                            {
                                string keyValue = p3ObjKeyValueAndDescValueArr[i].ToString();
                                string descValue = p3ObjKeyValueAndDescValueArr[i + 1].ToString();
                                // A non-numeric id throws here, which ends the loop through the
                                // inner catch; projects created before it are still returned.
                                int p3ObjKey = int.Parse(p3ObjKeyValueAndDescValueArr[i + 2].ToString());

                                // The display value becomes the project code and the second column
                                // its description; a null result skips the row.
                                Project newProj = pProject.NewProject(keyValue, descValue, null, subTempDefn);
                                if ( newProj == null) continue;

                                if (pList == null) pList = new List<Object>();
                                pList.Add(newProj);
                                // Storing the P3 id lets a later call query this project's own
                                // children under it; the P3 project number is kept alongside.
                                newProj.O_refID = p3ObjKey;
                                newProj.O_iuser1 = this.projectID;
                                
                                #region 处理此节点上的其他属性
                                try
                                {
                                    // Attribute values are fetched from P3 only for task
                                    // templates, and the attribute list is saved in either case.
                                    // Errors in this block are ignored, so Modify still runs for
                                    // the project.
                                    if (newProj.AttrDataList != null && newProj.AttrDataList.Count > 0)
                                    {
                                        OdbcCommand odbcCmd = connection.CreateCommand();
                                        if (keyField.ToUpper() == P3Manager.p3TaskTypeStr.ToUpper())
                                        {                                               
                                            foreach (AttrData currentAttrData in newProj.AttrDataList)
                                            {
                                                this.GetP3AttrDataValue(currentAttrData, ado, p3ObjKey);
                                            }
                                        }                                            
                                        newProj.AttrDataList.SaveData();
                                    }
                                }
                                catch (Exception isx)
                                {
                                }                                    
                                #endregion
                                newProj.Modify();

                                // Raised once per created project, with a fixed status text.
                                if (PTManager.OnFinishedCreateOne != null)
                                    PTManager.OnFinishedCreateOne(newProj, "创建完目录", 0, 0);
                            }
                        }


                    }
                    catch (Exception ie)
                    {
                    }
                    finally
                    {
                        // Disposing and clearing the field means the next call opens a fresh
                        // connection; this runs whether or not the query loop failed.
                        connection.Dispose();
                        connection = null;
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                return null;
            }
            return pList;
        }

        /// <summary>
        /// //判断此对象是否是由P3创建
        /// </summary>
        /// <param name="tempDefn">对象类型</param>
        /// <returns>是否为P3创建的对象类型</returns>
        public static bool IsP3TempDefn(TempDefn tempDefn)
        {
            try
            {
                if (tempDefn == null) return false;
                // True when either the code expression or the description expression parses as a
                // five-part P3 expression; an exception counts as false.
                List<string> strList1 = P3Manager.ParseP3TempDefnDesc(tempDefn.RefCode_Expression);
                List<string> strList2 = P3Manager.ParseP3TempDefnDesc(tempDefn.RefDesc_Expression);
                if (strList1 == null && strList2 == null) return false;
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// //解析P3创建的对象类型模板表达式
        /// </summary>
        /// <param name="refDesc_Expression">属性描述表达式</param>
        /// <returns>是否为P3格式列表</returns>
        public static List<string> ParseP3TempDefnDesc(string refDesc_Expression)
        {
            List<string> strList = null;
            try
            {
                // The string is lower-cased before the check, so "P3:" is accepted and the
                // returned parts are lower case. It must split on ":" into exactly five parts; the
                // leading "p3" is dropped and the other four are returned in order. Example:
                // "p3:a:1:projtask:task_code" gives [a, 1, projtask, task_code], while "p3:a:1"
                // gives null.
                if (string.IsNullOrEmpty(refDesc_Expression)) return null;
                string refDescExpress = refDesc_Expression.ToLower();
                int index = refDescExpress.IndexOf("p3:");
                if (index != 0) return null; //是否"p3:"开头
                char[] chars = {':'};
                string[] descExpressArr = refDescExpress.Split(chars);
                if (descExpressArr.Length != 5) return null;//p3表达式

                strList = new List<string>();
                strList.Add(descExpressArr[1]);
                strList.Add(descExpressArr[2]);
                strList.Add(descExpressArr[3]);
                strList.Add(descExpressArr[4]);
            }
            catch (Exception ie)
            {
                return null;
            }
            return strList;
        }

        /// <summary>
        /// //判断此对象是否是由P3创建
        /// </summary>
        /// <param name="attrData">属性对象</param>
        /// <returns>是否为P3创建的属性对象</returns>
        public static bool IsP3AttrData(AttrData attrData)
        {
            try
            {
                // True only when the attribute template's code expression parses as a P3 attribute
                // expression.
                if (attrData == null ||
                    attrData.TempDefn == null ||
                    string.IsNullOrEmpty(attrData.TempDefn.RefCode_Expression)) return false;
                List<string> strList = null;
                strList = P3Manager.ParseP3AttrTempDefnDesc(attrData.TempDefn.RefCode_Expression);
                if (strList == null || strList.Count <= 0) return false;

            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// //解析P3属性模板表达式
        /// </summary>
        /// <param name="refDesc_Expression">属性描述表达式</param>
        /// <returns>是否为P3创建属性模板表达式列表(如果不是不需要继续解析了..)</returns>
        public static List<string> ParseP3AttrTempDefnDesc(string refDesc_Expression)
        {
            List<string> strList = null;
            try
            {
                // Accepts three or four colon-separated parts after lower-casing and returns all
                // of them, so index 0 is always "p3" and index 1 is the kind, which must be
                // actvcode, resource or taskrsrc. Example: "P3:ACTVCODE:Discipline" gives [p3,
                // actvcode, discipline].
                if (string.IsNullOrEmpty(refDesc_Expression)) return null;
                string refDescExpress = refDesc_Expression.ToLower();
                int index = refDescExpress.IndexOf("p3:");
                if (index != 0) return null; //是否"p3:"开头
                char[] chars = {':'};
                string[] descExpressArr = refDescExpress.Split(chars);
                if (descExpressArr.Length != 3 &&
                    descExpressArr.Length != 4) return null;
                strList = new List<string>();
                foreach (string s in descExpressArr)
                {
                    strList.Add(s);
                }
                if (strList[1].ToUpper() != "ACTVCODE" &&
                    strList[1].ToUpper() != "RESOURCE" &&
                    strList[1].ToUpper() != "TASKRSRC") return null;//验证类型
            }
            catch (Exception ie)
            {
                return null;
            }
            return strList;
        }

        /// <summary>
        /// //根据P3的主键获取属性对象值
        /// </summary>
        /// <param name="attrData">属性对象</param>
        /// <param name="odbcCmd">ADO数据库连接</param>
        /// <param name="taskID">P3的TaskID</param>
        public void GetP3AttrDataValue(AttrData attrData, OdbcCommand odbcCmd, int taskID)
        {
            try
            {
                // Needs a positive task id and a P3 attribute template; the kind chooses the
                // query. For actvcode, the third part is a LIKE pattern on the activity code type.
                // For resource, it is a role short name, and resources with no role also match.
                // For taskrsrc, it is not used. Single quotes are doubled before the text goes
                // into the query.
                if (attrData == null || odbcCmd == null || !P3Manager.IsP3AttrData(attrData) || taskID <= 0) return;
                List<string> attrDataTempDefn_RefCodeList = P3Manager.ParseP3AttrTempDefnDesc(attrData.TempDefn.RefCode_Expression);
                List<string> attrDataTempDefn_RefDescList = P3Manager.ParseP3AttrTempDefnDesc(attrData.TempDefn.RefDesc_Expression);

                if (attrDataTempDefn_RefCodeList == null || attrDataTempDefn_RefCodeList.Count <= 0)
                {
                    return;
                }

               
                string p3TypeStr = "";
                if (attrDataTempDefn_RefCodeList[1].ToUpper() == "ACTVCODE")
                {
                    p3TypeStr = string.Format("select short_name , actv_code_name from actvcode where actv_code_id in (select actv_code_id from taskactv where task_id= {0} and proj_id = {1}) and  actv_code_type_id in (select actv_code_type_id from actvtype where actv_code_type like '{2}' )",
                    taskID, this.projectID, attrDataTempDefn_RefCodeList[2].Replace("'", "''"));
                }
                else if (attrDataTempDefn_RefCodeList[1].ToUpper() == "RESOURCE")
                {
                    p3TypeStr = string.Format("select rsrc_short_name ,rsrc_name from rsrc where rsrc_id in (select rsrc_id from taskrsrc where task_id= {0} and proj_id = {1} and (role_id is null or role_id in (select role_id from roles where role_short_name= '{2}'))) ",
                    taskID, this.projectID, attrDataTempDefn_RefCodeList[2].Replace("'", "''"));
                }
                else if (attrDataTempDefn_RefCodeList[1].ToUpper() == "TASKRSRC")
                {
                    p3TypeStr = string.Format("select rsrc_short_name , rsrc_name from rsrc where  rsrc_id in (select rsrc_id from taskrsrc where task_id={0} and proj_id = {1})",
                    taskID, this.projectID);
                }
                
                // An unrecognised kind leaves the query empty and returns before the command is
                // used.
                if (string.IsNullOrEmpty(p3TypeStr)) return;
                odbcCmd.CommandText = p3TypeStr;
                OdbcDataReader reader = odbcCmd.ExecuteReader();
                // Only the first row is used. The description is stored only when the description
                // expression also parses as a P3 attribute expression; otherwise an empty
                // description is set.
                while (reader.Read())
                {                    
                    string attrDataKeyValue = reader[0].ToString();
                    string attrDataDescValue = reader[1].ToString();

                    if (   attrDataTempDefn_RefDescList == null || attrDataTempDefn_RefDescList.Count <= 0)
                        attrData.SetCodeDesc(attrDataKeyValue, "");
                    else
                        attrData.SetCodeDesc(attrDataKeyValue, attrDataDescValue);
                    break;
                }
                reader.Close();

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// //根据P3的主键获取属性对象值
        /// </summary>
        /// <param name="attrData">属性对象</param>
        /// <param name="ado">ADO数据库连接</param>
        /// <param name="taskID">P3的TaskID</param>
        public void GetP3AttrDataValue(AttrData attrData, ADOCon ado, int taskID)
        {
            try
            {
                // Builds the same queries as the command-based overload but runs them through the
                // ADO connection, whose flat result gives the code and description as its first
                // two values.
                if (attrData == null || ado == null || !P3Manager.IsP3AttrData(attrData) || taskID <= 0) return;
                List<string> attrDataTempDefn_RefCodeList = P3Manager.ParseP3AttrTempDefnDesc(attrData.TempDefn.RefCode_Expression);
                List<string> attrDataTempDefn_RefDescList = P3Manager.ParseP3AttrTempDefnDesc(attrData.TempDefn.RefDesc_Expression);

                if (attrDataTempDefn_RefCodeList == null || attrDataTempDefn_RefCodeList.Count <= 0)
                {
                    return;
                }

                string p3TypeStr = "";
                if (attrDataTempDefn_RefCodeList[1].ToUpper() == "ACTVCODE")
                {
                    p3TypeStr = string.Format("select short_name , actv_code_name from actvcode where actv_code_id in (select actv_code_id from taskactv where task_id= {0} and proj_id = {1}) and  actv_code_type_id in (select actv_code_type_id from actvtype where actv_code_type like '{2}' )",
                    taskID, this.projectID, attrDataTempDefn_RefCodeList[2].Replace("'", "''"));
                }
                else if (attrDataTempDefn_RefCodeList[1].ToUpper() == "RESOURCE")
                {
                    p3TypeStr = string.Format("select rsrc_short_name ,rsrc_name from rsrc where rsrc_id in (select rsrc_id from taskrsrc where task_id= {0} and proj_id = {1} and (role_id is null or role_id in (select role_id from roles where role_short_name= '{2}'))) ",
                    taskID, this.projectID, attrDataTempDefn_RefCodeList[2].Replace("'", "''"));
                }
                else if (attrDataTempDefn_RefCodeList[1].ToUpper() == "TASKRSRC")
                {
                    p3TypeStr = string.Format("select rsrc_short_name , rsrc_name from rsrc where  rsrc_id in (select rsrc_id from taskrsrc where task_id={0} and proj_id = {1})",
                    taskID, this.projectID);
                }

                if (string.IsNullOrEmpty(p3TypeStr)) return;

                string[] p3AttrDataKeyValueAndDescValueArr = ado.ExecuteSQL(p3TypeStr);
                
                // Fewer than two values leave the attribute unchanged; values past the first row
                // are ignored.
                if (p3AttrDataKeyValueAndDescValueArr != null && p3AttrDataKeyValueAndDescValueArr.Length >= 2)
                {
                    string attrDataKeyValue = p3AttrDataKeyValueAndDescValueArr[0].ToString();
                    string attrDataDescValue = p3AttrDataKeyValueAndDescValueArr[1].ToString();

                    if (attrDataTempDefn_RefDescList == null || attrDataTempDefn_RefDescList.Count <= 0)
                        attrData.SetCodeDesc(attrDataKeyValue, "");
                    else
                        attrData.SetCodeDesc(attrDataKeyValue, attrDataDescValue);
                }


            }
            catch (Exception e)
            {
            }
        }



    }
}
