using System.Reflection;
using Microsoft.Win32;
using Renrotec.Common.Utils;
using log4net;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Settings the installer writes for this machine under
    /// HKLM\SOFTWARE\Custom Business Solutions\CyvoFen Order Entry\Install (Mono keeps the
    /// registry in files).
    /// </summary>
    public static class EnvironmentSettings
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        const string INSTALL_KEY = @"SOFTWARE\Custom Business Solutions\CyvoFen Order Entry\Install";
        const string INSTANCE_TYPE = "INSTANCE_TYPE";

        /// <summary>
        /// The redundancy mode this instance was installed with; an install that wrote none is the
        /// site's only instance, so it is the primary.
        /// </summary>
        public static InstanceRedundancyMode InstanceType
        {
            get
            {
                using (RegistryKey instKey = Registry.LocalMachine.OpenSubKey(INSTALL_KEY, false))
                {
                    var value = instKey?.GetValue(INSTANCE_TYPE) as string;
                    if (value == null)
                    {
                        Log.InfoFormat("No {0} under {1}; running as the primary instance.", INSTANCE_TYPE, INSTALL_KEY);
                        return InstanceRedundancyMode.Primary;
                    }

                    return (InstanceRedundancyMode)int.Parse(value);
                }
            }
        }
    }
}
