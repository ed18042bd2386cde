using System;
using System.Runtime.InteropServices;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// Base of the Office helpers (CGlobal): the Win32 call that finds the process of an Office window.
    /// </summary>
    public class CDMSOffice
    {
        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint lpdwProcessId);
    }

    /// <summary>
    /// Base of the XML settings files (MClientConfig): the path of the file.
    /// </summary>
    public class CDMSConfig
    {
        protected string filePath;

        public CDMSConfig(string fPath)
        {
            filePath = fPath;
        }

        public string FilePath
        {
            get { return filePath; }
        }
    }

    /// <summary>
    /// Hooks the main window sets so that forms of this assembly can reach it.
    /// </summary>
    public static class ExplorerManager
    {
        /// <summary>
        /// Shows a text in the main window's status bar; null when no main window listens.
        /// </summary>
        public static Action<string> SetStatusBarMessage;

        /// <summary>
        /// Raised by RefleshExplorerDBSource: the main window reloads that data source.
        /// </summary>
        public static event Action<MELNOVO.CDMS.Server.DBSource> DBSourceChanged;

        public static void RefleshExplorerDBSource(MELNOVO.CDMS.Server.DBSource dbSource)
        {
            if (DBSourceChanged != null)
                DBSourceChanged(dbSource);
        }
    }
}
