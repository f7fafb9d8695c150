using JsonTypes;

namespace JsonValues
{
    /// <summary>
    /// A JSON string, or a true/false/null literal, kept as its text. ToString gives the text
    /// itself, without quotes.
    /// </summary>
    public class JsonValue : Serialization.IJsonWritable
    {
        public string Value;

        private JsonCodeKind kind;

        public JsonValue(string value, JsonCodeKind kind)
        {
            Value = value;
            this.kind = kind;
        }

        public void Write(Formatting.IJsonWriter writer)
        {
            writer.WriteValue(Value);
        }

        public JsonCodeKind JsonTypeCode
        {
            get { return kind; }
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
