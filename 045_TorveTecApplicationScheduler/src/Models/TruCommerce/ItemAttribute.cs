/*
 * Id, name and description record read from JSON by Newtonsoft.Json, with its keys fixed by the
 * JsonProperty attributes.
 */
using Newtonsoft.Json;

namespace TorveTec.Application.Scheduler.Models.TruCommerce
{
    public class ItemAttribute
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
