namespace Models
{
    /// <summary>
    /// One structured entry of ListDocument.Entries. Nothing in the program fills it.
    /// </summary>
    public class SflItem
    {
    }
}
