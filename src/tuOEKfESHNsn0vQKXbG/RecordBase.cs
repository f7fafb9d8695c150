namespace tuOEKfESHNsn0vQKXbG
{
    /// <summary>
    /// Base of ListDocument. It adds nothing.
    /// </summary>
    public class RecordBase
    {
    }
}
