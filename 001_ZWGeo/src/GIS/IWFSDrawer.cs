namespace GIS
{
    /// <summary>
    /// Draws the features of a GML file read by reader.
    /// </summary>
    public interface IWFSDrawer
    {
    }
}
