namespace aHtWeEET5BT2GhoC5W6
{
    /// <summary>
    /// One structured entry of ListDocument.Entries. Nothing in the program fills it.
    /// </summary>
    public class SflItem
    {
    }
}
