/*
 * A plain holder for one plugin DLL: its path, loaded assembly, entry type, the method that
 * creates a menu, and a menu id, all set by callers.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace CDMS_Explorer
{
    // 插件DLL信息
    class CExMenuDllInfo
    {
        public string m_dllFilePath;
        public System.Reflection.Assembly m_assembly;
        public System.Type m_enterPointType;
        public MethodInfo m_createNewExMenuMethod;
        public uint m_menuID;

        public CExMenuDllInfo()
        {

        }

    }

}
