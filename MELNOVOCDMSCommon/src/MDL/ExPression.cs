/*
 * Holds the settings for one text expression placed in a Bentley MicroStation DGN drawing: style,
 * layer, three scales, the value expression, its 3D position, alignment and two address fields.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using MELNOVO.CDMS.Server;
using Microsoft.Win32;

namespace MELNOVO.CDMS.Common.MDL
{
    public class ExPression
    {
        public string style;
        public string layerName;
        public double scale;
        public double lengthScale;
        public double heightScale;
        public string valueExpression;
        public Bentley.Interop.MicroStationDGN.Point3d position;
        public ulong textAddr;

        //记录对象的固定序号(MicroStationModel.InstanceDataID)
        public string SignAddr;
        public string alignment;
    }
}
