using DotSpatial.Projections;

namespace GIS.CRC
{
    /// <summary>
    /// Gives the projection known by a name, or null.
    /// </summary>
    public interface IProjectionParser
    {
        ProjectionInfo Parse(string name);
    }
}
