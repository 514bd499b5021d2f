namespace GIS.Model
{
    /// <summary>
    /// A server layer known by its name.
    /// </summary>
    public class GisLayer : IGisLayer
    {
        public GisLayer(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
