/*
 * Clones and converts objects through an XmlSerializer built for T, moving XML as UTF-8 text.
 * ToXml serializes into a memory stream and decodes its bytes, FromXml re-encodes the string and
 * deserializes a T, and XmlCopy chains them into a deep copy.
 */
using System.Runtime.Serialization.Json;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Text;

namespace XmlSerialization
{
    /// <summary>
    /// XML格式序列化與反序列化【支持标记为[XmlSerializable]特性的類型]
    /// </summary>
    public class XmlCloner
    {
        /// <summary>
        /// 序列化與反序列化實體
        /// </summary>
        /// <typeparam name="T">實體類或對象</typeparam>
        /// <param name="obj">傳入類型為T的實體或對象</param>
        /// <returns>序列化后再反序列化</returns>
        public T XmlCopy<T>(T obj)
        {
            return FromXml<T>(ToXml<T>(obj));
        }

        /// <summary>
        /// XML序列化
        /// </summary>
        public string ToXml<T>(T obj)
        {
            MemoryStream mm = new MemoryStream();
            // XmlSerializer needs T to be public with a parameterless constructor, and it copies
            // only public fields and properties.
            XmlSerializer x = new XmlSerializer(typeof(T));
            x.Serialize(mm, obj);
            byte[] arr = new byte[mm.Length];
            // Rewind so Read copies everything Serialize wrote.
            mm.Position = 0;
            mm.Read(arr, 0, arr.Length);
            mm.Close();
            return Encoding.UTF8.GetString(arr);
        }


        /// <summary>
        /// XML反序列化
        /// </summary>
        public T FromXml<T>(string str)
        {
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(str.ToCharArray()));
            XmlSerializer xmlseri = new XmlSerializer(typeof(T));
            T ob = (T)xmlseri.Deserialize(stream);
            stream.Close();
            return ob;
        }
    }
}
