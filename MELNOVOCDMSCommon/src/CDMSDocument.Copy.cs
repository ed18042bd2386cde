/*
 * Base class for document handlers. It holds the object being worked on and four flags for app
 * visibility and for automatically closing the file, starting a new application and closing the
 * application. It also declares virtual operations for writing keyword data into a document from a
 * template, updating, closing, checking and converting it. Each base implementation does nothing
 * and returns false or null, so a subclass must override the operations it supports.
 */
using System.Collections;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common
{
    public class CDMSDocument
    {
        /// <summary>
        /// Passed to the write and update operations, which ignore it in this base class.
        /// </summary>
        public enum enDataType
        {
            Default = 0,
            Text,
            Pic,
            TextAndPic
        }
        private object curObject = null;
        /// <summary>
        /// 待处理对象
        /// </summary>
        public object CurObject
        {
            get { return curObject; }
            set { curObject = value; }
        }
        private bool bAppVisible = false;
        public virtual bool AppVisible
        {
            get { return bAppVisible; }
            set { bAppVisible = value; }
        }
        /// <summary>
        /// Starts as true, the only one of the four flags that starts on.
        /// </summary>
        private bool bAutoCloseFile = true;
        public bool AutoCloseFile
        {
            get { return bAutoCloseFile; }
            set { bAutoCloseFile = value; }
        }
        private bool bAutoNewApp = false;
        public bool AutoNewApp
        {
            get { return bAutoNewApp; }
            set { bAutoNewApp = value; }
        }
        private bool bAutoCloseApp = false;
        public bool AutoCloseApp
        {
            get { return bAutoCloseApp; }
            set { bAutoCloseApp = false; }
        }
        #region //virtual functions
        /// <summary>
        /// Copy tempFile to saveFile, and write data to saveFile
        /// </summary>
        /// <param name="tempFile">Document template</param>
        /// <param name="saveFile">Created document</param>
        /// <param name="htUserKeyWord">body parameters used in doc tags</param>
        /// <returns></returns>
        public virtual bool WriteDataToDocument(string tempFile, string saveFile, Hashtable htUserKeyWord, enDataType dataType)
        {
            return false;
        }
        /// <summary>
        /// Unlike WriteDataToDocument it takes no template or output path.
        /// </summary>
        public virtual bool UpdateDocument(Hashtable htUserKeyWord, enDataType dataType)
        {
            return false;

        }
        public virtual bool CloseDocument()
        {
            return false;
        }
        public virtual bool CloseApplication()
        {
            return false;
        }
        /// <summary>
        /// The checking and conversion operations return null here rather than a result string.
        /// </summary>
        public virtual string StandardCheck()
        {
            return null;
        }
        public virtual string ConvertToPDF()
        {
            return null;
        }
        public virtual string ConvertToPLT()
        {
            return null;
        }
        public virtual string ConvertToDWF()
        {
            return null;
        }
        #endregion
		public CDMSDocument()
		{
		}
    }
}
