/*
 * Holds a column name and width pair, and one static Hashtable shared by the whole process.
 */
using MELNOVO.CDMS.Server;
using System.Collections;

namespace CDMS_Explorer
{
    class AttrCol
    {
        public string name;
        public int width;
    }

    class YDPropertySheetData
    {
        //
        // 保存搜索结果
        // 用于检索工具
        public static Hashtable searchResults = new Hashtable();
    }
       
}
