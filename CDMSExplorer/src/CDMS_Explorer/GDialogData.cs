/*
 * Static slots holding one data source, project and document for the whole process.
 */
using MELNOVO.CDMS.Server;

namespace CDMS_Explorer
{
    class GDialogData
    {
        public static DBSource dbs;
        public static Project prj;
        public static Doc doc;
    }
}
