using System.Collections.Generic;
using System.Linq;
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Labels the drawn entities as SHP_Label does, with the field and style of the options; a
    /// polygon once, at its outer ring, its holes not.
    /// </summary>
    public class SHP_Importer_LabelingDecorator : ZWGisDecorator
    {
        private Label_options labeling;
        private List<ObjectIdCollection> polygons;

        public SHP_Importer_LabelingDecorator(Label_options labeling, List<ObjectIdCollection> polygons)
        {
            this.labeling = labeling;
            this.polygons = polygons;
        }

        public override void Evaluate(ObjectIdCollection items)
        {
            HashSet<ObjectId> holes = new HashSet<ObjectId>(polygons.SelectMany(p => p.Cast<ObjectId>().Skip(1)));
            new ShpLabeler(labeling) { Items = new ObjectIdCollection(items.Cast<ObjectId>().Where(id => !holes.Contains(id)).ToArray()) }.Run();
        }
    }
}
