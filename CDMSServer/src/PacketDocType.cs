/*
 * Holds one PackType entry read by PackConfig: the type name, the main, attached, view and export
 * file settings, a context ID and an IsDoc flag. PackConfig upper-cases Type and uses it as the
 * lookup key. It fills the other settings only when the matching element exists, so absent ones
 * stay null or false.
 */
using System;
using System.Collections.Generic;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 文档类型结构
    /// </summary>
    [Serializable]
    public class PacketDocType : MarshalByRefObject
    {
        /// <summary>
        /// 文档类型
        /// </summary>
        private string type;
        /// <summary>
        /// 文档类型
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// 主文档
        /// </summary>
        private string mainFile;
        /// <summary>
        /// 主文档
        /// </summary>
        public string MainFile
        {
            get { return mainFile; }
            set { mainFile = value; }
        }

        /// <summary>
        /// 附件类型
        /// </summary>
        List<string> attachFileList;
        /// <summary>
        /// 附件类型
        /// </summary>
        public List<string> AttachFileList
        {
            // Null unless the entry has at least one AttachFile element. PackConfig fills it with
            // trimmed names, with duplicates removed and first-seen order kept.
            get { return attachFileList; }
            set { attachFileList = value; }
        }

        /// <summary>
        /// 输出文档
        /// </summary>
        private string viewFile;
        /// <summary>
        /// 输出文档
        /// </summary>
        public string ViewFile
        {
            get { return viewFile; }
            set { viewFile = value; }
        }

        /// <summary>
        /// 发布文档
        /// </summary>
        private string exportFile;
        /// <summary>
        /// 发布文档
        /// </summary>
        public string ExportFile
        {
            get { return exportFile; }
            set { exportFile = value; }
        }

        private string contextID;
        public string ContextID
        {
            get { return contextID; }
            set { contextID = value; }
        }

        /// <summary>
        /// Set to true only by an IsDoc element whose text is "true" in any letter case.
        /// </summary>
        private bool bIsDoc;
        public bool IsDoc
        { 
            get { return bIsDoc; }
            set { bIsDoc = value; }
        }
        public PacketDocType()
        {
        
        }
    }
}
