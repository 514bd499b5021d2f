using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Labels the items with their data as the options say: one text per item with data, at its
    /// place, showing the values of the options' attributes (all of its fields when the options name
    /// none), in the options' text style.
    /// </summary>
    public class ShpLabeler
    {
        private Label_options options;

        public ShpLabeler(Label_options options)
        {
            this.options = options;
        }

        public ObjectIdCollection Items { get; set; }

        public void Run()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId style = TextStyles.GetOrCreate(options.StyleName ?? "Standard", tr);
                double size = ((TextStyleTableRecord)tr.GetObject(style, OpenMode.ForRead)).TextSize;
                foreach (ShpEntity e in ShpEntities.Create(Items, tr))
                {
                    List<string> values = (options.Attributes ?? e.Attributes).Where(a => e.Data.ContainsKey(a))
                        .Select(a => Convert.ToString(e.Data[a], CultureInfo.InvariantCulture)).ToList();
                    if (values.Count == 0)
                        continue;

                    DBText t = new DBText() { Position = place((Entity)tr.GetObject(e.Id, OpenMode.ForRead)), TextString = string.Join(" ", values), TextStyleId = style };
                    if (size > 0)
                        t.Height = size;
                    ZWDrawer.Add(t, tr);
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Insertion point of points and blocks, the middle of the extents of curves.
        /// </summary>
        private static Point3d place(Entity e)
        {
            if (e is DBPoint p)
                return p.Position;
            if (e is BlockReference b)
                return b.Position;
            Extents3d x = e.GeomExtents;
            return x.MinPoint + (x.MaxPoint - x.MinPoint) / 2;
        }
    }
}
