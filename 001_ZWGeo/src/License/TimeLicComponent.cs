namespace License
{
    /// <summary>
    /// Time limit of a licence.
    /// </summary>
    public abstract class TimeLicComponent
    {
    }
}
