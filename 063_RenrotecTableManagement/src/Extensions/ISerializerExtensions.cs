/*
 * Adds JSON helpers to ISerializer that go straight through Json.NET's JsonConvert with default
 * settings, writing compact unindented output and reading JSON into the requested type.
 */
using Formatting = Newtonsoft.Json.Formatting;
using Newtonsoft.Json;
using CyvoFen.Framework.Core.Serialization.Contracts;

namespace Renrotec.TableManagement.Extensions
{
    public static class ISerializerExtensions
    {
        public static string ToJsonString<T>(this ISerializer serializer, T serializableObject)
        {
            return JsonConvert.SerializeObject(serializableObject, Formatting.None);
        }

        public static T Deserialize<T>(this ISerializer serializer, string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
