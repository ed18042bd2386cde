/*
 * Defines the base editor document that plugin subclasses extend. It holds an untyped application
 * handle and several open/close option flags, and its editing, closing, checking and conversion
 * methods are all virtual. When these methods are not overridden, the boolean ones return false
 * and the string ones return null, so a plain instance acts as an editor that does nothing.
 */
using System.Collections;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 编辑基类
    /// </summary>
    public class CDMSDocument
    {
        /// <summary>
        /// 当前应用程序指针，子类可以强制类型转换后，来使用Document自定义的方法
        /// </summary>
        private object curObject = null;
        /// <summary>
        /// Untyped handle that nothing in this class reads, so whoever reads it must cast it to the
        /// type that was stored.
        /// </summary>
        public object CurObject
        {
            get { return curObject; }
            set { curObject = value; }
        }

        private bool bAppVisible = false;
        /// <summary>
        /// 应用程序显示/隐藏
        /// </summary>
        public virtual bool AppVisible
        {
            // Virtual so a subclass can show or hide a real application window; the base class
            // only stores the flag.
            get { return bAppVisible; }
            set { bAppVisible = value; }
        }

        private bool bAutoCloseFile = true;
        /// <summary>
        /// 是否打开文件时自动关闭已打开的文件
        /// </summary>
        public bool AutoCloseFile
        {
            get { return bAutoCloseFile; }
            set { bAutoCloseFile = value; }
        }

        private bool bAutoNewApp = false;
        /// <summary>
        /// 是否打开文件时自动打开新的应用程序实例
        /// </summary>
        public bool AutoNewApp
        {
            get { return bAutoNewApp; }
            set { bAutoNewApp = value; }
        }

        private bool bAutoCloseApp = false;
        /// <summary>
        /// 是否关闭应用程序
        /// </summary>
        public bool AutoCloseApp
        {
            get { return bAutoCloseApp; }
            set { bAutoCloseApp = false; }//恒为false，仅关闭当前的文档，不关闭应用程序
        }

        /// <summary>
        /// 参考：http://support.microsoft.com/kb/320369/zh-cn?fr=1
        /// </summary>
        /// <param name="tempFile">模板文件</param>
        /// <param name="saveFile">保存实文件</param>
        /// <param name="htUserKeyWord">键值对(key小写,不包含<>符号)，如htUserKeyWord.Add("title", "我的标题");</param>
        /// <returns></returns>
        public virtual bool WriteDataToDocument(string tempFile, string saveFile, Hashtable htUserKeyWord, enDataType dataType)
        {
            // The base class reports failure, so the call only fills a template if a subclass
            // overrides it.
            return false;
        }

        /// <summary>
        /// TextAndPic equals Text plus Pic numerically (1 + 2 = 3), and Default is 0.
        /// </summary>
        public enum enDataType
        {
            Default = 0,
            Text = 1,
            Pic = 2,
            TextAndPic = 3,
        }
        /// <summary>
        /// 根据模板文件更新文档中的内容
        /// </summary>
        /// <param name="htUserKeyWord">键值对(key小写,不包含<>符号)，如htUserKeyWord.Add("title", "我的标题");</param>
        /// <returns></returns>
        public virtual bool UpdateDocument(Hashtable htUserKeyWord, CDMSDocument.enDataType dataType)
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
        /// 规范性检查
        /// </summary>
        /// <returns></returns>
        public virtual string StandardCheck()
        {
            // Returns null unless overridden, so callers must accept null as a possible result.
            return null;
        }
        /// <summary>
        /// 将当前的文档另存为PDF格式的文档，保存位置和文件名由编辑类自行处理
        /// </summary>
        /// <returns></returns>
        public virtual string ConvertToPDF()
        {
            // Null means no conversion took place; an override returns a string instead.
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
    }
}
