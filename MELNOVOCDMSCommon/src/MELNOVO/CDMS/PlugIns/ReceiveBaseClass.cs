/*
 * Base for plug-in receivers, holding received file paths and an optional selected Project;
 * ExecuteMethod returns true here and is virtual for subclasses to override.
 */
using MELNOVO.CDMS.Server;
using MELNOVO.CDMS.Common;
namespace MELNOVO.CDMS.PlugIns
{
    public class ReceiveBaseClass
    {
        #region 属性
        private string[] m_ReceiveFileList;
        public string[] ReceiveFileList
        {
            set
            {
                // An empty array is ignored and the previous list, possibly null, is kept; a null
                // array throws here.
                if (value.Length > 0)
                {
                    m_ReceiveFileList = value;
                }
            }
            get { return this.m_ReceiveFileList; }
        }
        // 选中的根目录
        public Project SelectProject=null;
        #endregion
        #region 函数
        public ReceiveBaseClass()
        {
        }
        public ReceiveBaseClass(string[] FileList)
        {
            if (FileList.Length > 0)
            {
                m_ReceiveFileList = FileList;
            }
        }
        public virtual bool ExecuteMethod()
        {
            return true;
        }
        #endregion
    }
}
