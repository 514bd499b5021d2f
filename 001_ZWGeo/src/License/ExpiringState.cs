namespace License
{
    /// <summary>
    /// Active, but close to its expiration date.
    /// </summary>
    public class ExpiringState : ActiveState
    {
    }
}
