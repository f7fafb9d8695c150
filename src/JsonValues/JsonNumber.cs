namespace JsonValues
{
    /// <summary>
    /// A JSON number, kept as the text it was written with.
    /// </summary>
    public class JsonNumber : Serialization.IJsonWritable
    {
        private string text;

        public JsonNumber(string text)
        {
            this.text = text;
        }

        public void Write(Formatting.IJsonWriter writer)
        {
            writer.WriteValue(text);
        }

        public JsonTypes.JsonCodeKind JsonTypeCode
        {
            get { return JsonTypes.JsonCodeKind.Number; }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
