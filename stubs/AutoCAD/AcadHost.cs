// Stands in for AutoCAD itself (the host program behind Autodesk.AutoCAD.Interop), which is not
// rebuilt. A drawing's block attributes (tag -> value) live in a text file beside it,
// "<drawing>.attributes", one "TAG=value" line each; the drawing file itself is never read or changed.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.AutoCAD.Interop
{
    public class AcadApplication
    {
        public AcadDocument Open(string fileName) { return new AcadDocument(fileName); }
        public void Quit() { }
    }

    public class AcadDocument
    {
        internal AcadDocument(string fileName)
        {
            FullName = fileName;
            string store = fileName + ".attributes";
            if (!File.Exists(store)) return;
            foreach (string line in File.ReadAllLines(store, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) Attributes[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }

        public string FullName { get; }

        /// <summary>Attribute values of the drawing's blocks, by tag.</summary>
        public SortedDictionary<string, string> Attributes { get; } = new SortedDictionary<string, string>();

        /// <summary>Inserts the block of another drawing: its tags join this drawing's (values kept where set).</summary>
        public void InsertBlock(string blockFile)
        {
            foreach (KeyValuePair<string, string> a in new AcadDocument(blockFile).Attributes)
                if (!Attributes.ContainsKey(a.Key)) Attributes[a.Key] = a.Value;
        }

        public void Save()
        {
            File.WriteAllLines(FullName + ".attributes", Attributes.Select(a => a.Key + "=" + a.Value), Encoding.UTF8);
        }

        public void Close() { }
    }
}
