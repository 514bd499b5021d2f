using CSCalculator;
using GIS;
using GIS.Model;
using ZWGIS;
using ZWLibrary;
using ZW_CRS;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWCSCalculator
{
    /// <summary>
    /// Marks a point given in any of the named projections in the drawing.
    /// </summary>
    class ZWCSMarker
    {
        Projections _projections;

        public ZWCSMarker(Projections projections)
        {
            _projections = projections;
        }

        /// <summary>
        /// Puts a point where the given one lies in the drawing's active system, labelled with the
        /// name of its projection and its coordinates as given.
        /// </summary>
        public void Mark(Gis_Point point)
        {
            Point3d at = ZWPointConverter.Convert(point.AsZWPoint(), point.Projection, ActiveCRS.CRS);
            string name = _projections.Names.Find(n => point.Projection != null && _projections.Code(n) == point.Projection.AuthorityCode);
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (doc.LockDocument())
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                ZWDrawer.Add(new DBPoint(at), tr);
                ZWDrawer.Add(new DBText() { Position = at, TextString = $"{name}: {point.X}, {point.Y}" }, tr);
                tr.Commit();
            }
        }
    }
}
