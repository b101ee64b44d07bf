using System;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Web;
using System.Xml.Linq;

namespace Renrotec.WebServices.WCF
{
    /// <summary>
    /// Reads the arguments of a wrapped JSON request ({"name": value, ...}) member by member, as WCF does on Windows
    /// (Mono's webHttp formatter reads one member only); an argument the body lacks comes from the query string.
    /// Replies go through the webHttp formatter it wraps.
    /// </summary>
    internal class WrappedJsonRequestFormatter : IDispatchMessageFormatter
    {
        private readonly IDispatchMessageFormatter _formatter;
        private readonly MessagePartDescriptionCollection _parts;

        private WrappedJsonRequestFormatter(IDispatchMessageFormatter formatter, MessagePartDescriptionCollection parts)
        {
            _formatter = formatter;
            _parts = parts;
        }

        /// <summary>
        /// Has each webHttp endpoint of the service read its wrapped requests so (applied after webHttp's own formatters);
        /// not the raw ones of ServiceHostFactory, whose Newtonsoft formatter reads every argument (RawJsonBodyFormatter).
        /// </summary>
        public static void AddTo(ServiceDescription service)
        {
            foreach (var endpoint in service.Endpoints.Where(e => e.Behaviors.Find<WebHttpBehavior>() != null && e.Behaviors.Find<Requests>() == null && e.Behaviors.Find<RawJsonBodyFormatter.Bodies>() == null))
                endpoint.Behaviors.Add(new Requests());
        }

        private class Requests : IEndpointBehavior
        {
            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                foreach (var operation in endpoint.Contract.Operations)
                {
                    var style = operation.Behaviors.Find<WebInvokeAttribute>()?.BodyStyle;
                    var dispatch = endpointDispatcher.DispatchRuntime.Operations[operation.Name];
                    if ((style == WebMessageBodyStyle.Wrapped || style == WebMessageBodyStyle.WrappedRequest) && dispatch?.Formatter != null)
                        dispatch.Formatter = new WrappedJsonRequestFormatter(dispatch.Formatter, operation.Messages[0].Body.Parts);
                }
            }

            public void AddBindingParameters(ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters) { }
            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }
            public void Validate(ServiceEndpoint endpoint) { }
        }

        public void DeserializeRequest(Message message, object[] parameters)
        {
            var buffer = message.CreateBufferedCopy(int.MaxValue);
            var copy = buffer.CreateMessage();
            var body = copy.IsEmpty ? null : XElement.Load(copy.GetReaderAtBodyContents());
            if (body == null || !body.HasElements)
            {
                // Arguments in the query string only: Mono's formatter binds them.
                _formatter.DeserializeRequest(buffer.CreateMessage(), parameters);
                return;
            }
            var http = message.Properties.ContainsKey(HttpRequestMessageProperty.Name) ? (HttpRequestMessageProperty)message.Properties[HttpRequestMessageProperty.Name] : null;
            var query = HttpUtility.ParseQueryString(http?.QueryString ?? "");
            var converter = new QueryStringConverter();
            foreach (var part in _parts)
            {
                var member = body.Element(part.Name);
                var type = Nullable.GetUnderlyingType(part.Type) ?? part.Type;
                if (member != null)
                    parameters[part.Index] = new DataContractJsonSerializer(part.Type, part.Name).ReadObject(member.CreateReader());
                else if (query[part.Name] != null && converter.CanConvert(type))
                    parameters[part.Index] = converter.ConvertStringToValue(query[part.Name], type);
                else
                    parameters[part.Index] = part.Type.IsValueType ? Activator.CreateInstance(part.Type) : null;
            }
        }

        public Message SerializeReply(System.ServiceModel.Channels.MessageVersion messageVersion, object[] parameters, object result)
        {
            return _formatter.SerializeReply(messageVersion, parameters, result);
        }
    }
}
