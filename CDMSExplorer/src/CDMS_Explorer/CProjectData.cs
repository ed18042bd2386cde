/*
 * Plain data records that tie explorer entries to server objects: one for a database source, one
 * for a project and one for a document. Each document record points to its project record, and
 * that record points to its source record, so code holding a document can reach its source through
 * those two fields. Every member is a public field with no checks.
 */
using MELNOVO.CDMS.Server;

namespace CDMS_Explorer
{
    class CDMSDBSData
    {
        public string DBSourceCode;
        public string DBAppServerIP;
        public DBSource m_dbs;
        
        public string GUID;
        public string DBSourceKeyWord;
        public int LoginUserO_userno;
        public bool LoginUserIsAdmin;
    }

    class CDMSProjectData
    {
        public CDMSDBSData dBSource;

        public int O_projectno;
        public string ToString;
        public int PrjMask;
        public string KeyWord;
        public int ChildProjectCount;
        
        public int O_WorkFlowno;
        public int O_type;
        public bool bHasShorPrj;
        public Project m_prj;
    }

    class CDMSDocData
    {
        public CDMSProjectData project;
        public int O_itemno;
        public string ToString;
        public int DocMask;
        public string KeyWord;
        public string O_filename;
        public string FileSize;
        public string O_outpath;
        public bool bHasWorkflow;
        public Doc m_doc;
    }
}
