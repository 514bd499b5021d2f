namespace GIS.CRC
{
    /// <summary>
    /// Projections kept as ESRI WKT .prj files in a folder.
    /// </summary>
    public class ProjectionByESRI_wkt : IProjectionParser
    {
        public ProjectionByESRI_wkt(string directory)
        {
        }
    }
}
