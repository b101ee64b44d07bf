/*
 * Adds generic JSON conversion to ISerializer by passing straight through to Newtonsoft's
 * JsonConvert with its default settings.
 */
using CyvoFen.Framework.Core.Serialization.Contracts;
using Newtonsoft.Json;

namespace Renrotec.OrderManagement.Extensions
{
    public static class ISerializerExtensions
    {
        public static string ToJsonString<T>(this ISerializer serializer, T serializableObject)
        {
            return JsonConvert.SerializeObject(serializableObject);
        }

        public static T Deserialize<T>(this ISerializer serializer, string json)
        {
           return JsonConvert.DeserializeObject<T>(json);
        }
        
    }
}
