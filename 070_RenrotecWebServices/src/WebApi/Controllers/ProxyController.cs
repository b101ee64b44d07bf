/*
 * Forwards a request to the absolute URL given in the query, copying the incoming method and
 * headers, and returns the remote response. The Host header is rewritten to the target's host, and
 * the Connection, Keep-Alive and Server response headers are dropped. A failed send surfaces as a
 * 500 through the returned task.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Http;
using log4net;

namespace Renrotec.WebServices.WebApi.Controllers
{
    public sealed class ProxyController : ApiController
    {
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Task<HttpResponseMessage> Get(string url)
        {
            var httpHeaders = Request.Headers;
            // A new HttpClient is created per call, with a 10-second limit on the forwarded
            // request.
            var httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            var httpRequestMessage = new HttpRequestMessage(Request.Method, url);
            foreach (var header in httpHeaders)
            {
                if (header.Key == "Host")
                {
                    // The Host header comes from the target URI rather than from the incoming
                    // request. HostAndPort includes the scheme's default port when none is given,
                    // so a plain http target yields host:80.
                    httpRequestMessage.Headers.Add("Host",
                        httpRequestMessage.RequestUri.GetComponents(UriComponents.HostAndPort, UriFormat.Unescaped));
                }
                else
                    httpRequestMessage.Headers.Add(header.Key, header.Value);
            }

            var httpResponseTask = httpClient
                .SendAsync(httpRequestMessage)
                .ContinueWith(task =>
                {
                    // Throwing HttpResponseException inside the continuation faults the returned
                    // task, which Web API turns into a 500 response.
                    if (task.IsFaulted)
                    {
                        Log.Error("SendAsync task faulted");
                        Log.Error(task.Exception);
                        throw new HttpResponseException(HttpStatusCode.InternalServerError);
                    }

                    var httpResponse = task.Result;
                    // These headers describe the connection to the remote server, so they are
                    // removed before the response is relayed to the caller.
                    httpResponse.Headers.Remove("Connection");
                    httpResponse.Headers.Remove("Keep-Alive");
                    httpResponse.Headers.Remove("Server");
                    return httpResponse;
                });

            return httpResponseTask;
        }
    }
}
