/*
 * Wraps a string that writes itself as JSON and supports equality and ordering against wrappers or
 * raw strings.
 */
namespace StringValues
{
    public interface IStringValue : Serialization.IJsonWritable, System.IEquatable<IStringValue>, System.IEquatable<string>, System.IComparable<IStringValue>, System.IComparable<string>
    {
        string Value { get; }
    }
}
