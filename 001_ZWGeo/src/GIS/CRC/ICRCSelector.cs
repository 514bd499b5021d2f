using DotSpatial.Projections;

namespace GIS.CRC
{
    /// <summary>
    /// Asks the user for a projection; null when none is chosen.
    /// </summary>
    public interface ICRCSelector
    {
        ProjectionInfo Ask();
    }
}
