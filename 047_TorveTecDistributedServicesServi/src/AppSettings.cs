/*
 * Reads and writes the site's redundancy mode as a decimal string in a local-machine registry
 * value. It also reads the site GUID and the Redis connection string from the application
 * configuration file, fresh on every access.
 */
using System;
using System.Configuration;
using Microsoft.Win32;

namespace TorveTec.DistributedServices.ServiceHost
{
    internal static class AppSettings
    {
		const string INSTALL_KEY = @"SOFTWARE\Custom Business Solutions\CyvoFen Order Entry\Install";

		const string INSTANCE_TYPE = "INSTANCE_TYPE";

		public static InstanceRedundancyMode Mode
		{
			get
			{
				using (RegistryKey instKey = Registry.LocalMachine.OpenSubKey(INSTALL_KEY, true))
				{
					if (instKey == null)
						throw new InvalidOperationException("Registry key is not set: " + INSTALL_KEY);
						
					// A missing value yields null, which int.Parse rejects by throwing.
					var val = int.Parse((string)instKey.GetValue(INSTANCE_TYPE));
					return (InstanceRedundancyMode)val;
				}
			}

			set
			{
				using (RegistryKey instKey = Registry.LocalMachine.OpenSubKey(INSTALL_KEY, true))
				{
					// Unlike the getter, a missing key is skipped silently here.
					if (instKey != null)
					{
						instKey.SetValue(INSTANCE_TYPE, ((int)value).ToString(), RegistryValueKind.String);
					}
				}
			}
		}
		
        public static Guid SiteId { get { return new Guid(ConfigurationManager.AppSettings["SiteId"]); } }

		public static string RedisConnectionString { get { return ConfigurationManager.ConnectionStrings["Redis"].ConnectionString; } }
	}
}
