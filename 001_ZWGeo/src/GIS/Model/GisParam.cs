namespace GIS.Model
{
    /// <summary>
    /// A request parameter: its label and value.
    /// </summary>
    public abstract class GisParam
    {
        public abstract string Label();
        public abstract string Value();
    }
}
