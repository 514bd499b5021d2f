using System;
using DotSpatial.Projections;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGIS
{
    /// <summary>
    /// Converts drawing points between coordinate systems.
    /// </summary>
    public static class ZWPointConverter
    {
        public static Point3d Convert(Point3d point, ProjectionInfo from, ProjectionInfo to)
        {
            throw new NotImplementedException("[gis] ZWPointConverter.Convert");
        }
    }
}
