using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// A finishing step run over the entities an import has drawn.
    /// </summary>
    public abstract class ZWGisDecorator
    {
        public abstract void Evaluate(ObjectIdCollection items);
    }
}
