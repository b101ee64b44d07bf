/*
 * Reports whether the shared SignalR hub connection to the listener is usable. Check first
 * requires both the connection and the hub proxy from RenrotecServices to exist and the connection
 * to be Connected, then pings through the proxy. Any exception not handled inside becomes an
 * unhealthy result carrying it.
 */
using System;
using Metrics;
using Metrics.Core;

namespace Renrotec.WebServices.Health
{
    class SignalRHealthCheck : HealthCheck
    {
        public SignalRHealthCheck(string name) : base(name)
        {
        }

        protected override HealthCheckResult Check()
        {
            try
            {
                var conn = RenrotecServices.MelvavelHubConnection;
                var proxy = RenrotecServices.ListenerHubProxy;

                if (conn == null)
                    return HealthCheckResult.Unhealthy("ListenerHubConnection is null.");
                if (proxy == null)
                    return HealthCheckResult.Unhealthy("ListenerHubProxy is null.");

                if (conn.State != Microsoft.AspNet.SignalR.Client.ConnectionState.Connected)
                    return HealthCheckResult.Unhealthy("Connection state is {0}", conn.State);

                try
                {
                    // Wait(1000) gives false when the ping has not finished within one second, so
                    // a slow reply is reported as a false ping.
                    var pong = proxy.PingAsync().Wait(1000);

                    if (!pong)
                    {
                        return HealthCheckResult.Unhealthy("Ping returned false.");
                    }
                }
                catch (TimeoutException)
                {
                    return HealthCheckResult.Unhealthy("Timeout while pinging Listener.");
                }

                return HealthCheckResult.Healthy();
            }
            catch (Exception ex)
            {
                return HealthCheckResult.Unhealthy(ex);
            }
        }
    }
}
