/*
 * The attribute values (CDMS_AttrData rows) of one object, one per attribute template of its
 * template, in template order; a template without a stored row gets a new, unsaved row. Rows are
 * keyed by (NodeID, DocID): a project by (project, 0), a document by (project, document), and,
 * as in their LinkAttr rows, a message by (-3, ID) and a group by (-5, ID); a CDMSObject by
 * (-4, ID).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELNOVO.CDMS.Server
{
    [Serializable]
    public class AttrDataList : List<AttrData>
    {
        private readonly Table owner;

        public AttrDataList(Project project, TempDefn tempDefn) : this((Table)project, tempDefn) { }
        public AttrDataList(Doc doc, TempDefn tempDefn) : this((Table)doc, tempDefn) { }
        public AttrDataList(Group group, TempDefn tempDefn) : this((Table)group, tempDefn) { }
        public AttrDataList(Message message, TempDefn tempDefn) : this((Table)message, tempDefn) { }
        public AttrDataList(CDMSObject cdmsObject, TempDefn tempDefn) : this((Table)cdmsObject, tempDefn) { }

        private AttrDataList(Table owner, TempDefn tempDefn)
        {
            this.owner = owner;
            if (tempDefn == null)
                return;
            DBSource source = owner.dBSource;
            int nodeID, docID;
            Keys(out nodeID, out docID);
            List<AttrData> rows = source.Bind(source.DContext.AttrData.Where(a => a.NodeID == nodeID && a.DocID == docID));
            foreach (TempDefn t in tempDefn.AttrTempDefnList)
            {
                AttrData ad = rows.FirstOrDefault(a => a.DefnID == t.DefnID);
                if (ad != null)
                {
                    if (owner is Doc)
                        ad.Doc = (Doc)owner;
                    else if (owner is Project)
                        ad.Project = (Project)owner;
                }
                else
                {
                    if (owner is Doc)
                        ad = new AttrData((Doc)owner, nodeID, docID, t);
                    else if (owner is Project)
                        ad = new AttrData((Project)owner, nodeID, docID, t);
                    else
                        ad = new AttrData { dBSource = source, NodeID = nodeID, DocID = docID, TempDefn = t };
                    ad.StatusNew = true;
                }
                Add(ad);
            }
        }

        /// <summary>The row key of the owner, taken when needed: a new owner gets its ID on Write.</summary>
        private void Keys(out int nodeID, out int docID)
        {
            if (owner is Doc)
            {
                nodeID = ((Doc)owner).O_projectno;
                docID = ((Doc)owner).O_itemno;
            }
            else if (owner is Project)
            {
                nodeID = ((Project)owner).O_projectno;
                docID = 0;
            }
            else if (owner is Message)
            {
                nodeID = -3;
                docID = ((Message)owner).ID;
            }
            else if (owner is Group)
            {
                nodeID = -5;
                docID = ((Group)owner).ID;
            }
            else
            {
                nodeID = -4;
                docID = ((CDMSObject)owner).ID;
            }
        }

        public bool IsModify()
        {
            return this.Any(a => a.StatusNew || a.StatusModify);
        }

        public AttrData GetAttrDataByKeyWord(string keyWord)
        {
            keyWord = keyWord.ToUpper();
            return this.FirstOrDefault(a => a.TempDefn != null && a.TempDefn.KeyWord == keyWord);
        }

        public bool SaveData()
        {
            return SaveData(true);
        }

        /// <summary>
        /// Writes the new rows (with their default values) and the changed ones, then runs the
        /// template's actions on each (AttrData.RunScript); with setRight, user attributes first give
        /// their users the template's rights (AttrData.SetUserRigth).
        /// </summary>
        public bool SaveData(bool setRight)
        {
            int nodeID, docID;
            Keys(out nodeID, out docID);
            bool ok = true;
            foreach (AttrData ad in this)
            {
                if (!ad.StatusNew && !ad.StatusModify)
                    continue;
                if (ad.StatusNew)
                {
                    ad.NodeID = nodeID;
                    ad.DocID = docID;
                    string defaultCode = ad.Code; // reading Code fills in the template's default value
                }
                if (setRight)
                    ad.SetUserRigth();
                ok &= ad.Write() && ad.RunScript(ad.TempDefn.ActiveList);
            }
            return ok;
        }

        /// <summary>Deletes the stored rows and empties the list.</summary>
        public bool Delete()
        {
            bool ok = true;
            foreach (AttrData ad in this)
                ok &= ad.Delete();
            Clear();
            return ok;
        }
    }
}
