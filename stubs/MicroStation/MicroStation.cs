// Stands in for MicroStation's COM interop (Bentley.Interop.MicroStationDGN) and for MDLProgram, the
// driver CDMS_DGNSign.cs starts MicroStation with; no MicroStation runs. Application records in Journal
// the design file opened, every key-in sent and Quit. For the key-in DGNSIGNNAME it does what the MDL
// application does with the .dat file CDMS_DGNSign.cs wrote beside the drawing (<dir>XML\<name>.dat):
// places each TEXT/BMP record, recorded as "place <style> <layer> '<value>' at X,Y,Z". GETTEXT writes
// nothing: the .ifo file it would fill must already exist.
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

        public void OpenDesignFile(string DesignFileName)
        {
            ActiveDesignFileName = DesignFileName;
            Journal.Add("open " + DesignFileName);
        }

        public void Quit() { Journal.Add("quit"); ActiveDesignFileName = null; }

        internal void PlaceSignData()
        {
            string file = ActiveDesignFileName;
            int cut = file.LastIndexOfAny(new[] { '/', '\\' }) + 1;
            string name = file.Substring(cut);
            string dat = file.Substring(0, cut) + "XML\\" + name.Substring(0, name.IndexOf('.') < 0 ? name.Length : name.IndexOf('.')) + ".dat";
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
