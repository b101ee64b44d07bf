/*
 * Reads application configurations from the GenericDal data context, including the configuration
 * whose Devices collection holds a given device.
 */
using System;
using System.Linq;
using Renrotec.DAL.Interface;

namespace Renrotec.DAL
{
    public class AppConfigurationDal : GenericDal<ApplicationConfiguration>
    {
        protected override Func<ApplicationConfiguration, Guid> PrimaryKeyField
        {
            get { return appConf => appConf.ApplicationConfigurationId; }
        }

        public override System.Collections.Generic.List<ApplicationConfiguration> SelectRecordAll()
        {
            return DataContext.ApplicationConfigurations.Select(appconfig => appconfig).ToList();
        }

        public override ApplicationConfiguration SelectRecordById(Guid id)
        {
            // Returns null when no configuration has this id.
            return
                DataContext.ApplicationConfigurations.Where(appconfig => appconfig.ApplicationConfigurationId == id).
                    FirstOrDefault();
        }

        /// <summary>
        ///     ReturnApp config by deviceId evaluated.
        /// </summary>
        public ApplicationConfiguration GetAppConfigByDeviceId(Guid deviceId)
        {
            // Keeps configurations whose Devices include deviceId; if several do, FirstOrDefault
            // returns the first one the query yields, and null if none do.
            return
                DataContext.ApplicationConfigurations.Where(
                    appconfig => appconfig.Devices.Select(device => device.DeviceId).Contains(deviceId)).FirstOrDefault();
        }
    }
}
