namespace License
{
    /// <summary>
    /// State of a licence; inactive unless a state says otherwise.
    /// </summary>
    public class LicenseStateComponent
    {
        public virtual bool IsActive()
        {
            return false;
        }
    }
}
