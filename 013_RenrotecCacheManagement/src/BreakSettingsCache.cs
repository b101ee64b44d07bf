/*
 * Reads the break settings for the server site through the BreakSetting utility, keeps them in
 * BreakSettings and copies them into config.Break.BreakConfig.
 */
using System;
using Renrotec.DAL.DTO.Sites;
using Renrotec.DAL.DTO.TimeClock;

namespace Renrotec.CacheManagement
{
    class BreakSettingsCache : BaseCacheData
    {
        public BreakSettings BreakSettings { get; private set; }

        public override void InitializeCache(Renrotec.DAL.Configuration.OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                // ServerSite supplies the SiteId used to look up the settings.
                Site site = Common.Utils.ApplicationSettings.ServerSite;
                var settings = Common.Utils.BreakSetting.Instance.GetBreakSettings(site.SiteId);
                BreakSettings = settings;
                config.Break.BreakConfig = settings; 

                Timestamp = DateTime.Now;
                status = CacheStatus.Ready;
            }
            catch (Exception ex)
            {
                // When the second-level inner exception reports a missing table, the cache still
                // becomes Ready with an empty BreakSettings object, so callers get defaults
                // instead of an error. config.Break.BreakConfig is not updated in this branch.
                if (ex.InnerException?.InnerException != null && ex.InnerException.InnerException.Message.StartsWith("The specified table does not exist"))
                {
                    Log.DebugFormat("MELVAVEL DEPLOY REQUIRED: BreakSiteSettings table does not exist");
                    BreakSettings = new BreakSettings();
                    Timestamp = DateTime.Now;
                    status = CacheStatus.Ready;
                }
                else
                {
                    Log.Error(ex);
                    ErrorsInitializingCache = false;
                }
            }
        }
    }
}
