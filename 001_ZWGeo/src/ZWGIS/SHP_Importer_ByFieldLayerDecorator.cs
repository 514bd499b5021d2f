using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Puts each drawn entity on a layer named by the value of a field, optionally in random colours.
    /// </summary>
    public class SHP_Importer_ByFieldLayerDecorator : ZWGisDecorator
    {
        public SHP_Importer_ByFieldLayerDecorator(string field, bool randomColors) { }

        public override void Evaluate(ObjectIdCollection items)
        {
            throw new NotImplementedException("[gis] SHP_Importer_ByFieldLayerDecorator.Evaluate");
        }
    }
}
