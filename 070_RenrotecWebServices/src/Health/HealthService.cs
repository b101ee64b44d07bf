using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Metrics;
using Microsoft.AspNet.SignalR.Client;
using Renrotec.WebServices.ConfigurationState;
using Renrotec.WebServices.Data;
using HealthCheckResult = Renrotec.WebServices.Data.HealthCheckResult;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Reports the Metrics health checks of this process and the state of the web ordering
    /// (WOAPI) hub connections, and reconnects those hubs on request.
    /// </summary>
    public sealed class HealthService : IHealthService
    {
        public ServiceHealthResponse GetServiceHealth()
        {
            var assemblyInfo = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
            var metricHealthStatus = HealthChecks.GetStatus();

            return new ServiceHealthResponse
            {
                IsHealthy = metricHealthStatus.IsHealthy,
                HealthCheckResults = metricHealthStatus.Results.Select(c => new HealthCheckResult(c)).ToList(),
                CommitId = CommitId(assemblyInfo.ProductVersion),
                VersionIdentifier = assemblyInfo.FileVersion
            };
        }

        /// <summary>
        /// Healthy when web ordering is off, or when every hub connection is connected.
        /// </summary>
        public ServiceHealthResponse GetWOAPIHealth()
        {
            var subscriber = WOAPISubscriber.Instance;
            var results = new List<HealthCheckResult>();

            if (subscriber != null && subscriber.IsWOAPIEnabled())
            {
                foreach (var hub in subscriber.GetHubConnectionServices())
                {
                    var state = hub.GetConnectionState();
                    results.Add(new HealthCheckResult
                    {
                        Name = hub.Name,
                        IsHealthy = state == ConnectionState.Connected,
                        Message = state.ToString()
                    });
                }
            }

            return new ServiceHealthResponse
            {
                IsHealthy = results.All(r => r.IsHealthy),
                HealthCheckResults = results
            };
        }

        public void RestartWOAPIConnection()
        {
            var subscriber = WOAPISubscriber.Instance;
            if (subscriber == null)
                return;

            subscriber.DisconnectFromHub(CancellationToken.None);
            subscriber.ConnectToHub(CancellationToken.None).Wait();
        }

        /// <summary>
        /// GitVersion writes the product version as "version-commit...": the commit id is the
        /// first seven characters after the dash.
        /// </summary>
        private static string CommitId(string productVersion)
        {
            var commit = (productVersion ?? "").Split('-').Skip(1).FirstOrDefault();
            return commit == null ? null : commit.Substring(0, System.Math.Min(7, commit.Length));
        }
    }
}
