namespace License
{
    /// <summary>
    /// A licence that can say whether it is active.
    /// </summary>
    public abstract class ILicense
    {
        public abstract bool IsActive();
    }
}
