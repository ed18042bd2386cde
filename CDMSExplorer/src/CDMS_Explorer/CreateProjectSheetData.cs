/*
 * Static project-creation state shared process-wide: a raw sheet pointer, a project, a data source
 * and a table that starts empty.
 */
using MELNOVO.CDMS.Server;
using System.Collections;

namespace CDMS_Explorer
{
    class CreateProjectSheetData
    {
        public static unsafe CCreateProjectSheet* pSheet    = null;
        public static Project pProject                      = null;
        public static DBSource dbs                          = null;
        public static Hashtable tempDefnTree                = new Hashtable();
    }
}
