namespace License
{
    /// <summary>
    /// Parts of an activation code; no code is recognised, so the application has the base module.
    /// </summary>
    public class CodeExploded
    {
        public CodeExploded(string code)
        {
        }

        public Apka GetApp()
        {
            return new Apka();
        }
    }
}
