/*
 * Turns the local Redis server into a replica of the Redis on the remote host, or back into a
 * standalone master, through the shared Redis.Multiplexer connection. Each public call first finds
 * the loopback endpoint among the multiplexer's endpoints and acts on that server.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Timers;
using TorveTec.Application.ServerSyncManager.Infrastructure.Common;
using TorveTec.Infrastructure.Storage;
using log4net;
using Microsoft.Synchronization.Data.SqlServer;
using StackExchange.Redis;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.RedisSync
{
    public class RedisSynchronizer : ISyncComponent {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const int REDIS_PORT = 6379;
        private const string ALREADY_SLAVED_MESSAGE = "OK Already connected to specified master";

        public void EnableSynchronization(Uri remoteUri) {
            var localEndPoint = GetLocalEndPoint(Redis.Multiplexer);
            var server = Redis.Multiplexer.GetServer(localEndPoint);
            // Only the host of remoteUri is used and the port is fixed, so a Uri with host primary
            // and port 8080 yields primary:6379.
            var masterEndPoint = new DnsEndPoint(remoteUri.Host, REDIS_PORT);

            Log.InfoFormat("Setting Redis at EndPoint = {0} as a slave of {1}", localEndPoint, masterEndPoint);
            try {
                server.SlaveOf(masterEndPoint);
            } catch (RedisConnectionException ex) {
                if (!ex.Message.Contains(ALREADY_SLAVED_MESSAGE))
                    throw;
            }

            Log.Info("Configuration complete");
        }

        public void DisableSynchronization() {
            var localEndPoint = GetLocalEndPoint(Redis.Multiplexer);
            var server = Redis.Multiplexer.GetServer(localEndPoint);

            if (server != null) {
                Log.InfoFormat("Setting Redis at EndPoint = {0} as a slave of NO ONE", localEndPoint);
                // A null master sends SLAVEOF NO ONE, which ends replication while keeping the
                // data.
                server.SlaveOf(null);
            }
            else {
                Log.ErrorFormat("Could not find Redis server with EndPoint = {0}", localEndPoint);
            }
        }

        public bool IsSlaved() {
            var localEndPoint = GetLocalEndPoint(Redis.Multiplexer);
            var server = Redis.Multiplexer.GetServer(localEndPoint);

            // CONFIG GET slaveof returns the configured master: a non-blank value means the server
            // is replicating, and an empty one means it is a master.
            return server.ConfigGet("slaveof")
                          .Any(p => p.Key == "slaveof" && !string.IsNullOrWhiteSpace(p.Value));
        }

        public void Configure(bool overwrite) {
            // Nothing needed for Redis
        }

        private EndPoint GetLocalEndPoint(ConnectionMultiplexer mux) {
            var endpoints = Redis.Multiplexer.GetEndPoints();
            
            EndPoint endpoint = endpoints.OfType<DnsEndPoint>()
                .Where(ep => ep.Host.Equals("localhost", StringComparison.InvariantCultureIgnoreCase) || ep.Host == "127.0.0.1")
                .FirstOrDefault();

            if (endpoint != null) return endpoint;
            
            endpoint = endpoints.OfType<IPEndPoint>()
                .Where(ep => IPAddress.IsLoopback(ep.Address))
                .FirstOrDefault();

            if (endpoint != null) return endpoint;

            var endpointsStr = string.Join(",", endpoints.Select(ep => ep.ToString()));
            Log.ErrorFormat("Could not find Redis endpoint to localhost. EndPoints = {0}", endpointsStr);
            throw new InvalidOperationException("Could not find Redis endpoint to localhost");
        }
    }
}
