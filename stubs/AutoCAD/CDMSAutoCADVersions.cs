// Stands in for the per-version AutoCAD wrappers AutoCADManager.CreatInstance creates
// (AutoCAD20xx.CDMSAutoCAD20xx). The originals drive each AutoCAD release through its interop, loaded
// from <base>\AutoCAD20xx\; these all drive the in-process AutoCAD stand-in (AcadHost.cs), so that
// folder stays empty. They write a document's attribute values into the drawing's block attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Interop;
using MELNOVO.CDMS.Server;

namespace MELNOVO.CDMS.Common.AutoCAD
{
    public class CDMSAutoCADStandIn : CDMSAutoCAD
    {
        private Doc doc;
        private string filePath;
        private Hashtable userKeywordList;
        private List<string> textLayer;
        private AcadApplication acadApp;
        private AcadDocument acadDoc;

        public CDMSAutoCADStandIn(Doc d, string filePath, Hashtable ht, List<string> textLayer)
        {
            SetData(d, filePath, ht, textLayer);
        }

        public override void SetData(Doc doc, string filePath, Hashtable userKeywordList, List<string> textLayer)
        {
            this.doc = doc;
            this.filePath = filePath;
            this.userKeywordList = userKeywordList;
            this.textLayer = textLayer;
        }

        private AcadDocument OpenDocument()
        {
            if (acadApp == null) acadApp = new AcadApplication();
            if (acadDoc == null) acadDoc = acadApp.Open(filePath);
            return acadDoc;
        }

        /// <summary>
        /// Fills every attribute tag of the drawing: from userKeywordList when it has the tag, else
        /// from the document's attribute with that keyword; other tags keep their value. Then saves.
        /// </summary>
        public override bool WriteDataToCadFile()
        {
            if (!File.Exists(filePath)) { LastError = "File not found: " + filePath; return false; }
            AcadDocument d = OpenDocument();
            foreach (string tag in d.Attributes.Keys.ToList())
            {
                if (userKeywordList != null && userKeywordList.ContainsKey(tag))
                {
                    d.Attributes[tag] = Convert.ToString(userKeywordList[tag]);
                    continue;
                }
                AttrData ad = doc == null ? null : doc.GetAttrDataByKeyWord(tag);
                if (ad != null) d.Attributes[tag] = ad.ToString;
            }
            d.Save();
            return true;
        }

        public override bool InsertTempDefnBlock(string tempDefnBlockFile)
        {
            if (!File.Exists(filePath) || !File.Exists(tempDefnBlockFile)) { LastError = "File not found"; return false; }
            AcadDocument d = OpenDocument();
            d.InsertBlock(tempDefnBlockFile);
            d.Save();
            return true;
        }

        public override void CloseAcadDocument()
        {
            if (acadDoc != null) acadDoc.Close();
            acadDoc = null;
        }

        public override void CloseAcadApplication()
        {
            CloseAcadDocument();
            if (acadApp != null) acadApp.Quit();
            acadApp = null;
        }
    }
}

namespace MELNOVO.CDMS.Common.AutoCAD.AutoCAD2006
{
    public class CDMSAutoCAD2006 : CDMSAutoCADStandIn { public CDMSAutoCAD2006(Doc d, string f, Hashtable ht, List<string> tl) : base(d, f, ht, tl) { } }
}
namespace MELNOVO.CDMS.Common.AutoCAD.AutoCAD2007
{
    public class CDMSAutoCAD2007 : CDMSAutoCADStandIn { public CDMSAutoCAD2007(Doc d, string f, Hashtable ht, List<string> tl) : base(d, f, ht, tl) { } }
}
namespace MELNOVO.CDMS.Common.AutoCAD.AutoCAD2008
{
    public class CDMSAutoCAD2008 : CDMSAutoCADStandIn { public CDMSAutoCAD2008(Doc d, string f, Hashtable ht, List<string> tl) : base(d, f, ht, tl) { } }
}
namespace MELNOVO.CDMS.Common.AutoCAD.AutoCAD2009
{
    public class CDMSAutoCAD2009 : CDMSAutoCADStandIn { public CDMSAutoCAD2009(Doc d, string f, Hashtable ht, List<string> tl) : base(d, f, ht, tl) { } }
}
namespace MELNOVO.CDMS.Common.AutoCAD.AutoCAD2010
{
    public class CDMSAutoCAD2010 : CDMSAutoCADStandIn { public CDMSAutoCAD2010(Doc d, string f, Hashtable ht, List<string> tl) : base(d, f, ht, tl) { } }
}
namespace MELNOVO.CDMS.Common.AutoCAD.AutoCAD2011
{
    public class CDMSAutoCAD2011 : CDMSAutoCADStandIn { public CDMSAutoCAD2011(Doc d, string f, Hashtable ht, List<string> tl) : base(d, f, ht, tl) { } }
}
namespace MELNOVO.CDMS.Common.AutoCAD.AutoCAD2012
{
    public class CDMSAutoCAD2012 : CDMSAutoCADStandIn { public CDMSAutoCAD2012(Doc d, string f, Hashtable ht, List<string> tl) : base(d, f, ht, tl) { } }
}
