namespace License
{
    /// <summary>
    /// Module of an application; the base module has an empty name.
    /// </summary>
    public class AppModule
    {
        public override string ToString()
        {
            return "";
        }
    }
}
