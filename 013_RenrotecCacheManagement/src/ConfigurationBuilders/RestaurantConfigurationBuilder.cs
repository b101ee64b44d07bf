/*
 * Fills a RestaurantConfiguration for one site. It finds the site in the cached site list and sets
 * the system clock. It resolves a system time zone from app settings or the machine's local zone,
 * and uses the site's own zone when it is recognized. It then loads day parts from the
 * configuration database, maps them to DTOs and keys them by id.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using AutoMapper;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using log4net;
using NodaTime;

namespace Renrotec.CacheManagement.ConfigurationBuilders
{
    internal class RestaurantConfigurationBuilder
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        private readonly IConfigurationUnitOfWork _db;

        public RestaurantConfigurationBuilder()
        {
            _db = new SqlConfigurationUnitOfWork();
        }

        public void Configure(Guid siteId, RestaurantConfiguration config)
        {
            // Single throws if the cache holds no site with this id, or more than one.
            Site site = _cacheManager.CALSAVOJson.CacheData.Sites.GetAllItems().Single(s => s.SiteId == siteId);

            config.Clock = SystemClock.Instance;

            config.SystemTimeZone = GetSystemDateTimeZone();
            // An unrecognized site zone id falls back to the system zone instead of failing.
            config.ConfiguredTimeZone = DateTimeZoneProviders.Bcl.GetZoneOrNull(site.TimeZoneId) ??
                                        config.SystemTimeZone;
            // Day parts are read from the database on every call rather than from the cache, and
            // ToDictionary throws on a duplicate DayPartId.
            config.DayParts = Mapper.Map<IEnumerable<DayPart>, IEnumerable<Renrotec.DAL.DTO.MenuItems.DayPart>>(_db.GetAll<DayPart>())
                                    .ToDictionary(d => d.DayPartId);
        }

        private static DateTimeZone GetSystemDateTimeZone()
        {
            string tzId = ConfigurationManager.AppSettings["TimeZoneId"];
            // A missing or blank setting means the machine's local zone id is used.
            if (string.IsNullOrWhiteSpace(tzId))
                tzId = TimeZoneInfo.Local.Id;

            DateTimeZone zone = DateTimeZoneProviders.Bcl.GetZoneOrNull(tzId);
            if (zone != null)
                return zone;

            // An unknown system zone is fatal because it is the fallback for site zones.
            Log.ErrorFormat("Current system time zone ID is unknown to NodaTime: {0}", tzId);
            throw new InvalidOperationException("Current system time zone ID is unknown: " + tzId);
        }
    }
}
