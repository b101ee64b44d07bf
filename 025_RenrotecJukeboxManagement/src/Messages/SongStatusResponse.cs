/*
 * Deserialization shape for a reply that carries only an integer status inside its response
 * object.
 */
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    [JsonObject]
    internal sealed class SongStatusResponse
    {
        public Response response { get; set; }
        
        public class Response
        {
            public StatusInt status { get; set; }
        }
    }
}
