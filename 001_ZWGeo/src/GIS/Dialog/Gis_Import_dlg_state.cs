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
        /// Name of the projection in the named projections list.
        /// </summary>
        public string Projection { get; set; }

        /// <summary>
        /// Min x, min y, max x, max y; null when none was given.
        /// </summary>
        public double[] Window { get; set; }

        public bool WithData { get; set; }

        public bool Inverted { get; set; }
    }
}
