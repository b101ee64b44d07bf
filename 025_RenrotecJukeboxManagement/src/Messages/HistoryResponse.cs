/*
 * Deserialization shape for a history reply: an outer response object wraps an integer status and
 * a list of Track entries, each read under Track's own JSON keys.
 */
using System;
using Renrotec.Common.Exceptions;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renrotec.JukeboxManagement.Messages
{
    internal sealed class HistoryResponse
    {
        public Response response { get; set; }

        internal sealed class Response
        {
            public StatusInt status { get; set; }

            /// <summary>
            /// List of Stream history details. Object: stream_history_details
            /// </summary>
            public List<Track> history { get; set; }
        }
    }
}
