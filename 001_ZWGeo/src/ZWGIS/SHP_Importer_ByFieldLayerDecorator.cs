using System;
using System.Globalization;
using System.Text.RegularExpressions;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Puts each drawn entity on a layer named by the value of a field, optionally in random colours.
    /// </summary>
    public class SHP_Importer_ByFieldLayerDecorator : ZWGisDecorator
    {
        private string field;
        private bool randomColors;
        private Random random = new Random();

        public SHP_Importer_ByFieldLayerDecorator(string field, bool randomColors)
        {
            this.field = field;
            this.randomColors = randomColors;
        }

        /// <summary>
        /// An entity without a value in the field stays where it is; characters that a layer name
        /// cannot hold become '_'. A layer made here gets a random colour when asked.
        /// </summary>
        public override void Evaluate(ObjectIdCollection items)
        {
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                foreach (ShpEntity e in ShpEntities.Create(items, tr))
                {
                    if (!e.Data.TryGetValue(field, out object value))
                        continue;
                    string layer = Regex.Replace(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), "[<>/\\\\\":;?*|,=`]", "_");
                    if (layer.Length == 0)
                        continue;
                    SHP_Importer_LayerDecorator.AddLayer(layer, randomColors ? Color.FromColorIndex(ColorMethod.ByAci, (short)random.Next(1, 256)) : null, tr);
                    ((Entity)tr.GetObject(e.Id, OpenMode.ForWrite)).Layer = layer;
                }
                tr.Commit();
            }
        }
    }
}
