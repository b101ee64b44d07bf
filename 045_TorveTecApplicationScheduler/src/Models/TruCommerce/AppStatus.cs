/*
 * Plain data shape that Newtonsoft.Json fills from a status JSON object, with each property bound
 * to its key through a JsonProperty attribute.
 */
using Newtonsoft.Json;
using System;

namespace TorveTec.Application.Scheduler.Models.TruCommerce
{
    public class AppStatus
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("buildno")]
        public string BuildNumber { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("production")]
        public bool Production { get; set; }

        [JsonProperty("hostName")]
        public string HostName { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset carried in the server date text.
        /// </summary>
        [JsonProperty("serverDate")]
        public DateTimeOffset ServerDate { get; set; }
    }
}
