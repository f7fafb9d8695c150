/*
 * Wraps a bool that writes itself as JSON and tests equality against another wrapper or a raw
 * bool.
 */
namespace BooleanValues
{
    public interface IBooleanValue : Serialization.IJsonWritable, System.IEquatable<IBooleanValue>, System.IEquatable<bool>
    {
        bool Value { get; }
    }
}
