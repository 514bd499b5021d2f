namespace License
{
    /// <summary>
    /// No valid code was found.
    /// </summary>
    public class UnKnownState : LicenseStateComponent
    {
    }
}
