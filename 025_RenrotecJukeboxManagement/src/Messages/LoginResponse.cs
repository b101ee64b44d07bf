/*
 * Deserialization shape for a login reply. The status is a boolean here, unlike the integer status
 * of the other replies, and it comes with host and session ids.
 */
using Renrotec.Common.Exceptions;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    [JsonObject]
    internal sealed class LoginResponse
    {
        public Response response { get; set; }

        [JsonObject]
        public class Response
        {
            [JsonProperty("status")]
            public StatusBoolean Status { get; set; }

            [JsonProperty("host_id")]
            public string HostId { get; set; }

            [JsonProperty("session_id")]
            public string SessionId { get; set; }
        }
    }
}
