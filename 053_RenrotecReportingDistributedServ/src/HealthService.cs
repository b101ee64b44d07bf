/*
 * Builds a health report from the entry assembly's file version info, with IsHealthy set to true
 * and no check results added.
 */
using System.Diagnostics;
using System.Reflection;

namespace Renrotec.Reporting.DistributedServices.ServiceHost {
	internal class HealthService : IHealthService {
		public ServiceHealth GetServiceHealth() {
			var version = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
			var versionIdentifier = version.FileVersion;
			// Substring throws if ProductVersion has fewer than seven characters.
			var commitId = version.ProductVersion.
				Substring(
					0, 7);
			var serviceHealth = new ServiceHealth {
				IsHealthy = true,
				CommitId = commitId,
				VersionIdentifier = versionIdentifier
			};
			return serviceHealth;
		}
	}
}
