namespace GIS.Shp
{
    /// <summary>
    /// Choices of the shapefile import dialog.
    /// </summary>
    public class SHP_Import_options
    {
        public string SelectedPath { get; set; }
        public SHP_Import_LayerOptions LayerOptions { get; set; } = new SHP_Import_LayerOptions();
        public bool DrawLabels { get; set; }
        public Label_options Labeling { get; set; } = new Label_options();
        public bool FillByHatches { get; set; }
        public SHP_Import_HatchingOptions Hatching { get; set; } = new SHP_Import_HatchingOptions();
        public SHP_Import_SymbolsOptions SymbolsOptions { get; set; } = new SHP_Import_SymbolsOptions();
    }
}
