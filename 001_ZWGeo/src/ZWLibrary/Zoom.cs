/*
 * Sets the active document's view by editing a copy of the current view and writing it back. The
 * parameterless Extends unites the boxes of every entity in the current space and hands the result
 * to the Extends overload. Center moves only the centre and keeps the current width and height.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    /// <summary>
    /// Changes the view of the active document.
    /// </summary>
    public static class Zoom
    {
        /// <summary>
        /// Zooms to the extents of the entities of the current space.
        /// </summary>
        public static void Extends()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Extents3d ext = new Extents3d();
            bool any = false;
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead);
                foreach (ObjectId id in space)
                {
                    Entity e = tr.GetObject(id, OpenMode.ForRead) as Entity;
                    if (e == null)
                        continue;
                    // The first entity's box replaces the empty Extents3d instead of being added
                    // to it, so the union starts from a real entity box.
                    if (any)
                        ext.AddExtents(e.GeomExtents);
                    else
                        ext = e.GeomExtents;
                    any = true;
                }
                tr.Commit();
            }
            // An empty space leaves the view unchanged.
            if (any)
                Extends(ext);
        }

        public static void Extends(Extents3d extents)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ViewTableRecord view = ed.GetCurrentView();
            view.CenterPoint = new Point2d((extents.MinPoint.X + extents.MaxPoint.X) / 2, (extents.MinPoint.Y + extents.MaxPoint.Y) / 2);
            // The view matches the box with no margin: a box from (0,0) to (100,50) gives centre
            // (50,25), width 100 and height 50.
            view.Width = extents.MaxPoint.X - extents.MinPoint.X;
            view.Height = extents.MaxPoint.Y - extents.MinPoint.Y;
            ed.SetCurrentView(view);
        }

        public static void Center(Point3d center)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ViewTableRecord view = ed.GetCurrentView();
            view.CenterPoint = new Point2d(center.X, center.Y);
            ed.SetCurrentView(view);
        }
    }
}
