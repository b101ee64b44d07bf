using Renrotec.Common.Exceptions;

namespace Renrotec.JukeboxManagement.Messages
{
    /// <summary>
    /// Reply to a track request; queue_id is nullable because a null value marks failure.
    /// </summary>
    internal sealed class RequestCreateResponse
    {
        public Response response { get; set; }

        internal sealed class Response
        {
            public StatusInt status { get; set; }

            /// <summary>
            /// Request queue ID to indentifies song in the request queue. used by the client app to remove song from the queue.
            /// being null indicates a failure.
            /// </summary>
            public int? queue_id { get; set; }
        }
    }
}
