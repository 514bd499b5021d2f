namespace WMS
{
    /// <summary>
    /// A layer that can be requested, with its display title and style names.
    /// </summary>
    public class WMSLayer
    {
        public WMSLayer(string layer)
        {
            Name = layer;
            Styles = new WMSStyles();
        }
        public string Name { get; set; }
        /// <summary>
        /// Starts empty, so Styles is never null after construction.
        /// </summary>
        public WMSStyles Styles { get; internal set; }
        /// <summary>
        /// Null until a Title element is read.
        /// </summary>
        public string Title { get; internal set; }
        /// <summary>
        /// The layer's boxes by coordinate system, as "EPSG:2180", x east and y north.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, BBox> BoundingBoxes { get; } = new System.Collections.Generic.Dictionary<string, BBox>(System.StringComparer.InvariantCultureIgnoreCase);

        public override string ToString()
        {
            return Name;
        }
    }
}
