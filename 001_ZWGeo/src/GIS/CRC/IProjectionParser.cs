namespace GIS.CRC
{
    /// <summary>
    /// A source of projections that WFS servers name.
    /// </summary>
    public interface IProjectionParser
    {
    }
}
