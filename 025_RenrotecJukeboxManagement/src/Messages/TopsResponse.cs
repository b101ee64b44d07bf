using Renrotec.Common.Exceptions;
using System.Collections.Generic;

namespace Renrotec.JukeboxManagement.Messages
{
    /// <summary>
    /// Envelope for top-requested lists; T is the element type, such as Artist or Track.
    /// </summary>
    internal sealed class TopsResponse<T>
    {
        public Response<T> response { get; set; }

        /// <summary>
        /// The nested generic parameter is named T1 so it does not hide the outer T.
        /// </summary>
        internal sealed class Response<T1>
        {
            public StatusInt status { get; set; }

            /// <summary>
            /// List of last 10 mp3s and albums with request count, artist ID, artist name, album ID, album name, artist image, album name
            /// and request times, albums include album cover image names
            /// </summary>
            public List<T1> tops { get; set; }
        }
    }
}
