/*
 * A static list of documents shared process-wide, null until assigned; the constructor does
 * nothing.
 */
using System.Collections.Generic;
using MELNOVO.CDMS.Server;
namespace CDMS_Explorer
{
    class Param_UpdateDocFileData
    {
        public Param_UpdateDocFileData()
        { }

        //
        // 要刷新附件文档列表
        public static List<Doc> curDocList = null;
    }
}
