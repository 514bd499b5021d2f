// Stands in for DotSpatial.Projections.ProjectionInfo: a coordinate system held as a ProjNET CoordinateSystem.
using ProjNet.CoordinateSystems;

namespace DotSpatial.Projections
{
    /// <summary>A coordinate system made from an EPSG code or a WKT (.prj) text.</summary>
    public class ProjectionInfo
    {
        internal CoordinateSystem CS { get; private set; }

        /// <summary>EPSG code, 0 when the WKT names none.</summary>
        public int AuthorityCode => CS.AuthorityCode > 0 ? (int)CS.AuthorityCode : 0;

        /// <summary>Builds the system of an EPSG code from EpsgTable.</summary>
        public static ProjectionInfo FromEpsgCode(int epsgCode) => FromEsriString(EpsgTable.Wkt(epsgCode));

        /// <summary>Parses a WKT text, such as the content of a .prj file.</summary>
        public static ProjectionInfo FromEsriString(string wkt) =>
            new ProjectionInfo { CS = (CoordinateSystem)new CoordinateSystemFactory().CreateFromWkt(wkt) };
    }
}
