namespace CSCalculator
{
    /// <summary>
    /// Stands for no known system; its text is empty.
    /// </summary>
    public class CSNullSystem : CSSystem
    {
        public CSNullSystem() : base("") { }
    }
}
