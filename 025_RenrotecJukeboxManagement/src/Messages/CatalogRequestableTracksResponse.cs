using Renrotec.Common.Exceptions;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    /// <summary>
    /// Envelope for the requestable-track catalog; a missing check number or unknown id shows up as
    /// a failure in status.
    /// </summary>
    internal sealed class CatalogRequestableTracksResponse
    {
        /// <summary>
        /// Names here are bound by default name matching, so they must match the service's keys
        /// exactly.
        /// </summary>
        public Response response { get; set; }

        internal sealed class Response
        {
            /// <summary>
            /// Contains details of the messages like no match for the requested id if check_number not sent also show failure in this status.
            /// See object : status_int
            /// </summary>
            public StatusInt status { get; set; }

            /// <summary>
            /// List of Request catalog details (See object:)
            /// request_catalog is an
            /// array with 3 elements: artist ID, album ID, track ID
            /// e.g. [1][0][0]
            /// data requested with same id ignored.
            /// </summary>
            public List<Track> request_catalog { get; set; }
        }
    }
}
