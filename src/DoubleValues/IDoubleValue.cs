/*
 * Wraps a double that writes itself as JSON, orders and compares against wrappers or raw doubles,
 * and accepts format strings.
 */
namespace DoubleValues
{
    public interface IDoubleValue : Serialization.IJsonWritable, System.IComparable<IDoubleValue>, System.IEquatable<IDoubleValue>, System.IComparable<double>, System.IEquatable<double>, System.IFormattable
    {
        double Value { get; }
    }
}
