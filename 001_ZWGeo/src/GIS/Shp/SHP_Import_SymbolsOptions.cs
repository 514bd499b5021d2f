namespace GIS.Shp
{
    /// <summary>
    /// Whether imported points get symbols, and the folder of the symbol library.
    /// </summary>
    public class SHP_Import_SymbolsOptions
    {
        public bool Enable { get; set; }
        public string SymbolsPath { get; set; }
    }
}
