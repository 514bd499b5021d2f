/*
 * Base class for the object that draws one marker entity between two points. Callers set tr before
 * Draw. Draw is expected to put the new entity in Drawn, and Initialize is an optional per-run
 * hook.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGeo
{
    public abstract class ZWGEO_Marker_Drawer
    {
        public Markers.IDescriptionValueProvider ValueProvider;
        public Entity Drawn;
        public Transaction tr;
        public abstract void Draw(Point3d sp, Point3d ep);

        public virtual void Initialize()
        {
        }

    }
}
