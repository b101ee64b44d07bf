using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Log = log4net.LogManager;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace Renrotec.Common.WCF
{
    class NewtonsoftJsonDispatchFormatter : IDispatchMessageFormatter
    {
        readonly static ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        static readonly JToken NullToken = JToken.Parse("null");

        private readonly IDispatchMessageFormatter _baseFormatter;
        private readonly OperationDescription _operation;
        private readonly Dictionary<string, int> _parameterNames;
        private readonly JsonSerializer _serializer;
        private readonly string _resultPropertyName;
        private static readonly byte[] VOID_RETURN_VALUE = Encoding.UTF8.GetBytes("{}");
        // Loops are cut as _serializer does, but without its $id/$ref metadata in replies.
        private static readonly JsonSerializer ResultSerializer = new JsonSerializer { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

        public NewtonsoftJsonDispatchFormatter(OperationDescription operation,
            IDispatchMessageFormatter baseFormatter)
        {
            _baseFormatter = baseFormatter;
            _operation = operation;
            _serializer = new JsonSerializer()
            {
                DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore

            };
            _resultPropertyName = _operation.Name + "Result";
            _parameterNames = new Dictionary<string, int>();
            for (int i = 0, ii = operation.Messages[0].Body.Parts.Count; i < ii; ++i)
            {
                _parameterNames.Add(operation.Messages[0].Body.Parts[i].Name, i);
            }
        }

        public void DeserializeRequest(System.ServiceModel.Channels.Message message, object[] parameters)
        {
            if (_parameterNames.Count == 0)
                return;

           // Object property
            object bodyFormatProperty;
            if (!message.Properties.TryGetValue("WebBodyFormatMessageProperty", out bodyFormatProperty) ||
                (bodyFormatProperty as WebBodyFormatMessageProperty).Format != WebContentFormat.Raw)
            {
                // if this isn't raw bodied, use the defualt formatter
                Log.DebugFormat("Using base message formatter. Operation name = {0}, bodyFormatProperty = {1}", _operation.Name, bodyFormatProperty);
                _baseFormatter.DeserializeRequest(message, parameters);
                return;
            }

            XmlDictionaryReader reader = message.GetReaderAtBodyContents();
            reader.ReadStartElement("Binary");
            using (var bodyStream = new MemoryStream(Convert.FromBase64String(reader.ReadContentAsString())))
            using (var sw = new StreamReader(bodyStream))
            using (var jsonReader = new JsonTextReader(sw))
            {
                jsonReader.Read();
                if (jsonReader.TokenType != JsonToken.StartObject)
                    throw new InvalidOperationException("Input needs to be wrapped in an object");
                jsonReader.Read();
                while (jsonReader.TokenType == JsonToken.PropertyName)
                {
                    var parameterName = jsonReader.Value as string;
                    jsonReader.Read();
                    if (_parameterNames.ContainsKey(parameterName))
                    {
                        int parameterIndex = _parameterNames[parameterName];
                        parameters[parameterIndex] = _serializer.Deserialize(jsonReader, _operation.Messages[0].Body.Parts[parameterIndex].Type);
                    }
                    else
                        jsonReader.Skip();
                    jsonReader.Read();
                }
            }
        }

        public System.ServiceModel.Channels.Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
        {
            bool isVoidReturnType;
            if (_operation.SyncMethod != null)
            {
                // Streaming in public synchronous methods is not supported. Handling it here to avoid
                // the scenario where user has not added the DataContractSerializerOperationBehavior
                // attribute with IgnoreExtensionDataObject property set to true
                // If user has applied the attribute, he/she will have to include 'StreamUsageAttribute' also
                // to make this work
                if (typeof(Stream).IsAssignableFrom(_operation.SyncMethod.ReturnType))
                {
                    Log.DebugFormat("Using base message formatter for synchronous method. Operation name = {0}", _operation.Name);
                    return _baseFormatter.SerializeReply(messageVersion, parameters, result);
                }

                isVoidReturnType = _operation.SyncMethod.ReturnType == typeof(void);
            }
            else if (_operation.TaskMethod != null)
            {
                var returnTypeArguments = _operation.TaskMethod.ReturnType.GetGenericArguments();
                // No support for streaming in async methods like streaming support in sync methods.
                // Currently there is way of specifying any attribute on the return type of a async
                // method
                if (returnTypeArguments.Any())
                    if (typeof(Stream).IsAssignableFrom(returnTypeArguments[0]))
                    {
                        Log.DebugFormat("Using base message formatter for async method. Operation name = {0}", _operation.Name);
                        return _baseFormatter.SerializeReply(messageVersion, parameters, result);
                    }

                isVoidReturnType = _operation.TaskMethod.ReturnType == typeof(Task);
            }
            else
            {
                Log.WarnFormat("Not sure of the return type, falling back to default message formatter. Operation name = {0}", _operation.Name);
                return _baseFormatter.SerializeReply(messageVersion, parameters, result);
            }

            var bytes = isVoidReturnType
                            ? CreateVoidReturningBody(messageVersion)
                            : CreateReturnTypeBody(messageVersion, result);


            Message replyMsg = Message.CreateMessage(messageVersion, _operation.Messages[1].Action, new RawBodyWriter(bytes));
            replyMsg.Properties.Add(
                "WebBodyFormatMessageProperty",
                new System.ServiceModel.Channels.WebBodyFormatMessageProperty(System.ServiceModel.Channels.WebContentFormat.Raw)
                );

            var respProp = new HttpResponseMessageProperty();
            respProp.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
            replyMsg.Properties.Add(HttpResponseMessageProperty.Name, respProp);
            return replyMsg;
           
        }
        private byte[] CreateReturnTypeBody(MessageVersion messageVersion, object result)
        {
            using (var mem = new MemoryStream())
            using (var sw = new StreamWriter(mem))
            using (var jsonWriter = new JsonTextWriter(sw))
            {
                jsonWriter.Formatting = Newtonsoft.Json.Formatting.Indented;
                var resultToken = result != null ? JToken.FromObject(result, ResultSerializer) : NullToken;
                var recomposedResult = new JObject(new JProperty(_resultPropertyName, resultToken));
                _serializer.Serialize(jsonWriter, recomposedResult);
                sw.Flush();
                return mem.ToArray();
            }
        }

        private byte[] CreateVoidReturningBody(MessageVersion messageVersion)
        {
            return VOID_RETURN_VALUE;
        }

        class RawBodyWriter : BodyWriter
        {
            byte[] _content;

            public RawBodyWriter(byte[] content)
                : base(true)
            {
                _content = content;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement("Binary");
                writer.WriteBase64(_content, 0, _content.Length);
                writer.WriteEndElement();
            }
        }
    }
}
