using System.IO;
using Newtonsoft.Json;

namespace TorveTec.Infrastructure.Utilities.Serialization
{
    /// <summary>
    /// Reads the JSON of deployed configuration packages.
    /// </summary>
    public static class JsonSerializer
    {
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
