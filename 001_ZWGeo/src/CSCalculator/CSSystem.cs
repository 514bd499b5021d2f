namespace CSCalculator
{
    /// <summary>
    /// A coordinate system; ToString gives the display text that CSSystemFactory.FromText reads back.
    /// </summary>
    public abstract class CSSystem
    {
        private readonly string _name;

        protected CSSystem(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
