/*
 * Fills the polygon ring lists given at construction, such as SHP_Importer.Polygons. In one
 * transaction on the working database, it adds a hatch per polygon to the current space, using the
 * configured predefined pattern.
 */
using System.Collections.Generic;
using GIS.Shp;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Fills the drawn polygons with hatches: one associative hatch per polygon, on its outer ring's
    /// layer, the outer ring its outer loop and each hole an inner loop.
    /// </summary>
    public class SHP_Importer_FillDecorator : ZWGisDecorator
    {
        private SHP_Import_HatchingOptions hatching;
        private List<ObjectIdCollection> polygons;

        public SHP_Importer_FillDecorator(SHP_Import_HatchingOptions hatching, List<ObjectIdCollection> polygons)
        {
            this.hatching = hatching;
            this.polygons = polygons;
        }

        public override void Evaluate(ObjectIdCollection items)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                foreach (ObjectIdCollection rings in polygons)
                {
                    // The first ring is the outer one and gives the hatch its layer, so each
                    // collection needs at least one id, and that first id must be a polyline.
                    Polyline pl = (Polyline)tr.GetObject(rings[0], OpenMode.ForRead);
                    Hatch hatch = new Hatch();
                    // The hatch is added to the space and the transaction before its pattern and
                    // loops are set, because an associative hatch must be in the database to take
                    // object-id loops.
                    space.AppendEntity(hatch);
                    tr.AddNewlyCreatedDBObject(hatch, true);
                    hatch.SetDatabaseDefaults();
                    hatch.Layer = pl.Layer;
                    hatch.SetHatchPattern(HatchPatternType.PreDefined, hatching.PatternName);
                    hatch.Associative = true;
                    // Example: rings of three ids give one Outermost loop and two Default loops
                    // for the holes.
                    for (int i = 0; i < rings.Count; i++)
                        hatch.AppendLoop(i == 0 ? HatchLoopTypes.Outermost : HatchLoopTypes.Default, new ObjectIdCollection(new[] { rings[i] }));
                    // The fill is computed only after every loop has been appended.
                    hatch.EvaluateHatch(true);
                }
                tr.Commit();
            }
        }
    }
}
