// Stands in for MicroStation's COM interop (Bentley.Interop.MicroStationDGN) and for MDLProgram, the
// driver CDMS_DGNSign.cs starts MicroStation with; no MicroStation runs. Application records in Journal
// the design file opened, every key-in sent and Quit. It keeps the texts of the drawing it opened: the
// stand-in's design file is plain text, one text element a line, "<style>\t<layer>\t<X>,<Y>,<Z>\t<text>"
// (style TEXT, or BMP for a signature image). The key-ins do what the MDL application does beside the
// drawing (<dir>XML\<name>.ifo and .dat, name cut at its first dot): GETTEXT writes the drawing's texts
// to the .ifo file, 11 lines a text (style, layer, text, alignment LEFT or scale 1, length and height
// scale 1, X, Y, Z, the element's line number, sign address empty); DGNSIGNNAME places each TEXT/BMP
// record of the .dat file, recorded as "place <style> <layer> '<value>' at X,Y,Z".
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Bentley.Interop.MicroStationDGN
{
    public struct Point3d
    {
        public double X;
        public double Y;
        public double Z;
    }

    public class CadInputQueue
    {
        private readonly Application app;
        internal CadInputQueue(Application app) { this.app = app; }

        public void SendKeyin(string Keyin)
        {
            Application.Journal.Add("keyin " + Keyin);
            if (Keyin == "GETTEXT" && app.ActiveDesignFileName != null) app.WriteTexts();
            if (Keyin == "DGNSIGNNAME" && app.ActiveDesignFileName != null) app.PlaceSignData();
        }
    }

    public class Application
    {
        /// <summary>What every stand-in MicroStation of this process was told to do, in order.</summary>
        public static readonly List<string> Journal = new List<string>();

        public Application() { CadInputQueue = new CadInputQueue(this); }

        public CadInputQueue CadInputQueue { get; }
        public string ActiveDesignFileName { get; private set; }
        private string[] texts;

        public void OpenDesignFile(string DesignFileName)
        {
            ActiveDesignFileName = DesignFileName;
            texts = File.ReadAllLines(DesignFileName);
            Journal.Add("open " + DesignFileName);
        }

        public void Quit() { Journal.Add("quit"); ActiveDesignFileName = null; }

        /// <summary>The file of the MDL application beside the drawing: &lt;dir&gt;XML\&lt;name&gt;&lt;extension&gt;.</summary>
        private string SideFile(string extension)
        {
            string file = ActiveDesignFileName;
            int cut = file.LastIndexOfAny(new[] { '/', '\\' }) + 1;
            string name = file.Substring(cut);
            return file.Substring(0, cut) + "XML\\" + name.Substring(0, name.IndexOf('.') < 0 ? name.Length : name.IndexOf('.')) + extension;
        }

        internal void WriteTexts()
        {
            List<string> lines = new List<string>();
            for (int i = 0; i < texts.Length; i++)
            {
                string[] text = texts[i].Split('\t');
                if (text.Length < 4) continue;
                string[] at = text[2].Split(',');
                lines.AddRange(new[] { text[0], text[1], text[3], text[0] == "BMP" ? "1" : "LEFT", "1", "1", at[0], at[1], at[2], i.ToString(), "" });
            }
            string ifo = SideFile(".ifo");
            Directory.CreateDirectory(Path.GetDirectoryName(ifo.Replace('\\', '/')));
            File.WriteAllLines(ifo, lines, Encoding.GetEncoding("GBK"));
        }

        internal void PlaceSignData()
        {
            string dat = SideFile(".dat");
            if (!File.Exists(dat)) return;
            string[] lines = File.ReadAllLines(dat, Encoding.GetEncoding("GBK"));
            for (int i = 0; i + 2 < lines.Length;)
            {
                string style = lines[i], layer = lines[i + 1], value = lines[i + 2];
                i += style == "TEXT" || style == "BMP" ? 4 : 3;
                if (i + 4 < lines.Length)
                    Journal.Add("place " + style + " " + layer + " '" + value + "' at " + lines[i + 2] + "," + lines[i + 3] + "," + lines[i + 4]);
                i += 7;
            }
        }
    }

    public class ApplicationClass : Application { }
}

namespace MELNOVO.CDMS.Common.MDL
{
    /// <summary>Starts MicroStation on a drawing and sends it key-ins (see Application above).</summary>
    public class MDLProgram
    {
        private Bentley.Interop.MicroStationDGN.Application app;

        public void AppInitialize() { app = new Bentley.Interop.MicroStationDGN.ApplicationClass(); }
        public void RunMDLProgram(string designFile) { app.OpenDesignFile(designFile); }
        public void SendKeysIn(string keyin) { app.CadInputQueue.SendKeyin(keyin); }
        public void AppQuit() { app.Quit(); }
    }
}
