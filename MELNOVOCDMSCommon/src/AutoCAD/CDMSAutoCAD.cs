/*
 * Defines a base class whose virtual methods stand in for drawing-file operations: each one does
 * nothing, and those that return a value return false or an empty string. A subclass must override
 * a method to give it real behaviour. LastError keeps a message between calls. Nothing here writes
 * to it, so any error text must be stored by callers or by subclasses.
 */
using System.Collections.Generic;
using System.Collections;

namespace MELNOVO.CDMS.Common.AutoCAD
{
    public class CDMSAutoCAD
    {
        /// <summary>
        /// Starts as an empty string rather than null, so reading LastError before any failure
        /// gives "".
        /// </summary>
        private string _lastError = "";

        public string LastError
        {
            get { return _lastError; }
            set { _lastError = value; }
        }

        /// <summary>
        /// Returns false unless it is overridden, so callers see "not written" when no subclass is
        /// in place.
        /// </summary>
        public virtual bool WriteDataToCadFile()
        {
            return false;
        }

        /// <summary>
        /// 从数据库下载图片
        /// </summary>
        /// <param name="userCode">用户代码</param>
        /// <returns>图片路径</returns>
        public virtual string DownLoadUserPic(string userCode, string hostName)
        {
            // The empty string tells the caller that no picture path was produced.
            return string.Empty;
        }

        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="doc">Doc</param>
        /// <param name="filePath">文件路径</param>
        /// <param name="userKeywordList">userKeywordList</param>
        public virtual void SetData(MELNOVO.CDMS.Server.Doc doc, string filePath, Hashtable userKeywordList, List<string> textLayer)
        {
        }

        public virtual void CloseAcadDocument()
        { }

        /// <summary>
        /// Returns false unless it is overridden, as WriteDataToCadFile does.
        /// </summary>
        public virtual bool UpdateCadFile()
        {
            return false;
        }

        public virtual void CloseAcadApplication()
        { }
        /// <summary>
        /// 通过图块插入模板数据文件（属性文件）
        /// </summary>
        /// <param name="tempDefnBlockFile">模板文件路径</param>
        /// <returns>true:成功；false：失败</returns>
        public virtual bool InsertTempDefnBlock(string tempDefnBlockFile)
        { return false; }
    }
}
