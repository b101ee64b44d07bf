// Stand-in for Microsoft.Owin.Hosting.WebApp: starts an OWIN application on an HttpListener at the given url.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Owin;
using Owin.Builder;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        /// <summary>
        /// Creates TStartup, calls its Configuration(IAppBuilder) and serves the built pipeline at url
        /// (an HttpListener prefix such as http://+:8080/WebAdmin/) until the result is disposed.
        /// </summary>
        public static IDisposable Start<TStartup>(string url)
        {
            var configuration = typeof(TStartup).GetMethod("Configuration", new[] { typeof(IAppBuilder) });
            if (configuration == null)
            {
                throw new EntryPointNotFoundException("No Configuration(IAppBuilder) method on " + typeof(TStartup).FullName);
            }
            var builder = new AppBuilder();
            // The whole url goes under a single url key here, while the library host splits each
            // address into scheme, host, port and path entries.
            builder.Properties["host.Addresses"] = new List<IDictionary<string, object>> { new Dictionary<string, object> { { "url", url } } };
            configuration.Invoke(configuration.IsStatic ? null : Activator.CreateInstance(typeof(TStartup)), new object[] { builder });
            var app = (AppFunc)builder.Build(typeof(AppFunc));

            var server = new ListenerServer(url, app);
            server.Start();
            return server;
        }

        private sealed class ListenerServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly CancellationTokenSource _stopping = new CancellationTokenSource();
            private readonly AppFunc _app;
            private readonly string _pathBase;

            public ListenerServer(string url, AppFunc app)
            {
                _app = app;
                string prefix = url.EndsWith("/", StringComparison.Ordinal) ? url : url + "/";
                _listener.Prefixes.Add(prefix);
                int hostStart = prefix.IndexOf("://", StringComparison.Ordinal) + 3;
                int pathStart = prefix.IndexOf('/', hostStart);
                _pathBase = prefix.Substring(pathStart).TrimEnd('/');
            }

            public void Start()
            {
                _listener.Start();
                Task.Run(AcceptLoop);
            }

            private async Task AcceptLoop()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception) when (!_listener.IsListening)
                    {
                        return;
                    }
                    catch (HttpListenerException e)
                    {
                        Trace.TraceError("OWIN listener: " + e);
                        continue;
                    }
                    var ignored = Task.Run(() => Handle(context));
                }
            }

            private async Task Handle(HttpListenerContext context)
            {
                var request = context.Request;
                var response = context.Response;
                try
                {
                    string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
                    if (path.StartsWith(_pathBase, StringComparison.OrdinalIgnoreCase))
                    {
                        path = path.Substring(_pathBase.Length);
                    }
                    var requestHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                    foreach (string key in request.Headers.AllKeys)
                    {
                        requestHeaders[key] = request.Headers.GetValues(key);
                    }
                    var responseHeaders = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                    // The response body is buffered in memory and sent only after the whole
                    // pipeline has finished, unlike the library's HttpListener host, which streams
                    // what is written as it goes.
                    var body = new MemoryStream();
                    var env = new Dictionary<string, object>(StringComparer.Ordinal)
                    {
                        { "owin.Version", "1.0" },
                        { "owin.CallCancelled", _stopping.Token },
                        { "owin.RequestMethod", request.HttpMethod },
                        { "owin.RequestScheme", request.Url.Scheme },
                        { "owin.RequestPathBase", _pathBase },
                        { "owin.RequestPath", path },
                        { "owin.RequestQueryString", request.Url.Query.TrimStart('?') },
                        { "owin.RequestProtocol", "HTTP/" + request.ProtocolVersion },
                        { "owin.RequestHeaders", requestHeaders },
                        { "owin.RequestBody", request.InputStream },
                        { "owin.ResponseHeaders", responseHeaders },
                        { "owin.ResponseBody", body },
                        { "owin.ResponseStatusCode", 200 },
                        { "server.RemoteIpAddress", request.RemoteEndPoint.Address.ToString() },
                        { "server.RemotePort", request.RemoteEndPoint.Port.ToString() },
                        { "server.LocalIpAddress", request.LocalEndPoint.Address.ToString() },
                        { "server.LocalPort", request.LocalEndPoint.Port.ToString() },
                        { "server.IsLocal", request.IsLocal }
                    };

                    await _app(env);

                    response.StatusCode = (int)env["owin.ResponseStatusCode"];
                    object reason;
                    if (env.TryGetValue("owin.ResponseReasonPhrase", out reason) && reason != null)
                    {
                        response.StatusDescription = (string)reason;
                    }
                    foreach (var header in responseHeaders)
                    {
                        if (header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)
                            || header.Key.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
                            || header.Key.Equals("Connection", StringComparison.OrdinalIgnoreCase)
                            || header.Key.Equals("Keep-Alive", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            response.ContentType = string.Join(", ", header.Value);
                            continue;
                        }
                        foreach (string value in header.Value)
                        {
                            response.Headers.Add(header.Key, value);
                        }
                    }
                    response.ContentLength64 = body.Length;
                    if (body.Length > 0)
                    {
                        body.Position = 0;
                        await body.CopyToAsync(response.OutputStream);
                    }
                    response.Close();
                }
                catch (Exception e)
                {
                    Trace.TraceError("OWIN request " + request.Url + " failed: " + e);
                    try
                    {
                        response.StatusCode = 500;
                        response.Close();
                    }
                    catch (Exception)
                    {
                        response.Abort();
                    }
                }
            }

            public void Dispose()
            {
                _stopping.Cancel();
                _listener.Stop();
                _listener.Close();
            }
        }
    }
}
