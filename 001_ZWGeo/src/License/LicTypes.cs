namespace License
{
    /// <summary>
    /// Kind of licence the code was issued for.
    /// </summary>
    public abstract class LicTypes
    {
    }
}
