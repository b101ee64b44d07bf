/*
 * Reads a broadcast-local flag from a request header of the current WCF web request, defaulting to
 * true when there is no web context or the header is empty.
 */
namespace Renrotec.Common.Utils
{
    using Exceptions.Resources;
    using System;
    using System.ServiceModel.Web;


    public static class MessageUtils
    {
        public static bool GetBroadcastLocalMessage()
        {
            var isIntraStore = true;
            if (WebOperationContext.Current != null)
            {
                var isIntraStoreStr = WebOperationContext.Current.IncomingRequest.Headers[CommonResource.HTTP_Header_X_Broadcast_RENROTEC_Message_Local];
                if (!string.IsNullOrEmpty(isIntraStoreStr))
                {
                    // Convert.ToBoolean accepts only "true" or "false" in any case, so other text
                    // such as "yes" throws FormatException.
                    isIntraStore = Convert.ToBoolean(isIntraStoreStr);
                }
            }

            return isIntraStore;
        }
    }
}
