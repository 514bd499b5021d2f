using GIS.Shp;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Fills the drawn polygons with hatches: one associative hatch, on the ring's layer, per
    /// closed polyline.
    /// </summary>
    public class SHP_Importer_FillDecorator : ZWGisDecorator
    {
        private SHP_Import_HatchingOptions hatching;

        public SHP_Importer_FillDecorator(SHP_Import_HatchingOptions hatching)
        {
            this.hatching = hatching;
        }

        public override void Evaluate(ObjectIdCollection items)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                foreach (ObjectId id in items)
                {
                    if (!(tr.GetObject(id, OpenMode.ForRead) is Polyline pl) || !pl.Closed)
                        continue;
                    Hatch hatch = new Hatch();
                    space.AppendEntity(hatch);
                    tr.AddNewlyCreatedDBObject(hatch, true);
                    hatch.SetDatabaseDefaults();
                    hatch.Layer = pl.Layer;
                    hatch.SetHatchPattern(HatchPatternType.PreDefined, hatching.PatternName);
                    hatch.Associative = true;
                    hatch.AppendLoop(HatchLoopTypes.Outermost, new ObjectIdCollection(new[] { id }));
                    hatch.EvaluateHatch(true);
                }
                tr.Commit();
            }
        }
    }
}
