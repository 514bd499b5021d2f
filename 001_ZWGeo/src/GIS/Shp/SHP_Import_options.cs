using DotSpatial.Projections;

namespace GIS.Shp
{
    /// <summary>
    /// Choices of the shapefile import dialog.
    /// </summary>
    public class SHP_Import_options
    {
        public string SelectedPath { get; set; }

        /// <summary>
        /// The projection of the file's coordinates; null draws them as they are.
        /// </summary>
        public ProjectionInfo Projection { get; set; }

        /// <summary>
        /// The projection is read from the .prj beside the chosen file.
        /// </summary>
        public bool ProjectionFromPrj { get; set; }
        public SHP_Import_LayerOptions LayerOptions { get; } = new SHP_Import_LayerOptions();
        public bool DrawLabels { get; set; }
        public Label_options Labeling { get; } = new Label_options();
        public bool FillByHatches { get; set; }
        public SHP_Import_HatchingOptions Hatching { get; } = new SHP_Import_HatchingOptions();
        public SHP_Import_SymbolsOptions SymbolsOptions { get; } = new SHP_Import_SymbolsOptions();
    }
}
