using Renrotec.Common.Exceptions;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    /// <summary>
    /// Envelope for the requestable-album catalog; property names are lowercase to match the JSON
    /// keys without attributes.
    /// </summary>
    internal sealed class CatalogRequestableAlbumsResponse
    {
        public Response response { get; set; }

        internal sealed class Response
        {
            public StatusInt status { get; set; }

            /// <summary>
            /// List of Request album catalog details. (object of type: album_details)
            /// </summary>
            public List<Album> request_catalog { get; set; }
        }
    }
}
