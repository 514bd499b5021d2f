using System.Collections.Generic;

namespace GIS.Dialog
{
    /// <summary>
    /// What an import dialog keeps between its runs.
    /// </summary>
    public class Gis_Import_dlg_state
    {
        public string Server;
        public List<string> Layers = new List<string>();
        public int EPSG;
        public string Format;
        public int Width;
        public int Height;
        public int ImageSize;
        /// <summary>
        /// The window: min X, min Y, max X, max Y.
        /// </summary>
        public double[] Window;
    }
}
