using System.Collections.Generic;
using WMS;

namespace GIS.Model
{
    /// <summary>
    /// Layers by name, in the given order, as a WMS LAYERS parameter.
    /// </summary>
    public class GisLayers : WMSLayers
    {
        public GisLayers(List<IGisLayer> layers)
        {
            layers.ForEach(l => Add(new WMSLayer(l.Name)));
        }
    }
}
