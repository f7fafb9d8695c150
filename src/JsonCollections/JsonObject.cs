using System.Collections.Generic;
using Serialization;

namespace JsonCollections
{
    /// <summary>
    /// A JSON object: its members by name.
    /// </summary>
    public class JsonObject : Dictionary<string, IJsonWritable>, IJsonWritable
    {
        public void Write(Formatting.IJsonWriter writer)
        {
            writer.WriteBeginObject();
            foreach (KeyValuePair<string, IJsonWritable> member in this)
            {
                writer.WriteName(member.Key);
                member.Value.Write(writer);
            }
            writer.WriteEndObject();
        }

        public JsonTypes.JsonCodeKind JsonTypeCode
        {
            get { return JsonTypes.JsonCodeKind.Object; }
        }
    }
}
