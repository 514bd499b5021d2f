/*
 * Evaluate opens one transaction on the working drawing, makes sure the layer exists through
 * AddLayer, then sets every item's Layer to that name and commits. AddLayer does its work in the
 * caller's transaction and commits nothing itself.
 */
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Puts the drawn entities on one layer.
    /// </summary>
    public class SHP_Importer_LayerDecorator : ZWGisDecorator
    {
        private string layer;

        public SHP_Importer_LayerDecorator(string layer)
        {
            this.layer = layer;
        }

        public override void Evaluate(ObjectIdCollection items)
        {
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // The layer is added before any entity is given its name, so every assignment
                // below refers to a layer that exists.
                AddLayer(layer, null, tr);
                foreach (ObjectId id in items)
                    ((Entity)tr.GetObject(id, OpenMode.ForWrite)).Layer = layer;
                tr.Commit();
            }
        }

        /// <summary>
        /// Adds the layer, in the colour given (null: the default), unless the drawing has it.
        /// </summary>
        internal static void AddLayer(string name, Color color, Transaction tr)
        {
            LayerTable table = (LayerTable)tr.GetObject(HostApplicationServices.WorkingDatabase.LayerTableId, OpenMode.ForRead);
            if (table.Has(name))
                return;
            // The table is opened for read first and reopened for write only when a layer really
            // has to be added.
            table = (LayerTable)tr.GetObject(table.ObjectId, OpenMode.ForWrite);
            LayerTableRecord record = new LayerTableRecord() { Name = name };
            if (color != null)
                record.Color = color;
            table.Add(record);
            // The record is registered with the caller's transaction, so the layer is kept only if
            // that transaction commits.
            tr.AddNewlyCreatedDBObject(record, true);
        }
    }
}
