/*
 * Holds the health report a service returns: an overall flag, commit and version identifiers, and
 * a list of named check results.
 */
using System.Collections.Generic;

namespace Renrotec.Reporting.DistributedServices.ServiceHost {
	public class ServiceHealth {
		public bool IsHealthy { get; set; }
		public string CommitId { get; set; }
		public string VersionIdentifier { get; set; }

		public List<HealthCheckResult> HealthCheckResults { get; set; }

		/// <summary>
		/// Starts the list empty so callers can add results without a null check.
		/// </summary>
		public ServiceHealth() {
			HealthCheckResults = new List<HealthCheckResult>();
		}
	}

	public class HealthCheckResult {
		public string Name { get; set; }
		public bool IsHealthy { get; set; }
		public string Message { get; set; }
	}
}
