namespace GIS.Model
{
    public interface IGisLayer
    {
        string Name { get; }
    }
}
