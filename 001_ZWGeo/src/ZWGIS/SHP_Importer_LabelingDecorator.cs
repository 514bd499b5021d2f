using System;
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Labels the drawn entities.
    /// </summary>
    public class SHP_Importer_LabelingDecorator : ZWGisDecorator
    {
        public SHP_Importer_LabelingDecorator(Label_options labeling) { }

        public override void Evaluate(ObjectIdCollection items)
        {
            throw new NotImplementedException("[gis] SHP_Importer_LabelingDecorator.Evaluate");
        }
    }
}
