using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary.Readers
{
    /// <summary>
    /// Gives the elevation for an entity.
    /// </summary>
    public interface IElevationProvider
    {
        double Elevation(Entity entity);
    }
}
