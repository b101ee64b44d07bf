/*
 * Converts values to and from UTF-8 JSON using Json.NET's default settings. Serialize returns an
 * in-memory stream of the encoded text. Both Deserialize overloads end in the string overload.
 */
using System.IO;
using System.Text;
using CyvoFen.Framework.Core.Serialization.Contracts;
using Newtonsoft.Json;

namespace CyvoFen.Framework.Core.Serialization
{
    /// <summary>
    /// UTF-8 JSON through Json.NET with its default settings.
    /// </summary>
    public class JsonSerializer : ISerializer
    {
        /// <summary>
        /// The false argument leaves out the byte-order mark, so the serialized stream starts
        /// directly with the JSON.
        /// </summary>
        private static readonly Encoding Utf8 = new UTF8Encoding(false);

        public Stream Serialize<T>(T value)
        {
            return new MemoryStream(Utf8.GetBytes(JsonConvert.SerializeObject(value)));
        }

        public T Deserialize<T>(Stream stream)
        {
            // The final true leaves the caller's stream open after the reader is disposed. The
            // earlier true lets a byte-order mark in the input override UTF-8.
            using (var reader = new StreamReader(stream, Utf8, true, 1024, true))
            {
                return Deserialize<T>(reader.ReadToEnd());
            }
        }

        public T Deserialize<T>(string serializedValue)
        {
            return JsonConvert.DeserializeObject<T>(serializedValue);
        }
    }
}
