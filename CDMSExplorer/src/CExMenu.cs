using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CDMSCommon;
using CDMSServer;
using System.Collections.Generic;
using CDMS_Explorer;

/// <summary>
/// 上下文菜单类
/// </summary>
internal class CExMenu : IDisposable
{
    /// <summary>
    /// 上下文菜单数据结构
    /// </summary>
    public unsafe _ExMenuDllInfo* m_pMenuDllInfoArray;
    /// <summary>
    /// 存储上下文菜单数组
    /// </summary>
    public List<CExMenuDllInfo> m_menuDllInfoList;
    /// <summary>
    /// 存储所有插件菜单 key:插件标识  value:插件中上下文菜单ID
    /// </summary>
    public Hashtable m_allPlugInMenus;
    /// <summary>
    /// 存储上下文菜单ID
    /// </summary>
    public List<Object> m_allPlugInMenusKeys;
    /// <summary>
    /// 存储目录自定义数据
    /// </summary>
    public Hashtable m_tmListTable;
    /// <summary>
    /// 存储一店一档自定义列
    /// </summary>
    public unsafe CYDMenu* m_pYDMenu;

    /// <summary>
    /// 释放上下文菜单数据
    /// </summary>
    private unsafe void ReleaseMenuDllInfo()
    {
        // 释放内存
        if (m_pMenuDllInfoArray != null)
        {
            _ExMenuDllInfo* p = m_pMenuDllInfoArray;
            if (p != null)
            {
                // Hands the native menu array to Module1.mac with 1u.
                Module1.mac(p, 1u);
            }
        }
    }

    /// <summary>
    /// 读取上下文菜单
    /// </summary>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool LoadExMenu() 
    {
        // Always reports failure, so no menu is ever loaded here; U1 marshals the result as a
        // one-byte bool.
        return false;
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    /// <param name="Disposing"></param>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool Disposing)
    {
        // Native menu data is released only on the explicit Dispose path; with Disposing false
        // nothing happens.
        if (Disposing)
        {
            ReleaseMenuDllInfo();
            return;
        }
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        // The native data is already released, so finalization is skipped.
        GC.SuppressFinalize(this);
    }
}
