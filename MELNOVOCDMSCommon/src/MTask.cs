/*
 * Builds an in-memory tree of tasks copied from a Microsoft Project interop project. The
 * three-argument constructor links each new node under its parent and registers it in the owning
 * MProject's allMTaskList. CopyChildTasks walks a task's OutlineChildren recursively through that
 * constructor, mirroring the outline as MTask nodes. CopyProperties reads the non-empty values of
 * every table field into MTaskProperty objects, kept both in an ordered name list and a Hashtable
 * keyed by name. GetMTaskByID searches the finished tree, and most methods catch and discard
 * exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.MSProject;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 任务属性类
    /// </summary>
    public class MTaskProperty
    {
        /// <summary>
        /// 所属任务
        /// </summary>
        public MTask task = null;

        /// <summary>
        /// 枚举域
        /// </summary>
        public int enumField = -1;

        /// <summary>
        /// 属性名称
        /// </summary>
        public string name = "";

        /// <summary>
        /// 属性值
        /// </summary>
        public string value = "";
    }


    /// <summary>
    /// 任务类
    /// </summary>
    public class MTask
    {

        /// <summary>
        /// project
        /// </summary>
        private MProject msProject = null;

        /// <summary>
        /// 任务名称
        /// </summary>
        public string name = "";

        /// <summary>
        /// 属性名称列表
        /// </summary>
        public List<string> propertyNames = null;

        /// <summary>
        /// 属性信息列表
        /// </summary>
        public Hashtable properties = null;

        /// <summary>
        /// 父任务
        /// </summary>
        public MTask parentTask = null;

        /// <summary>
        /// 子任务列表
        /// </summary>
        public List<MTask> childTaskList = null;

        /// <summary>
        /// 任务ID
        /// </summary>
        public int ID = -1;

        /// <summary>
        /// Holds the interop task this node was copied from; CopyChildTasks sets it, and the
        /// constructor leaves it null.
        /// </summary>
        public Task task = null;

        /// <summary>
        /// 大纲级别
        /// </summary>
        public int OutLineLevel = 0;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public MTask() { }

        /// <summary>
        /// Exceptions are swallowed, so a failure part way leaves a node that may be linked to its
        /// parent but not to the project, with an empty name.
        /// </summary>
        public MTask(MProject msProject, MTask msParentTask, string msName)
        {
            try
            {
                // Counted before any linking, so every call to this constructor adds one,
                // including calls that later fail.
                iTask++;
                this.msProject = msProject;
                if (msParentTask != null)
                {
                    this.parentTask = msParentTask;
                    if (msParentTask.childTaskList == null)
                        msParentTask.childTaskList = new List<MTask>();
                    msParentTask.childTaskList.Add(this);
                }

                if (msProject != null)
                {
                    if (msProject.allMTaskList == null)
                        msProject.allMTaskList = new List<MTask>();
                    // MTask does not override Equals, so Contains compares references and only
                    // stops the same object being added twice.
                    if (!msProject.allMTaskList.Contains(this))
                        msProject.allMTaskList.Add(this);
                }
                // Assigned last, so the name stays "" if an earlier step threw.
                this.name = msName;

            }
            catch { }
        }

        /// <summary>
        /// 添加属性信息
        /// </summary>
        /// <param name="property">属性信息</param>
        public bool AddProperty(MTaskProperty property)
        {
            try
            {
                // A property with an empty name is rejected with false and nothing is stored.
                if (property == null || property.name.Length <= 0)
                    return false;

                if (this.propertyNames == null)
                    this.propertyNames = new List<string>();
                if (this.properties == null)
                    this.properties = new Hashtable();

                // A repeated name replaces the stored object in place, so propertyNames keeps its
                // first position and holds no duplicate.
                if (this.propertyNames.Contains(property.name) && this.properties.Contains(property.name))
                {
                    this.properties[property.name] = property;
                }
                else
                {
                    this.propertyNames.Add(property.name);
                    this.properties.Add(property.name, property);
                }
            }
            catch (Exception ext)
            {
            }
            // Also reached after a caught exception, so true shows only that the guard passed.
            return true;
        }

        /// <summary>
        /// Copy属性
        /// </summary>
        public bool CopyProperties(Microsoft.Office.Interop.MSProject.Project project, Task task)
        {
            try
            {
                if (project == null || task == null || project.TaskTables == null || project.TaskTables.Count <= 0)
                    return false;


                //取的属性
                foreach (Microsoft.Office.Interop.MSProject.Table table in project.TaskTables)
                {
                    // Every table is scanned, so a field shown in two tables is read twice.
                    // Because the second read carries the same name, it overwrites the first and
                    // the list keeps a single entry.
                    foreach (Microsoft.Office.Interop.MSProject.TableField field in table.TableFields)
                    {
                        bool hasField = false;

                        MTaskProperty property = new MTaskProperty();
                        property.value = task.GetField(field.Field);
                        // Fields with no value for this task create no property at all.
                        if (string.IsNullOrEmpty(property.value))
                            continue;
                        property.task = this;
                        property.enumField = (int)field.Field;
                        if (!string.IsNullOrEmpty(field.Title))
                            property.name = field.Title;
                        else
                        {
                            // Without a column title, the name comes from the application's name
                            // for the field constant.
                            property.name = field.Application.FieldConstantToFieldName(field.Field);
                        }
                        this.AddProperty(property);
                    }
                }

                // Set only after all fields are read, so an exception while reading leaves
                // OutLineLevel at 0 and ID at -1.
                this.OutLineLevel = task.OutlineLevel;
                this.ID = task.ID;
            }
            catch (Exception ext)
            {
                return false;
            }
            // False is returned when reading fails part way or a guard above fails.
            return true;
        }

        /// <summary>
        /// 往任务中添加子任务
        /// </summary>
        /// <param name="msChildTask">子任务</param>
        public bool AddChildTask(MTask msChildTask)
        {
            try
            {
                // Unlike the constructor, this method neither registers the child in the project's
                // allMTaskList nor removes it from a former parent's list.
                if ((msChildTask == null))
                    return false;

                if (childTaskList == null)
                    childTaskList = new List<MTask>();

                // Adding a child that is already present changes nothing and still reports
                // success.
                if ((childTaskList.Contains(msChildTask)))
                    return true;

                this.childTaskList.Add(msChildTask);
                msChildTask.parentTask = this;
            }
            catch (Exception ext)
            {
            }

            return true;
        }

        /// <summary>
        /// Copy子任务
        /// </summary>
        public bool CopyChildTasks(Microsoft.Office.Interop.MSProject.Project project, Task pTask)
        {
            // Only names, IDs, outline levels and interop references are copied here; properties
            // must be copied by a separate CopyProperties call on each node.
            try
            {
                if (pTask == null || project == null)
                    return false;

                if (pTask.OutlineChildren != null && pTask.OutlineChildren.Count > 0)
                {
                    foreach (Microsoft.Office.Interop.MSProject.Task childTask in pTask.OutlineChildren)
                    {
                        // The constructor already links mt into this node's childTaskList, so no
                        // AddChildTask call is needed.
                        MTask mt = new MTask(this.msProject, this, childTask.Name);
                        mt.task = childTask;
                        mt.OutLineLevel = childTask.OutlineLevel;
                        mt.ID = childTask.ID;
                        // When a child subtree fails, false is returned at once, and the siblings
                        // already created stay attached.
                        if (!mt.CopyChildTasks(project, childTask))
                            return false;
                    }
                }
            }
            catch (Exception ext)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取属性信息
        /// </summary>
        /// <param name="name">属性名称</param>
        /// <returns>属性信息</returns>
        public MTaskProperty GetMTaskProperty(string name)
        {
            try
            {
                if (this.propertyNames == null || this.properties == null ||
                    this.properties.Count <= 0 || this.propertyNames.Count <= 0)
                    return null;

                // The name must be present in both collections, so a name held in only one of them
                // gives null.
                if (!this.propertyNames.Contains(name) || !this.properties.Contains(name))
                    return null;

                return (MTaskProperty)this.properties[name];
            }
            catch (Exception ext)
            {
            }
            return null;
        }

        /// <summary>
        /// 通过ID获取task
        /// </summary>
        /// <param name="taskID">taskID</param>
        /// <returns>task</returns>
        public MTask GetMTaskByID(int taskID)
        {
            // The search is depth-first and returns the first match. For a root with ID 0 whose
            // children are 1 (with child 3) and 2, a search for 3 visits 0, then 1, then finds 3
            // before looking at 2.
            MTask retUnit = null;
            try
            {
                // Nodes never given an ID keep -1, so a search for -1 returns the first such node
                // found.
                if (taskID == this.ID)//判断当前节点
                    return this;//返回当前结点地址

                if (this.childTaskList != null && this.childTaskList.Count > 0)
                {
                    foreach (MTask subTask in this.childTaskList)
                    {
                        if (subTask.ID == taskID)
                        {
                            retUnit = subTask;
                            break;
                        }
                        MTask mt = subTask.GetMTaskByID(taskID);
                        if (mt != null)
                        {
                            retUnit = mt;
                            break;
                        }
                    }
                }
            }
            catch (Exception ext)
            {

            }
            return retUnit;
        }

        /// <summary>
        /// Shared by all instances and never reset here, so it counts constructions across every
        /// tree built in the process.
        /// </summary>
        public static int iTask = 0;
    }
}
