using GIS;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Labels the drawn entities as SHP_Label does, with the field and style of the options.
    /// </summary>
    public class SHP_Importer_LabelingDecorator : ZWGisDecorator
    {
        private Label_options labeling;

        public SHP_Importer_LabelingDecorator(Label_options labeling)
        {
            this.labeling = labeling;
        }

        public override void Evaluate(ObjectIdCollection items)
        {
            new ShpLabeler(labeling) { Items = items }.Run();
        }
    }
}
