/*
 * Contract that the boolean, double and string value interfaces extend: write to a JSON writer and
 * report the JSON kind produced.
 */
namespace Serialization
{
    public interface IJsonWritable
    {
        void Write(Formatting.IJsonWriter writer);
        JsonTypes.JsonCodeKind JsonTypeCode { get; }
    }
}
