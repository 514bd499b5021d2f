using System;
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary.Readers;

namespace ZWGIS.SHP.services
{
    /// <summary>
    /// Elevation taken from a data field that the user picks for the items.
    /// </summary>
    public class ElevationBySHPAttributeSelected : IElevationProvider
    {
        public ElevationBySHPAttributeSelected(ITextProvider texts) { }

        public ErrorStatus Init(ObjectIdCollection items, Transaction tr)
        {
            throw new NotImplementedException("[gis] ElevationBySHPAttributeSelected.Init");
        }

        public double Elevation(Entity entity)
        {
            throw new NotImplementedException("[gis] ElevationBySHPAttributeSelected.Elevation");
        }
    }
}
