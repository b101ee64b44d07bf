using Renrotec.Common.Exceptions;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    /// <summary>
    /// Envelope for the requestable-artist catalog; property names mirror the JSON keys directly.
    /// </summary>
    internal sealed class CatalogRequestableArtistsResponse
    {
        public Response response { get; set; }

        internal sealed class Response
        {
            public StatusInt status { get; set; }

            /// <summary>
            /// List of Request Catalog details see object at: request_catalog_artist_list
            /// </summary>
            public List<Artist> request_catalog { get; set; }
        }
    }
}
