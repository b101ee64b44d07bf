/*
 * Answers a health query with three things: the entry assembly's file version, a short commit id
 * taken from its product version, and the status of every check registered with the Metrics
 * library. Each check result is copied into a data contract HealthCheckResult so the reply
 * serializes under the shared namespace.
 */
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

using Metrics;
using static Metrics.Core.HealthCheck;

namespace TorveTec.DistributedServices.ServiceHost
{
    [DataContract(Namespace = Constants.DATACONTRACT_NAMESPACE)]
    public class ServiceHealthResponse
    {
        [DataMember]
        public bool IsHealthy { get; set; }

        [DataMember]
        public string CommitId { get; set; }

        [DataMember]
        public string VersionIdentifier { get; set; }

        [DataMember]
        public System.Collections.Generic.List<HealthCheckResult> HealthCheckResults { get; set; }

        public ServiceHealthResponse()
        {
            HealthCheckResults = new System.Collections.Generic.List<HealthCheckResult>();
        }
    }

    [DataContract(Namespace = Constants.DATACONTRACT_NAMESPACE)]
    public class HealthCheckResult
    {
        public HealthCheckResult() { }

        /// <summary>
        /// Copies only the name, health flag and message from the library's result.
        /// </summary>
        public HealthCheckResult(Result result)
        {
            Name = result.Name;
            IsHealthy = result.Check.IsHealthy;
            Message = result.Check.Message;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsHealthy { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    public sealed class HealthService : IHealthService
    {
        public ServiceHealthResponse GetServiceHealth()
        {
            var assemblyInfo = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
            var fileVersion = assemblyInfo.FileVersion;
            // Takes the segment after the first hyphen and keeps its first seven characters, so a
            // product version "1.2.3-abcdef1234" gives "abcdef1". With no hyphen, First throws,
            // and a segment shorter than seven characters makes Substring throw.
            var commitId = assemblyInfo.ProductVersion.Split('-').Skip(1).First().Substring(0, 7);

            // Runs every registered check now; the overall flag is healthy only as the library
            // combines them.
            var metricHealthStatus = HealthChecks.GetStatus();

            return new ServiceHealthResponse
                {
                    IsHealthy = metricHealthStatus.IsHealthy,
                    HealthCheckResults = metricHealthStatus.Results.Select(c => new HealthCheckResult(c)).ToList(),
                    CommitId = commitId,
                    VersionIdentifier = fileVersion
                };
        }
    }
}
