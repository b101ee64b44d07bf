using Renrotec.Common.Exceptions;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    /// <summary>
    /// Envelope for the request queue; the first entry is the next track to play.
    /// </summary>
    internal sealed class RequestQueueResponse
    {
        public Response response { get; set; }

        internal sealed class Response
        {
            public StatusInt status { get; set; }

            /// <summary>
            /// Holds track in the request queue. The first track object in this array is the next track slated to play.
            /// If the queue is empty this will show the message "Queue is Empty". object: requeset_queue_details.
            /// </summary>
            public List<Track> request_queue { get; set; }
        }
    }
}
