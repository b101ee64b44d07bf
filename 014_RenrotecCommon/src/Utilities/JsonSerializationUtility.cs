/*
 * Converts objects to and from data contract JSON held in a caller-chosen encoding. The serializer
 * writes UTF-8, so each direction converts the bytes between UTF-8 and that encoding.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Renrotec.Common.Utilities
{
    /// <summary>
    /// Data contract JSON in the given text encoding.
    /// </summary>
    public static class JsonSerializationUtility
    {
        public static string SerializeObject(Encoding encoding, object obj)
        {
            if (obj == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(obj.GetType()).WriteObject(stream, obj);
                // The UTF-8 output is re-encoded before it becomes a string; characters the target
                // encoding cannot hold are handled by that encoding's fallback.
                return encoding.GetString(Encoding.Convert(Encoding.UTF8, encoding, stream.ToArray()));
            }
        }

        public static T DeserializeObject<T>(Encoding encoding, string json)
        {
            // Null or empty text gives default(T), which is null for reference types, without
            // calling the serializer.
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }

            using (var stream = new MemoryStream(Encoding.Convert(encoding, Encoding.UTF8, encoding.GetBytes(json))))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
