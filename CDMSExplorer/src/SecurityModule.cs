/*
 * Keeps process-wide static state: SecGlobal holds four Hashtables and a shared object, and
 * MemberSheetData holds a Group list and a Hashtable, all reached through the types rather than
 * through instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;

internal class SecGlobal : IDisposable
{

    public static object @object;

    public SecGlobal()
    {
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// These tables are static, so disposing a SecGlobal instance leaves them untouched.
    /// </summary>
    public static Hashtable masterHashtable = new Hashtable();
	public static Hashtable acceDataListHashtable = new Hashtable();
	public static Hashtable userListHashtable = new Hashtable();
	public static Hashtable rightListHashtable = new Hashtable();
}

internal class MemberSheetData
{
    public MemberSheetData()
    {
    }

    public static List<Group> groupList = new List<Group>();
    public static Hashtable groupTreeHashtable = new Hashtable();
}
