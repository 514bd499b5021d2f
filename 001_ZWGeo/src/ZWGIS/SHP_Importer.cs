using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DotSpatial.Data;
using DotSpatial.Projections;
using GIS.Shp;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS.SHP.Import;

namespace ZWGIS
{
    /// <summary>
    /// Draws a shapefile's features with their data, under a table named after the file.
    /// </summary>
    public class SHP_Importer
    {
        private string path;
        private SHP_ImportLog log;

        public SHP_Importer(string path, SHP_ImportLog log)
        {
            this.path = path;
            this.log = log;
        }

        public SHP_Import_options Options { get; set; }

        /// <summary>
        /// The entities drawn by Evaluate.
        /// </summary>
        public ObjectIdCollection Drawn { get; } = new ObjectIdCollection();

        /// <summary>
        /// The rings drawn by Evaluate, one collection per polygon, its outer ring first.
        /// </summary>
        public List<ObjectIdCollection> Polygons { get; } = new List<ObjectIdCollection>();

        public Shapefile sf { get; private set; }

        /// <summary>
        /// Reads the file; one that cannot be read is reported and gives FileNotFound.
        /// </summary>
        public ErrorStatus Initialize()
        {
            try
            {
                sf = Shapefile.OpenFile(path);
            }
            catch (System.Exception e)
            {
                log.CannotRead(path, e);
                return ErrorStatus.FileNotFound;
            }
            return ErrorStatus.OK;
        }

        /// <summary>
        /// Coordinates are converted into the drawing's projection when both are known and differ.
        /// </summary>
        public void Evaluate()
        {
            string table = Path.GetFileNameWithoutExtension(path);
            ProjectionInfo from = Options.Projection;
            ProjectionInfo to = ZW_CRS.ActiveCRS.CRS;
            Func<Point3d, Point3d> convert = p => p;
            if (from != null && to != null && from.AuthorityCode != to.AuthorityCode)
                convert = p => ZWPointConverter.Convert(p, from, to);

            Database db = HostApplicationServices.WorkingDatabase;
            addTable(table);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId symbol = symbolBlock(table, db, tr);
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                foreach (Feature f in sf.Features)
                {
                    foreach (ObjectId id in ShpDrawer.Draw(f.Geometry, space, tr, convert, symbol, Polygons))
                    {
                        new ShpDataAppender(id, tr).AppendData(table, sf.DataTable.Columns, f.DataRow.ItemArray);
                        Drawn.Add(id);
                    }
                }
                tr.Commit();
            }
            log.Imported(sf.Features.Count, Drawn.Count, table);
        }

        /// <summary>
        /// Points are drawn as the symbol of the file's name when the symbols folder holds a
        /// drawing of that name; a block of that name already in the drawing is used as it is.
        /// </summary>
        private ObjectId symbolBlock(string name, Database db, Transaction tr)
        {
            SHP_Import_SymbolsOptions opts = Options.SymbolsOptions;
            if (!opts.Enable || opts.SymbolsPath == null || (sf.FeatureType != FeatureType.Point && sf.FeatureType != FeatureType.MultiPoint))
                return ObjectId.Null;
            string file = Path.Combine(opts.SymbolsPath, name + ".dwg");
            if (!File.Exists(file))
                return ObjectId.Null;
            BlockTable blocks = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
            if (blocks.Has(name))
                return blocks[name];
            using (Database symbol = new Database(false, true))
            {
                symbol.ReadDwgFile(file, FileShare.Read, true, "");
                return db.Insert(name, symbol, true);
            }
        }

        /// <summary>
        /// Adds the file's attribute table to the drawing's tables (see ShpTables) unless one of
        /// that name is there.
        /// </summary>
        private void addTable(string name)
        {
            if (new ShpTables().Get(name) != null)
                return;
            DataTable t = sf.DataTable.Clone();
            t.TableName = name;
            ShpTables.Save(t);
        }
    }
}
