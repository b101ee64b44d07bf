using System.Linq;
using Renrotec.Common.Utils;
using Renrotec.CacheManagement.ConfigurationBuilders;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Cache for configuration information that needs to be loaded at start up and remain in memory - not loaded from CALSAVO or backend
    /// </summary>
    internal class ConfigurationBuilder : ICacheData
    {
        #region Constructors

        public ConfigurationBuilder()
        {
        }
        #endregion

        #region ICacheData Members
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        public void InitializeCache(OrderEntryConfiguration config)
        {
            var siteId = ApplicationSettings.SiteServerId;

            // Configure all the hardware information
            new HardwareConfigurationBuilder().Configure(siteId, config.Hardware);

            // Configure all the restaurant information
            new RestaurantConfigurationBuilder().Configure(siteId, config.Restaurant);
            // Each reason is copied into a new DTO, so later edits to the CALSAVO data do not reach
            // the config dictionary. A duplicate PaidOutReasonId throws here, and with no catch in
            // this method the exception reaches the caller.
            config.Definitions.PaidOutReasons=_cacheManager.CALSAVOJson.CacheData.PaidOutReasons.GetAllItems().Select(p=>new PaidOutReason { PaidOutReasonId= p.PaidOutReasonId
            ,ExternalCode=p.ExternalCode,Name=p.Name,ExternalCode2 = p.ExternalCode2,IsSystemGenerated=p.IsSystemGenerated}).ToDictionary(p=>p.PaidOutReasonId);
        }

        /// <summary>
        /// Reloading reruns the whole build, including both builders and the paid-out dictionary.
        /// </summary>
        public void ForceReloadCache(OrderEntryConfiguration configuration)
        {
            InitializeCache(configuration);
        }

        public bool IsCacheEmpty
        {
            // Always reports as populated and valid, because its content is built at start-up
            // rather than read from a cache file.
            get { return false; }
        }

        public bool IsValidCache
        {
            get { return true; }
        }

        public bool ErrorsInitializingCache { get; set; }

        public object Tag { get; set; }

        public System.DateTime Timestamp { get; set; }

        #endregion
    }
}
