using System;
using GIS.Shp;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Fills the drawn polygons with hatches.
    /// </summary>
    public class SHP_Importer_FillDecorator : ZWGisDecorator
    {
        public SHP_Importer_FillDecorator(SHP_Import_HatchingOptions hatching) { }

        public override void Evaluate(ObjectIdCollection items)
        {
            throw new NotImplementedException("[gis] SHP_Importer_FillDecorator.Evaluate");
        }
    }
}
