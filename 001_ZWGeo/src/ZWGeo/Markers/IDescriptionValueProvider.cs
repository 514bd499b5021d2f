/*
 * Contract for producing a description string for an entity assigned beforehand.
 */
namespace ZWGeo.Markers
{
    using ZwSoft.ZwCAD.DatabaseServices;
    public interface IDescriptionValueProvider
    {
        ZwSoft.ZwCAD.DatabaseServices.Entity Entity { set; }
        string Get { get; }
    }
}
