/*
 * Builds Redis key names scoped to one site: each key is the site server Guid from
 * ApplicationSettings, a colon and a fixed suffix, so keys of different sites do not collide on a
 * shared Redis server.
 */
namespace Renrotec.Common
{
    using System;
    using NodaTime;
    using StackExchange.Redis;
    using Renrotec.Common.Utils;

    public static class RedisKeys
    {
        /// <summary>
        /// Read from ApplicationSettings on every access rather than held in a field, so each key
        /// uses the setting's value at the time of the call.
        /// </summary>
        private static Guid SiteId
        {
            get
            {
                return ApplicationSettings.SiteServerId;
            }
        }

        public static RedisKey DevicePushIds()
        {
            return "{0}:device_push_ids".FormatWith(SiteId);
        }

        // TaxSettingsHashes. <siteId:tax:taxId>
        public static RedisKey TaxSettingsHash(Guid taxId)
        {
            return "{0}:tax:{1}".FormatWith(SiteId, taxId);
        }

        public static RedisKey CurrentBusinessDate()
        {
            return "{0}:business_date".FormatWith(SiteId);
        }

        public static RedisKey CurrentBusinessDateStartTime()
        {
            return "{0}:business_date_start_time".FormatWith(SiteId);
        }

        public static RedisKey RedundancyBackupLastConnectedTicks()
        {
            return "{0}:redundancy_backup_last_connected_ticks".FormatWith(SiteId);
        }
    }
}
