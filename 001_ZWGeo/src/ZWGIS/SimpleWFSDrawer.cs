using System.Collections.Generic;
using System.Data;
using System.Linq;
using GIS;
using GIS.Utils;
using GML;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Draws the features read by the GML reader as plain geometry: a point for each position, a
    /// polyline for each line and each polygon ring. A feature's properties are attached as data
    /// of its table (the feature's type) to every entity drawn for it; a table the drawing lacks is
    /// registered with the properties' names as text columns.
    /// </summary>
    public class SimpleWFSDrawer : IWFSDrawer
    {
        public GMLReader reader { get; set; }
        public string Path { get; set; }
        public GisImport_Log log { get; set; }
        public bool Inverted { get; set; }

        /// <summary>
        /// Draws the features the reader holds into the current space; what cannot be drawn is
        /// written to the log.
        /// </summary>
        public void Draw()
        {
            int drawn = 0;
            Dictionary<string, DataTable> tables = new Dictionary<string, DataTable>();
            using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                foreach (GMLFeature f in reader.Features)
                {
                    List<ObjectId> ids = new List<ObjectId>();
                    foreach (GMLGeometry g in f.Geometries)
                    {
                        if (g.Parts == null)
                        {
                            log?.Print($"{f.Type} {f.Id}: nie można narysować geometrii {g.Name}");
                            continue;
                        }
                        foreach (List<double[]> part in g.Parts)
                            ids.Add(ZWDrawer.Add(entity(part, g.Closed), tr));
                    }
                    if (ids.Count == 0)
                    {
                        log?.Print($"{f.Type} {f.Id}: pominięty, brak geometrii do narysowania");
                        continue;
                    }
                    if (f.Properties.Count > 0)
                    {
                        foreach (ObjectId id in ids)
                            new ShpDataAppender(id, tr).Save(f.Type, f.Properties);
                        if (!tables.ContainsKey(f.Type))
                            tables[f.Type] = new DataTable(f.Type);
                        foreach (string c in f.Properties.Keys.Where(c => !tables[f.Type].Columns.Contains(c)))
                            tables[f.Type].Columns.Add(c);
                    }
                    drawn++;
                }
                tr.Commit();
            }
            ShpTables known = new ShpTables();
            foreach (DataTable t in tables.Values.Where(t => known.Get(t.TableName) == null))
                ShpTables.Save(t);
            log?.Print($"{Path}: narysowano {drawn} z {reader.Features.Count} obiektów");
        }

        /// <summary>
        /// A lone position is a point; a ring's closing position is left to the polyline's Closed.
        /// </summary>
        private Entity entity(List<double[]> part, bool closed)
        {
            Point3d[] p = part.Select(c => Inverted ? new Point3d(c[1], c[0], c.Length > 2 ? c[2] : 0) : new Point3d(c[0], c[1], c.Length > 2 ? c[2] : 0)).ToArray();
            if (p.Length == 1)
                return new DBPoint(p[0]);

            Polyline pl = new Polyline() { Closed = closed, Elevation = p[0].Z };
            int n = closed && p[0] == p[p.Length - 1] ? p.Length - 1 : p.Length;
            for (int i = 0; i < n; i++)
                pl.AddVertexAt(i, new Point2d(p[i].X, p[i].Y), 0, 0, 0);
            return pl;
        }
    }
}
