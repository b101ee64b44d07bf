using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using Renrotec.MoneyManagement;
using System;

namespace Renrotec.TimeClockManagement
{
    /// <summary>
    /// Get Time Clock Manager
    /// </summary>
    public class TimeClockFactory : ITimeClockFactory
    {
        private readonly Func< ICashoutManager > _cashoutManagerFactory;

        public TimeClockFactory(Func<ICashoutManager> cashoutManagerFactory)
        {
            if(cashoutManagerFactory == null)
            {
                throw new ArgumentNullException(nameof(cashoutManagerFactory));
            }

            _cashoutManagerFactory = cashoutManagerFactory;
        }

        /// <summary>
        /// Creates the time clock manager. Returns true if the configured time clock manager is the internal one.
        /// </summary>
        /// <param name="timeClockManager"></param>
        /// <returns> If returns true, it means that the configured time clock manager is the internal one.</returns>
        public bool TryGetTimeClockManager(out ITimeClockManager timeClockManager)
        {
            var setting = SystemSettings.Instance.GetSettingValue("TimeClock", "TimeClockManager");

            // A missing setting falls back to "Simulator", which never matches "internal", so the
            // result is false.
            if(setting == null)
            {
                setting = "Simulator";
            }

            bool status;
            // The internal manager is always created and handed out, whatever the setting says;
            // only the return value reflects the configuration.
            timeClockManager = new TimeClockManager(_cashoutManagerFactory.Invoke(), CacheManager.Instance)
            {
                ConfigurationName = "internal"
            };

            // The match ignores case, so "Internal" or "INTERNAL" also return true.
            status = setting.ToLower() == "internal".ToLower();
            return status;
        }
    }
}
