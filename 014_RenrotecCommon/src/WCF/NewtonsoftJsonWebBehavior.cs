using System.ServiceModel.Description;
using System.Linq;

namespace Renrotec.Common.WCF
{
    class NewtonsoftJsonWebBehavior : WebHttpBehavior
    {
        protected override System.ServiceModel.Dispatcher.IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            // replace the message from in the request with the Newtonsoft message formatter
            var baseFormatter = base.GetRequestDispatchFormatter(operationDescription, endpoint);
            return new NewtonsoftJsonDispatchFormatter(operationDescription, baseFormatter);
        }

        protected override System.ServiceModel.Dispatcher.IDispatchMessageFormatter GetReplyDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            // replace the message reply from within the service with the Newtonsoft message formatter
            var baseFormatter = base.GetReplyDispatchFormatter(operationDescription, endpoint);
            return new NewtonsoftJsonDispatchFormatter(operationDescription, baseFormatter);
        }
    }
}
