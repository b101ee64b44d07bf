// Stand-in for Owin.OwinExtensions.MapSignalR (SignalR 2 server): the /signalr endpoint for hub connections over long polling.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Owin
{
    public static class OwinExtensions
    {
        public static IAppBuilder MapSignalR(this IAppBuilder builder)
        {
            var endpoint = new HubEndpoint("/signalr");
            return builder.Use(new Func<AppFunc, AppFunc>(next => env => endpoint.Invoke(env, next)));
        }

        /// <summary>
        /// Negotiate, connect, poll, send, start, ping, abort and the hubs script, as the SignalR 2
        /// clients call them. The application declares no hubs, so every hub named by a client is
        /// refused with the server's own "could not be resolved" error.
        /// </summary>
        private sealed class HubEndpoint
        {
            private static readonly TimeSpan ConnectionTimeout = TimeSpan.FromSeconds(110);
            private static readonly TimeSpan DisconnectTimeout = TimeSpan.FromSeconds(30);

            private readonly string _path;
            private readonly ConcurrentDictionary<string, DateTime> _connections = new ConcurrentDictionary<string, DateTime>();
            private long _messageId;

            public HubEndpoint(string path)
            {
                _path = path;
            }

            public async Task Invoke(IDictionary<string, object> env, AppFunc next)
            {
                string path = (string)env["owin.RequestPath"];
                if (!path.StartsWith(_path, StringComparison.OrdinalIgnoreCase)
                    || (path.Length > _path.Length && path[_path.Length] != '/'))
                {
                    await next(env);
                    return;
                }
                string action = path.Substring(_path.Length).Trim('/').ToLowerInvariant();
                var query = ParseForm((string)env["owin.RequestQueryString"]);
                var cancel = env.ContainsKey("owin.CallCancelled") ? (CancellationToken)env["owin.CallCancelled"] : CancellationToken.None;
                string baseUrl = (string)env["owin.RequestPathBase"] + _path;

                if (action == "hubs" || action == "js")
                {
                    await Write(env, 200, "application/javascript; charset=UTF-8", HubsScript(baseUrl));
                    return;
                }

                string hubError = UnresolvedHub(query);
                if (hubError != null)
                {
                    await Write(env, 500, "text/plain", hubError);
                    return;
                }

                if (action == "negotiate")
                {
                    ForgetIdleConnections();
                    string connectionId = Guid.NewGuid().ToString("D");
                    _connections[connectionId] = DateTime.UtcNow;
                    string protocol;
                    // The connection token handed out is the bare connection id, whereas SignalR 2
                    // hands out a protected token that also carries the user name; the timeouts
                    // sent here are fixed in this stub, not read from any configuration.
                    await WriteJson(env, new JObject
                    {
                        { "Url", baseUrl },
                        { "ConnectionToken", connectionId },
                        { "ConnectionId", connectionId },
                        { "KeepAliveTimeout", 20.0 },
                        { "DisconnectTimeout", DisconnectTimeout.TotalSeconds },
                        { "ConnectionTimeout", ConnectionTimeout.TotalSeconds },
                        { "TryWebSockets", false },
                        { "ProtocolVersion", query.TryGetValue("clientProtocol", out protocol) ? protocol : "1.5" },
                        { "TransportConnectTimeout", 5.0 },
                        { "LongPollDelay", 0.0 }
                    });
                    return;
                }

                string token;
                if (!query.TryGetValue("connectionToken", out token) || !_connections.ContainsKey(token))
                {
                    await Write(env, 400, "text/plain", "The connection id is in the incorrect format.");
                    return;
                }
                _connections[token] = DateTime.UtcNow;

                string transport;
                query.TryGetValue("transport", out transport);
                // Only long polling is accepted, and negotiate tells clients not to try
                // WebSockets; SignalR 2 also serves WebSockets, server-sent events and forever
                // frame.
                if (action != "abort" && !string.Equals(transport, "longPolling", StringComparison.Ordinal))
                {
                    await Write(env, 400, "text/plain", "Protocol error: Unknown transport.");
                    return;
                }

                switch (action)
                {
                    case "connect":
                        await WriteJson(env, new JObject { { "C", "d-" + Interlocked.Increment(ref _messageId) }, { "S", 1 }, { "M", new JArray() } });
                        return;
                    case "reconnect":
                    case "poll":
                        // Nothing is ever published to a hub-less connection: the poll is held open
                        // for the connection timeout and returns no messages.
                        try
                        {
                            await Task.Delay(ConnectionTimeout, cancel);
                        }
                        catch (TaskCanceledException)
                        {
                        }
                        _connections[token] = DateTime.UtcNow;
                        await WriteJson(env, new JObject { { "C", "d-" + Interlocked.Read(ref _messageId) }, { "M", new JArray() } });
                        return;
                    case "start":
                        await WriteJson(env, new JObject { { "Response", "started" } });
                        return;
                    case "ping":
                        await WriteJson(env, new JObject { { "Response", "pong" } });
                        return;
                    // Every send is answered with the unresolved-hub error for the hub it names,
                    // whatever the method or arguments, since this stub has no hubs to dispatch
                    // to.
                    case "send":
                        var form = ParseForm(await new StreamReader((Stream)env["owin.RequestBody"], Encoding.UTF8).ReadToEndAsync());
                        string data;
                        if (!form.TryGetValue("data", out data))
                        {
                            await Write(env, 400, "text/plain", "Protocol error: Missing data.");
                            return;
                        }
                        var invocation = JObject.Parse(data);
                        await WriteJson(env, new JObject
                        {
                            { "I", (string)invocation["I"] },
                            { "E", "'" + (string)invocation["H"] + "' Hub could not be resolved." }
                        });
                        return;
                    case "abort":
                        DateTime ignored;
                        _connections.TryRemove(token, out ignored);
                        await Write(env, 200, "text/plain", string.Empty);
                        return;
                    default:
                        await next(env);
                        return;
                }
            }

            private static string UnresolvedHub(IDictionary<string, string> query)
            {
                string connectionData;
                if (!query.TryGetValue("connectionData", out connectionData) || string.IsNullOrWhiteSpace(connectionData))
                {
                    return null;
                }
                var hub = JArray.Parse(connectionData).OfType<JObject>().Select(h => (string)h.GetValue("name", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                return hub == null ? null : "'" + hub + "' Hub could not be resolved.";
            }

            private void ForgetIdleConnections()
            {
                DateTime oldest = DateTime.UtcNow - ConnectionTimeout - DisconnectTimeout;
                foreach (var connection in _connections.Where(c => c.Value < oldest).ToList())
                {
                    DateTime ignored;
                    _connections.TryRemove(connection.Key, out ignored);
                }
            }

            private static Dictionary<string, string> ParseForm(string text)
            {
                var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string pair in (text ?? string.Empty).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int equals = pair.IndexOf('=');
                    string key = equals < 0 ? pair : pair.Substring(0, equals);
                    string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
                    values[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
                }
                return values;
            }

            private static Task WriteJson(IDictionary<string, object> env, JObject value)
            {
                return Write(env, 200, "application/json; charset=UTF-8", value.ToString(Formatting.None));
            }

            private static Task Write(IDictionary<string, object> env, int status, string contentType, string text)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                env["owin.ResponseStatusCode"] = status;
                var headers = (IDictionary<string, string[]>)env["owin.ResponseHeaders"];
                headers["Content-Type"] = new[] { contentType };
                headers["Cache-Control"] = new[] { "no-cache" };
                return ((Stream)env["owin.ResponseBody"]).WriteAsync(bytes, 0, bytes.Length);
            }

            private static string HubsScript(string baseUrl)
            {
                return "(function ($, window, undefined) {\n"
                    + "    \"use strict\";\n"
                    + "    if (typeof ($.signalR) !== \"function\") {\n"
                    + "        throw new Error(\"SignalR: SignalR is not loaded. Please ensure jquery.signalR-x.js is referenced before ~/signalr/js.\");\n"
                    + "    }\n"
                    + "    var signalR = $.signalR;\n"
                    + "    $.hubConnection.prototype.createHubProxies = function () {\n"
                    + "        return {};\n"
                    + "    };\n"
                    + "    signalR.hub = $.hubConnection(" + JsonConvert.ToString(baseUrl) + ", { useDefaultPath: false });\n"
                    + "    $.extend(signalR, signalR.hub.createHubProxies());\n"
                    + "}(window.jQuery, window));\n";
            }
        }
    }
}
