using Newtonsoft.Json;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Renrotec.WebServices
{
    public static class JsonSerializer
    {
        public static string Serialize<T>(T graph)
        {
            using (var stream = new MemoryStream())
            {
                // DataContractJsonSerializer follows the data contract attributes of T. Output is
                // decoded as UTF-8 to match Deserialize.
                var serializer = new DataContractJsonSerializer(typeof(T));
                serializer.WriteObject(stream, graph);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T Deserialize<T>(string packet)
        {
            T result;

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(packet)))
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                result = (T)serializer.ReadObject(stream);
            }

            return result;
        }

        /// <summary>
        /// Despite its name, this uses Newtonsoft.Json with default settings, not
        /// JavaScriptSerializer. A null packet throws in the StringReader.
        /// </summary>
        public static T DeserializeJavaScriptSerializer<T>(string packet)
        {
            var serializer = new Newtonsoft.Json.JsonSerializer();

            using (JsonTextReader reader = new JsonTextReader(new StringReader(packet)))
            {
                return serializer.Deserialize<T>(reader);
            }
        }
    }
}
