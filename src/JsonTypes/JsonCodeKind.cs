namespace JsonTypes
{
    /// <summary>The JSON kind a value writes.</summary>
    public enum JsonCodeKind
    {
        Null,
        String,
        Number,
        Boolean,
        Object,
        Array
    }
}
