using System;
using System.IO;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace Renrotec.WebServices.WCF
{
    /// <summary>
    /// Carries the raw bodies of the /json endpoints that ServiceHostFactory builds (every body read as Raw, JSON
    /// read and written by its Newtonsoft formatter) as WCF does on Windows, where a raw body reaches the formatter as
    /// &lt;Binary&gt;base64&lt;/Binary&gt; and a raw reply written so is sent as its bytes. Mono's WCF keeps a raw body
    /// as the stream of its own RawMessage, and sends only such a message as raw.
    /// </summary>
    internal class RawJsonBodyFormatter : IDispatchMessageFormatter
    {
        private static readonly Type MonoRawMessage = typeof(WebHttpBehavior).Assembly.GetType("System.ServiceModel.Dispatcher.WebMessageFormatter+RawMessage");
        private readonly IDispatchMessageFormatter _formatter;

        private RawJsonBodyFormatter(IDispatchMessageFormatter formatter)
        {
            _formatter = formatter;
        }

        /// <summary>The endpoint behavior that puts it around each operation's formatter (after webHttp's).</summary>
        public class Bodies : IEndpointBehavior
        {
            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                if (MonoRawMessage != null)
                    foreach (var operation in endpointDispatcher.DispatchRuntime.Operations)
                        operation.Formatter = new RawJsonBodyFormatter(operation.Formatter);
            }

            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }
            public void Validate(ServiceEndpoint endpoint) { }
        }

        public void DeserializeRequest(Message message, object[] parameters)
        {
            if (message.GetType() == MonoRawMessage)
            {
                var body = new MemoryStream();
                ((Stream)MonoRawMessage.GetProperty("Stream").GetValue(message)).CopyTo(body);
                var binary = Message.CreateMessage(message.Version, message.Headers.Action, new BinaryBody(body.ToArray()));
                binary.Headers.CopyHeadersFrom(message);
                binary.Properties.CopyProperties(message.Properties);
                message = binary;
            }
            _formatter.DeserializeRequest(message, parameters);
        }

        public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
        {
            var reply = _formatter.SerializeReply(messageVersion, parameters, result);
            var format = reply.Properties.ContainsKey(WebBodyFormatMessageProperty.Name) ? (WebBodyFormatMessageProperty)reply.Properties[WebBodyFormatMessageProperty.Name] : null;
            if (format?.Format != WebContentFormat.Raw || reply.GetType() == MonoRawMessage)
                return reply;
            var reader = reply.GetReaderAtBodyContents();
            reader.ReadStartElement("Binary");
            var raw = (Message)Activator.CreateInstance(MonoRawMessage, new object[] { new MemoryStream(reader.ReadContentAsBase64()) });
            raw.Properties.CopyProperties(reply.Properties);
            return raw;
        }

        private class BinaryBody : BodyWriter
        {
            private readonly byte[] _bytes;

            public BinaryBody(byte[] bytes) : base(true)
            {
                _bytes = bytes;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement("Binary");
                writer.WriteBase64(_bytes, 0, _bytes.Length);
                writer.WriteEndElement();
            }
        }
    }
}
