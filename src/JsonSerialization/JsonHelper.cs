/*
 * Clones and converts objects through DataContractJsonSerializer, with JSON text always carried as
 * UTF-8. ToJson writes to a memory stream and decodes the bytes, FromJson encodes the string back
 * to bytes and reads a T, and JsonCopy chains them into a deep copy.
 */
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.Serialization.Json;
using System.IO;

namespace JsonSerialization
{
    public class JsonHelper
    {
        public T JsonCopy<T>(T obj)
        {
            return FromJson<T>(ToJson<T>(obj));
        }

        public T FromJson<T>(string str)
        {
            DataContractJsonSerializer s = new DataContractJsonSerializer(typeof(T));
            MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(str));
            stream.Position = 0;

            T obj = (T)s.ReadObject(stream);
            stream.Close();
            return obj;
        }

        public string ToJson<T>(T obj)
        {
            DataContractJsonSerializer s = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            s.WriteObject(ms, obj);
            byte[] arr = new byte[ms.Length];
            // Rewind after writing so Read copies the whole payload.
            ms.Position = 0;
            ms.Read(arr, 0, arr.Length);
            ms.Close();
            return System.Text.Encoding.UTF8.GetString(arr);
        }
    }
}
