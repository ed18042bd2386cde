/*
 * Further examples of the library parts. They build a WBS from P3 tables, create projects from a
 * template while reporting progress, group files by a pack configuration, pick an editor class by
 * file name, import domain groups, load plug-ins, log in from client settings, and edit an
 * attribute through its control. Each method returns strings that describe what the part produced.
 * CreateFromTemplate sets the static PTManager.OnFinishedCreateOne callback and clears it
 * afterwards, so that state is shared with every other user of PTManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.PlugIns;
using MELNOVO.CDMS.Server;

namespace CDMS.Examples
{
    /// <summary>The README's examples of the library parts (each body is shown there as written).</summary>
    public static class LibraryExamplesB
    {
        public static string[] P3Wbs(Project plant, TempDefn wbsTemplate, int p3ProjectId)
        {
            // projectID picks which project's rows are read from the P3 tables.
            P3Manager p3 = new P3Manager { projectID = p3ProjectId };   // proj_id of the P3 tables
            List<object> areas = p3.CreateProjectListByP3TempDefn(plant, wbsTemplate, true);
            // Each area is followed by its child projects, indented by two spaces and shown with
            // their first attribute value.
            return areas.Cast<Project>().SelectMany(a => new[] { a.ToString }.Concat(a.ChildProjectList
                .Select(t => "  " + t.ToString + " " + t.AttrDataList[0].ToString))).ToArray();
        }

        public static string[] CreateFromTemplate(Project parent, TempDefn areaTemplate)
        {
            List<string> done = new List<string>();
            // The callback receives each project as soon as it is made and records its code.
            PTManager.OnFinishedCreateOne = (o, detail, remain, made) => done.Add(((Project)o).Code);
            List<object> areas = PTManager.CreateProjectListByTempDefn(parent, areaTemplate, true);
            // The static callback is reset so that later calls do not keep adding to this list.
            PTManager.OnFinishedCreateOne = null;
            // Each area's code and its first document's code come first, followed by the codes
            // collected by the callback.
            return areas.Cast<Project>().Select(a => a.Code + "/" + a.DocList[0].Code).Concat(done).ToArray();
        }

        public static string[] PackFiles(string packConfigXml, List<string> files)
        {
            PackConfigManager packer = new PackConfigManager(new PackConfig(packConfigXml));
            // When an entry has no type, ?. yields null and the type part is left empty in the
            // text.
            return packer.ParseFileList(files).Select(e => Path.GetFileName(e.mainFile) + " " + e.type?.Type
                + " " + string.Join(",", e.attachFiles.Select(Path.GetFileName))).ToArray();
        }

        public static string EditorFor(string fileName)
        {
            // DocumentManager\CDMSDocumentManager.xml maps file extensions to CDMSDocument classes
            CDMSDocument editor = new CDMSDocumentManager().CreateInstance(fileName);
            return editor.GetType().FullName;
        }

        public static string[] AddDomainGroup(DBSource dbs, string groupName, string account)
        {
            DnsUser user = new DnsUser { domain = "corp", samaccountname = account };
            DnsGroup group = new DnsGroup { name = groupName, description = "designers", domain = "corp", userList = new List<DnsUser> { user } };
            // Only the first group returned for the single DnsGroup passed in is used.
            Group added = DomainAttrch.AddDomainGroupsToDBSource(dbs, new List<DnsGroup> { group })[0];
            return new[] { added.O_groupname, added.O_grouptype.ToString() }.Concat(added.UserList.Select(u => u.O_username + "@" + u.O_domain)).ToArray();
        }

        public static string[] LoadPlugIns(string plugInFolder)
        {
            List<string> found = new List<string>();
            // Every type of every DLL in the folder is examined.
            foreach (Type t in Directory.GetFiles(plugInFolder, "*.dll").SelectMany(f => Assembly.LoadFile(f).GetTypes()))
            {
                // A menu plug-in needs a public parameterless constructor for this call.
                if (t.IsSubclassOf(typeof(ExMenu))) { ExMenu m = (ExMenu)Activator.CreateInstance(t); found.Add(m.MeasureMenuText() + " " + m.MeasureMenuState()); }
                // Casting the array to object makes it a single constructor argument; without the
                // cast, the string[] would be spread out as the argument list.
                if (t.IsSubclassOf(typeof(ReceiveBaseClass))) found.Add(t.Name + " " + ((ReceiveBaseClass)Activator.CreateInstance(t, (object)new[] { "a.dwg" })).ExecuteMethod());
            }
            return found.ToArray();
        }

        public static string[] LogInFromClientSettings(string settingsFile)
        {
            // <CDMS><MClient><Server hostname=".." remote=".."><dbsource code=".." userid=".." pwd=".."/>: logs in to each listed source
            MClientConfig config = new MClientConfig(settingsFile);
            // Each configured source is shown by its code, its logged-in user's name, and whether
            // it is remote or local.
            return config.DBSourceList.Select(s => s.DBSourceCode + " " + s.LoginUser.O_username + (s.IsRemotingDBSource ? " remote" : " local")).ToArray();
        }

        public static string EditAttribute(Doc doc, string keyWord, string value)
        {
            AttrDataCtrl editor = new AttrDataCtrl(doc.GetAttrDataByKeyWord(keyWord)) { Dock = DockStyle.Fill };
            // using disposes the form, and the editor with it, once the text has been read.
            using (Form form = new Form { Controls = { editor } })
            {
                form.Show();
                editor.Text = value;                                    // saves the document's attributes
                // Reading Text back after the set shows what the control kept.
                return editor.Text;
            }
        }
    }
}
