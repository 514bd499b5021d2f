using System;
using GIS;
using GIS.Model;

namespace ZWCSCalculator
{
    /// <summary>
    /// Marks a point given in any of the named projections in the drawing.
    /// </summary>
    class ZWCSMarker
    {
        public ZWCSMarker(Projections projections)
        {
        }

        public void Mark(Gis_Point point)
        {
            throw new NotImplementedException("[cscalc] ZWCSMarker.Mark");
        }
    }
}
