// Stand-in for Owin.WebApiAppBuilderExtensions (Microsoft.AspNet.WebApi.Owin): runs a Web API HttpServer inside the OWIN pipeline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Hosting;
using System.Web.Http.Routing;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Owin
{
    public static class WebApiAppBuilderExtensions
    {
        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
        {
            if (builder == null) throw new ArgumentNullException("builder");
            if (configuration == null) throw new ArgumentNullException("configuration");
            var invoker = new HttpMessageInvoker(new HttpServer(configuration), true);
            return builder.Use(new Func<AppFunc, AppFunc>(next => env => Invoke(env, next, invoker, configuration)));
        }

        /// <summary>
        /// A request that matches no route goes on to the next middleware, as in the Katana adapter.
        /// </summary>
        private static async Task Invoke(IDictionary<string, object> env, AppFunc next, HttpMessageInvoker invoker, HttpConfiguration configuration)
        {
            var requestHeaders = (IDictionary<string, string[]>)env["owin.RequestHeaders"];
            string pathBase = (string)env["owin.RequestPathBase"];
            string query = (string)env["owin.RequestQueryString"];
            string[] hostValues;
            string host = requestHeaders.TryGetValue("Host", out hostValues) && hostValues.Length > 0
                ? hostValues[0]
                : (string)env["server.LocalIpAddress"] + ":" + (string)env["server.LocalPort"];
            var uri = new Uri((string)env["owin.RequestScheme"] + "://" + host + pathBase + (string)env["owin.RequestPath"]
                + (string.IsNullOrEmpty(query) ? string.Empty : "?" + query));

            using (var request = new HttpRequestMessage(new HttpMethod((string)env["owin.RequestMethod"]), uri))
            {
                request.Content = new StreamContent((Stream)env["owin.RequestBody"]);
                foreach (var header in requestHeaders)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                object isLocal;
                request.Properties["MS_OwinEnvironment"] = env;
                // The context gets no Principal or client certificate, so controllers see no
                // authenticated user; the Katana adapter takes both from the OWIN environment.
                request.SetRequestContext(new HttpRequestContext
                {
                    Configuration = configuration,
                    VirtualPathRoot = string.IsNullOrEmpty(pathBase) ? "/" : pathBase,
                    IsLocal = env.TryGetValue("server.IsLocal", out isLocal) && isLocal is bool && (bool)isLocal,
                    Url = new UrlHelper(request)
                });

                var cancelled = env.ContainsKey("owin.CallCancelled") ? (CancellationToken)env["owin.CallCancelled"] : CancellationToken.None;
                // An exception thrown by the Web API pipeline reaches the host unchanged here,
                // whereas the Katana adapter hands it to the configured exception logger and
                // handler and can answer with status 500.
                using (HttpResponseMessage response = await invoker.SendAsync(request, cancelled))
                {
                    if (response.StatusCode == HttpStatusCode.NotFound && request.Properties.ContainsKey(HttpPropertyKeys.NoRouteMatched))
                    {
                        await next(env);
                        return;
                    }

                    var responseHeaders = (IDictionary<string, string[]>)env["owin.ResponseHeaders"];
                    env["owin.ResponseStatusCode"] = (int)response.StatusCode;
                    env["owin.ResponseReasonPhrase"] = response.ReasonPhrase;
                    foreach (var header in response.Headers)
                    {
                        responseHeaders[header.Key] = header.Value.ToArray();
                    }
                    if (response.Content != null)
                    {
                        foreach (var header in response.Content.Headers)
                        {
                            responseHeaders[header.Key] = header.Value.ToArray();
                        }
                        await response.Content.CopyToAsync((Stream)env["owin.ResponseBody"]);
                    }
                }
            }
        }
    }
}
