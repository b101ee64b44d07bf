using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renrotec.Common.Utilities
{
    public static class Network
    {
        /// <summary>
        /// The address of the client that sent the current WCF request; empty when the channel
        /// does not report one.
        /// </summary>
        public static string GetRemoteIpAddress(OperationContext context)
        {
            object property;
            if (context != null && context.IncomingMessageProperties != null
                && context.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name, out property))
            {
                var endpoint = property as RemoteEndpointMessageProperty;
                if (endpoint != null)
                {
                    return endpoint.Address;
                }
            }
            return string.Empty;
        }
    }
}
