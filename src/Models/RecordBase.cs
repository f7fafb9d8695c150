namespace Models
{
    /// <summary>
    /// Base of ListDocument. It adds nothing.
    /// </summary>
    public class RecordBase
    {
    }
}
