using System.Collections.Generic;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// A project plan read from MS Project: its tasks as a flat list and as outline roots (see MTask).
    /// </summary>
    public class MProject
    {
        /// <summary>
        /// Every task; an MTask adds itself here when created with this project.
        /// </summary>
        public List<MTask> allMTaskList = null;
        public List<MTask> allRootTaskList = null;

        public MTask GetMTaskByID(int taskID)
        {
            return allMTaskList == null ? null : allMTaskList.Find(t => t.ID == taskID);
        }
    }
}
