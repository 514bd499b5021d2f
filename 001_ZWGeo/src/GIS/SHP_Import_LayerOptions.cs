namespace GIS
{
    /// <summary>
    /// Target layer of imported shapes: one named layer, or one layer per value of a field.
    /// </summary>
    public class SHP_Import_LayerOptions
    {
        public enum LayeringMode { IntoOne, ByField }

        public LayeringMode Mode { get; set; }

        /// <summary>
        /// The layer name, or the field name in ByField mode.
        /// </summary>
        public string Layer { get; set; }
        public bool RandomColors { get; set; }
    }
}
