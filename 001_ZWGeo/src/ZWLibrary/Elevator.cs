using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    /// <summary>
    /// Moves an entity opened for write to an elevation.
    /// </summary>
    public class Elevator
    {
        private Entity _entity;

        public Elevator(Entity entity)
        {
            _entity = entity;
        }

        /// <summary>
        /// Points, texts, block references and polylines; other entities, and any entity when the
        /// elevation is NaN (no value), are left as they are.
        /// </summary>
        public void Elevate(double elevation)
        {
            double z;
            if (double.IsNaN(elevation))
                return;
            if (_entity is Polyline pl)
            {
                pl.Elevation = elevation;
                return;
            }
            if (_entity is DBPoint p)
                z = p.Position.Z;
            else if (_entity is DBText t)
                z = t.Position.Z;
            else if (_entity is MText m)
                z = m.Location.Z;
            else if (_entity is BlockReference b)
                z = b.Position.Z;
            else
                return;
            _entity.TransformBy(Matrix3d.Displacement(new Vector3d(0, 0, elevation - z)));
        }
    }
}
