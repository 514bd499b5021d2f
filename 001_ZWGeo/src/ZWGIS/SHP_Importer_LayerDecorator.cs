using System;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Puts the drawn entities on one layer.
    /// </summary>
    public class SHP_Importer_LayerDecorator : ZWGisDecorator
    {
        public SHP_Importer_LayerDecorator(string layer) { }

        public override void Evaluate(ObjectIdCollection items)
        {
            throw new NotImplementedException("[gis] SHP_Importer_LayerDecorator.Evaluate");
        }
    }
}
