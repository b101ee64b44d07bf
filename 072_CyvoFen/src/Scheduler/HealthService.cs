/*
 * Reports the scheduler's health together with the product and file versions read from its own
 * assembly.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace CyvoFen.Scheduler
{
    [DataContract(Namespace = Constants.DATACONTRACT_NAMESPACE)]
    public class ServiceHealth
    {
        [DataMember]
        public bool IsHealthy { get; set; }

        [DataMember]
        public string CommitId { get; set; }

        [DataMember]
        public string VersionIdentifier { get; set; }
    }

    public class HealthService : IHealthService
    {
        public ServiceHealth GetServiceHealth()
        {
            // The scheduler's own assembly: under mono-service the entry assembly is the host's.
            var version = FileVersionInfo.GetVersionInfo(typeof(HealthService).Assembly.Location);
            // Whenever this returns, IsHealthy is true; CommitId takes the first seven characters
            // of ProductVersion, so a shorter or missing product version throws instead of
            // returning.
            return new ServiceHealth
            {
                IsHealthy = true,
                CommitId = version.ProductVersion.Substring(0, 7),
                VersionIdentifier = version.FileVersion
            };
        }
    }
}
