// Stand-in for Microsoft.AspNet.SignalR.HubException (SignalR 2 server): an error whose message is sent on to the hub caller.
using System;

namespace Microsoft.AspNet.SignalR
{
    [Serializable]
    public class HubException : Exception
    {
        public HubException()
        {
        }

        public HubException(string message)
            : base(message)
        {
        }

        public HubException(string message, object errorData)
            : base(message)
        {
            ErrorData = errorData;
        }

        public object ErrorData { get; private set; }
    }
}
