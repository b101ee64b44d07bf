using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using log4net;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using System.ServiceModel.Web;
using Renrotec.Common.WCF;

namespace Renrotec.Common.WCF
{
    public class ServiceMessageInspector : IDispatchMessageInspector
    {
        private static readonly ILog WCFLog = LogManager.GetLogger("WCFLog");
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string NSOE_DEVICEID_HEADER = "X-NSOE-DeviceId";
        private const string NSOE_USERID_HEADER = "X-NSOE-UserId";

        /// <summary>
        /// Request message inspector
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <param name="instanceContext"></param>
        /// <returns></returns>
        public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
        {
            if (!ApplicationSettings.WCFMethodLoggingEnabled) return null;

            var operationContext = OperationContext.Current;

            // Only log if the caller is not a UDP type BCR scanner
            if (operationContext == null
                || operationContext.RequestContext == null
                || operationContext.RequestContext.RequestMessage == null
                || operationContext.IncomingMessageProperties.Via.Scheme == "soap.udp")
                return null;
            try
            {
                var webContext = WebOperationContext.Current;

                if (webContext != null)
                {
                    log4net.LogicalThreadContext.Properties["DeviceId"] = GetHeaderGuidOrDefault(webContext, NSOE_DEVICEID_HEADER);
                    log4net.LogicalThreadContext.Properties["UserId"] = GetHeaderGuidOrDefault(webContext, NSOE_USERID_HEADER);
                    log4net.LogicalThreadContext.Properties["UserAgent"] = webContext.IncomingRequest.UserAgent;
                    log4net.LogicalThreadContext.Properties["MethodName"] = GetMethodName(webContext);
                }
                else
                {
                    log4net.LogicalThreadContext.Properties["DeviceId"] = Guid.Empty;
                    log4net.LogicalThreadContext.Properties["UserId"] = Guid.Empty;
                    log4net.LogicalThreadContext.Properties["UserAgent"] = "";
                    log4net.LogicalThreadContext.Properties["MethodName"] = "";
                }

                var messageString = operationContext.RequestContext.RequestMessage.ToString();
                var requestMessage = messageString;

                if (messageString.Contains("<Binary>"))
                {
                    requestMessage = Encoding.UTF8.GetString(Convert.FromBase64String(messageString.Substring(8, requestMessage.Length - 17)));
                }

                Guid? sessionId = null;
                Guid? locationId = null;

                if (!string.IsNullOrEmpty(requestMessage))
                {
                    if (requestMessage.StartsWith("<s:Envelope"))
                    {
                        var requestDoc = !string.IsNullOrEmpty(requestMessage) ? XElement.Parse(requestMessage) : null;
                        sessionId = ParseMessageForGuidParameter(requestDoc, "sessionId");
                        locationId = ParseMessageForGuidParameter(requestDoc, "locationId");
                    }
                    else
                    {
                        var jsonObject = JToken.Parse(requestMessage);
                        if (jsonObject != null)
                        {
                            sessionId = ParseMessageForGuidParameter(jsonObject, "sessionId");
                            locationId = ParseMessageForGuidParameter(jsonObject, "locationId");
                        }
                    }
                }

                log4net.LogicalThreadContext.Properties["SessionId"] = sessionId;
                log4net.LogicalThreadContext.Properties["LocationId"] = locationId;
                
                log4net.LogicalThreadContext.Properties["IPAddress"] = Utilities.Network.GetRemoteIpAddress(operationContext).ToString();

                WCFLog.Debug(requestMessage);
            }
            catch (Exception ex)
            {
                Log.Error("WCF Message Inspector Error", ex);
            }
            return null;
        }

        /// <summary>
        /// Response message inspector
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
        {

        }

        private Guid GetHeaderGuidOrDefault(WebOperationContext context, string headerName)
        {
            Guid headerValue;

            if (Guid.TryParse(context.IncomingRequest.Headers.Get(headerName), out headerValue))
                return headerValue;
            else
                return Guid.Empty;
        }

        private Guid? ParseMessageForGuidParameter(XElement requestDoc, string paramName)
        {
            var result = ParseMessageForParameter(requestDoc, paramName);
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            Guid guid;
            if (Guid.TryParse(result, out guid))
            {
                return guid;
            }

            return Guid.Empty;
        }
        private Guid? ParseMessageForGuidParameter(JToken jsonObject, string paramName)
        {
            Guid outGuid;
            var output = jsonObject[paramName];
            if (output != null && output.Type == JTokenType.String)
            {
                if (Guid.TryParse(output.ToString(), out outGuid))
                    return outGuid;
            }
           
            return null;
        }

        private string ParseMessageForParameter(XElement requestDoc, string paramName)
        {
            if (requestDoc == null) return string.Empty;
            var matchelement = requestDoc.Elements()
                .FirstOrDefault(e => e.Name.LocalName.ToLower() == paramName.ToLower());

            if (matchelement != null)
            {
                return matchelement.Value;
            }
            return string.Empty;
        }

        private string GetMethodName(WebOperationContext context)
        {
            if (context.IncomingRequest.UriTemplateMatch == null)
                return "{ See RawHeader }";
            return context.IncomingRequest.UriTemplateMatch.RequestUri.LocalPath;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceMessageInspectorBehavior : Attribute, IServiceBehavior
    {
        #region IServiceBehavior Members

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            for (int i = 0; i < serviceHostBase.ChannelDispatchers.Count; i++)
            {
                ChannelDispatcher cd = serviceHostBase.ChannelDispatchers[i] as ChannelDispatcher;

                if (cd != null)
                {
                    foreach (EndpointDispatcher ed in cd.Endpoints)
                    {
                        ServiceMessageInspector myMessageDispatchInspector = new ServiceMessageInspector();
                        ed.DispatchRuntime.MessageInspectors.Add(myMessageDispatchInspector);
                    }

                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        #endregion
    }
}
