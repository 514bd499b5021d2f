namespace Library
{
    /// <summary>
    /// Gives the text stored under an ID.
    /// </summary>
    public interface ITextProvider
    {
        string get(string ID);
    }
}
