namespace GIS.Shp
{
    /// <summary>
    /// Choices of the shapefile import dialog.
    /// </summary>
    public class SHP_Import_options
    {
        public string SelectedPath { get; }
        public SHP_Import_LayerOptions LayerOptions { get; } = new SHP_Import_LayerOptions();
        public bool DrawLabels { get; }
        public Label_options Labeling { get; } = new Label_options();
        public bool FillByHatches { get; }
        public SHP_Import_HatchingOptions Hatching { get; } = new SHP_Import_HatchingOptions();
        public SHP_Import_SymbolsOptions SymbolsOptions { get; } = new SHP_Import_SymbolsOptions();
    }
}
