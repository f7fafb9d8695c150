/*
 * Makes deep copies by round-tripping an object through BinaryFormatter. ToBinary writes the
 * object graph into an in-memory stream and returns its bytes, and FromBinary reads those bytes
 * back into a new graph cast to T. BinaryCopy chains the two, so the copy shares no references
 * with the source.
 */
using System;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BinarySerialization
{
    /// <summary>
    /// 二進制格式序列化與反序列化【支持標記為[Serializable]特性的類型]
    /// </summary>
    public class BinaryCloner
    {
        /// <summary>
        /// 序列化與反序列化實體
        /// </summary>
        /// <typeparam name="T">實體類或對象</typeparam>
        /// <param name="obj">傳入類型為T的實體或對象</param>
        /// <returns>序列化后再反序列化</returns>
        public T BinaryCopy<T>(T obj)
        {
            return FromBinary<T>(ToBinary<T>(obj));
        }

        /// <summary>
        /// 二進制序列化
        /// </summary>
        public byte[] ToBinary<T>(T obj)
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryFormatter b = new BinaryFormatter();
            b.Serialize(memoryStream, obj);
            byte[] arr = new byte[memoryStream.Length];
            // Serialize leaves the position at the end of the stream, so rewinding here lets Read
            // copy every written byte instead of none.
            memoryStream.Position = 0;
            memoryStream.Read(arr, 0, arr.Length);
            memoryStream.Close();
            return arr;
        }

        /// <summary>
        /// 二進制反序列化
        /// </summary>
        public T FromBinary<T>(byte[] b)
        {
            MemoryStream ms = new MemoryStream(b);
            BinaryFormatter f = new BinaryFormatter();
            object ob = f.Deserialize(ms);
            ms.Close();
            return (T)ob;
        }
    }
}
