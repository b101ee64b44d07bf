/*
 * Sends GET and POST requests to the iJukebox service through one RestSharp client and returns the
 * body deserialized with Json.NET into the caller's response type. Get and Post resolve the host
 * id against a base URI, attach query parameters or a JSON body, and pass the request to Request.
 * Request sets the client's base URL, runs the request, and parses the raw content itself when
 * RestSharp produced no data. Failures are logged and come back to the caller as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using log4net;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;

namespace Renrotec.JukeboxManagement
{
    internal sealed class RestRunner
    {
        private static ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Thirty seconds per request, applied to the shared client in the constructor.
        /// </summary>
        private const int TIMEOUT_MILLISECONDS = 30000;
        private RestClient restClient = new RestClient();

        public RestRunner()
        {
            restClient.Timeout = TIMEOUT_MILLISECONDS;
            // Registers Json.NET for JSON responses; Request forces the content type so this
            // handler is chosen even when the server labels its body otherwise.
            restClient.AddHandler("application/json", new JsonNetDeserializer());
        }

        public TResponse Get<TResponse>(Uri baseUri, string hostId, string resource, Dictionary<string, string> parameters) where TResponse : class, new()
        {
            // This is relative resolution, so the trailing slash matters: a base path api/ with
            // host id abc gives api/abc, but a base path api without the slash gives just abc.
            baseUri = new Uri(baseUri, hostId);
            var request = new RestRequest
            {
                Resource = resource,
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            if (parameters != null)
            {
                // On a GET these become query-string parameters; a null dictionary simply sends
                // none.
                foreach (var parameter in parameters)
                {
                    request.AddParameter(parameter.Key, parameter.Value);
                }
            }

            return Request<TResponse>(baseUri, request);
        }

        public TResponse Post<TResponse>(Uri baseUri, string hostId, string resource, object requestBody) where TResponse : class, new()
        {
            baseUri = new Uri(baseUri, hostId);
            var request = new RestRequest
            {
                Resource = resource,
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            // A serialization error is logged and reported as a null result without sending
            // anything.
            if (requestBody != null)
            {
                try
                {
                    var json = JsonConvert.SerializeObject(requestBody);
                    request.AddParameter("application/json", json, ParameterType.RequestBody);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    return null;
                }
            }
            return Request<TResponse>(baseUri, request);
        }

        /// <summary>
        /// Plugs Json.NET into RestSharp; the three properties exist only to satisfy IDeserializer
        /// and are not read here.
        /// </summary>
        private class JsonNetDeserializer : IDeserializer
        {
            public string DateFormat { get; set; }
            public string Namespace { get; set; }
            public string RootElement { get; set; }

            public T Deserialize<T>(IRestResponse response)
            {
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
        }

        private TResponse Request<TResponse>(Uri baseUri, RestRequest request) where TResponse : class, new()
        {
            // BaseUrl is state on the single client instance and is overwritten on every call.
            restClient.BaseUrl = baseUri;
            try
            {
                request.OnBeforeDeserialization = resp =>
                {
                    //set content type to JSON, unless the request timed out.
                    if (resp.ResponseStatus != ResponseStatus.TimedOut)
                        resp.ContentType = "application/json";
                };
                Log.InfoFormat("Sending Jukebox request to {0}, Resource = {1}, Parameters = {2}", baseUri, request.Resource, string.Join(",", request.Parameters.Select(p => p.Name)));
                var response = restClient.Execute<TResponse>(request);
                // Both Completed and Error statuses still try to parse the body; timeouts and
                // every other status are logged and fail.
                if (response.ResponseStatus == ResponseStatus.Completed || response.ResponseStatus == ResponseStatus.Error)
                {
                    if (response.Data != null)
                    {
                        Log.DebugFormat("Response Content Length = {0}", response.Content.Length);
                        return response.Data;
                    }

                    // Used when RestSharp's own deserialization left Data null: parses the raw
                    // content directly with Json.NET.
                    try
                    {
                        return JsonConvert.DeserializeObject<TResponse>(response.Content);
                    }
                    catch (Exception e)
                    {
                        Log.ErrorFormat("Unable to parse response from iJukebox. Content: {0}", response.Content);
                        Log.Error(e);
                        throw new FaultException("Sorry, there was a problem accessing the jukebox.");
                    }
                }
                Log.ErrorFormat("Unable to contact iJukebox. ResponseStatus: {0}; ErrorMessage: {1}", response.ResponseStatus, response.ErrorMessage);
                throw new FaultException("Sorry, there was a problem accessing the jukebox.");
            }
            catch (Exception ex)
            {
                // Every exception from the try block ends here, including the FaultExceptions
                // thrown above, so the caller receives null after logging.
                Log.Error(ex);
                return null;
            }
        }
    }
}
