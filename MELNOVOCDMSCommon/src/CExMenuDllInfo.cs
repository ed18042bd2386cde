/*
 * Plain holder for one extension-menu library: its file path, loaded assembly, entry type,
 * menu-creation method and menu ID. All fields are public and are neither checked nor filled here.
 */
using System;
using System.Runtime.Remoting;
using System.Reflection;
using System.Windows.Forms;

namespace MELNOVO.CDMS.Common
{
    class CExMenuDllInfo
    {
        //定义动态链接库（由用户开发）的文件路径
        public string m_dllFilePath;

        //定义用于存储动态链接库中的程序集。
        public Assembly m_assembly;

        //定义应用程序入口点（类型）
        public Type m_enterPointType;

        //定义创建新扩展功能菜单方法的委托
        public MethodInfo m_createNewExMenuMethod;

        //定义扩展功能菜单的ID标识
        public int m_menuID;
    }
}
