/*
 * A static slot for one document, null until a caller assigns it.
 */
using MELNOVO.CDMS.Server;
namespace CDMS_Explorer
{
    class Param_ViewDoc
    {
        public Param_ViewDoc()
        { }

        //
        // 要查看的文档
        public static Doc curDoc = null;
    }
}
