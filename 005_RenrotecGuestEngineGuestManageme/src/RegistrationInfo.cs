/*
 * Holds the server machine address and IP address read from the table system settings.
 * LoadFromSettings fills both properties, throwing when a setting row is absent and returning
 * false with a warning when a value is empty.
 */
using System;
using System.Linq;
using System.Reflection;
using Renrotec.Common.Utils;
using log4net;

namespace Renrotec.GuestEngine.GuestManagement
{
    internal class RegistrationInfo
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Guid? deviceId;

        private bool LoadFromSettings()
        {
            // Stays true only if both values are non-empty; an empty first value still lets the
            // second setting be read and logged.
            bool success = true;
            var settingValue = SystemSettings.Instance.GetSetting(SettingCategory.Table, SettingName.ServerMachineAddress);

            if (settingValue == null)
            {
                // Throwing here stops the load before the IP address setting is read.
                throw new System.NullReferenceException("System Setting is missing: " + SettingName.ServerMachineAddress);
            }

            var value = settingValue.Value;

            if (!string.IsNullOrEmpty(value))
            {
                // On an empty value the property keeps its previous value, which is null on a
                // fresh instance.
                MachineAddress = value;
            }
            else
            {
                Log.WarnFormat("Not able to read from settings:  {0}", SettingName.ServerMachineAddress);
                success = false;
            }

            settingValue = SystemSettings.Instance.GetSetting(SettingCategory.Table, SettingName.ServerIpAddress);

            if (settingValue == null)
            {
                throw new System.NullReferenceException("System Setting is missing: " + SettingName.ServerIpAddress);
            }

            value = settingValue.Value;

            if (!string.IsNullOrEmpty(value))
            {
                IpAddress = value;
            }
            else
            {
                Log.WarnFormat("Not able to read from settings:  {0}", SettingName.ServerIpAddress);
                success = false;
            }

            return success;
        }

        public string MachineAddress{ get; set; }

        public string IpAddress { get; set; }
    }
}
