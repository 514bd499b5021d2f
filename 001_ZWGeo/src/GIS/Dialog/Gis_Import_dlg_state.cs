using System.Collections.Generic;

namespace GIS.Dialog
{
    /// <summary>
    /// What an import dialog keeps between its runs.
    /// </summary>
    public class Gis_Import_dlg_state
    {
        public string Server { get; set; }

        public List<string> Layers { get; set; } = new List<string>();

        /// <summary>
        /// Name of the projection in the named projections list (WFS import).
        /// </summary>
        public string Projection { get; set; }

        /// <summary>
        /// EPSG code of the map's projection (WMS import).
        /// </summary>
        public int EPSG { get; set; }

        public string Format { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int ImageSize { get; set; }

        /// <summary>
        /// Min x, min y, max x, max y; null when none was given.
        /// </summary>
        public double[] Window { get; set; }

        public bool WithData { get; set; }

        public bool Inverted { get; set; }
    }
}
