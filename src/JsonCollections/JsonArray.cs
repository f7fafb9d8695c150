using System.Collections.ObjectModel;
using Serialization;

namespace JsonCollections
{
    /// <summary>
    /// A JSON array: its elements in order.
    /// </summary>
    public class JsonArray : Collection<IJsonWritable>, IJsonWritable
    {
        public void Write(Formatting.IJsonWriter writer)
        {
            writer.WriteBeginArray();
            foreach (IJsonWritable element in this)
            {
                element.Write(writer);
            }
            writer.WriteEndArray();
        }

        public JsonTypes.JsonCodeKind JsonTypeCode
        {
            get { return JsonTypes.JsonCodeKind.Array; }
        }
    }
}
