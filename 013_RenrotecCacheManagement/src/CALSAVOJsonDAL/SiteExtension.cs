/*
 * Builds site objects from the cached Sites records in two shapes. The flat Site type is used by
 * the list method and the first lookup. The DTO.Sites.Site type also carries the site's opening
 * hours. The richer lookup reads those hours through the CacheManager singleton held in a static
 * field, so it relies on that cache's SiteHours data being available. The three methods copy the
 * same fields separately, so a field added to one mapping has to be added to each by hand. None of
 * them change the source list.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using Sites = MELVAVEL.DTOAdapter.CALSAVOModels.Sites;
    public static class SiteExtension
    {
        /// <summary>
        /// Captured once when the class is first used. Only GetItemBySiteId2 reads it, to reach the
        /// SiteHours cache.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Projects each record, in order, into a new Site, and nullable time fields pass through
        /// unchanged. An empty list yields an empty list.
        /// </summary>
        public static List<Site> GetAllItems(this List<Sites> sites)
        {
            return sites.Select(s => new Site()
            {
                Address1 = s.Address1,
                Address2 = s.Adress2,
                City = s.City,
                CountryCode = s.CountryCode,
                DefaultTaxRate = s.DefaultTaxRate,
                DeviceId = s.DeviceId,
                EnableSeatNumber = s.EnableSeatNumber,
                KitchenCloseTime = s.KitchenCloseTime,
                KitchenOpenTime = s.KitchenOpenTime,
                Name = s.Name,
                OneWeekPayPeriod = s.OneWeekPayPeriod,
                PayPeriodStartDate = s.PayPeriodStartDate,
                PayPeriodStartTime = s.PayPeriodStartTime,
                Phone = s.Phone,
                SiteId = s.SiteId,
                StartOfBusinessTime = s.StartOfBusinessTime,
                StartOfBusinessWeek = s.StartOfBusinessWeek,
                State = s.State,
                TimeClockPrinterId = s.TimeClockPrinterId,
                TimeZoneId = s.TimeZoneId,
                VolumeTime = s.VolumeTime,
                Zip = s.Zip,
                Number = s.Number,
                IsDispatchDashboardEnabled = s.IsDispatchDashboardEnabled,
                TextMessagePhoneNumber = s.TextMessagePhoneNumber
            }).ToList();
        }

        /// <summary>
        /// Filters by SiteId and maps the first match, or returns null when no site has that id.
        /// Later records with the same id are skipped.
        /// </summary>
        public static Site GetItemBySiteId(this List<Sites> sites, Guid siteId)
        {
            return sites.Where(s => s.SiteId == siteId)
                .Select(s => new Site()
                {
                    Address1 = s.Address1,
                    Address2 = s.Adress2,
                    City = s.City,
                    CountryCode = s.CountryCode,
                    DefaultTaxRate = s.DefaultTaxRate,
                    DeviceId = s.DeviceId,
                    EnableSeatNumber = s.EnableSeatNumber,
                    KitchenCloseTime = s.KitchenCloseTime,
                    KitchenOpenTime = s.KitchenOpenTime,
                    Name = s.Name,
                    OneWeekPayPeriod = s.OneWeekPayPeriod,
                    PayPeriodStartDate = s.PayPeriodStartDate,
                    PayPeriodStartTime = s.PayPeriodStartTime,
                    Phone = s.Phone,
                    SiteId = s.SiteId,
                    StartOfBusinessTime = s.StartOfBusinessTime,
                    StartOfBusinessWeek = s.StartOfBusinessWeek,
                    State = s.State,
                    TimeClockPrinterId = s.TimeClockPrinterId,
                    TimeZoneId = s.TimeZoneId,
                    VolumeTime = s.VolumeTime,
                    Zip = s.Zip,
                    Number = s.Number,
                    IsDispatchDashboardEnabled = s.IsDispatchDashboardEnabled,
                    TextMessagePhoneNumber = s.TextMessagePhoneNumber
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// Works like GetItemBySiteId but produces the DTO.Sites.Site shape. The four nullable date
        /// and time fields fall back to DateTime.MinValue when null, TimeZoneId is copied into
        /// BclTimeZoneId, and Phone is copied into PhoneNumber.
        /// </summary>
        public static Renrotec.DAL.DTO.Sites.Site GetItemBySiteId2(this List<Sites> sites, Guid siteId)
        {
            // SiteHours is filled by a second cache lookup keyed on the matched site's id, so the
            // hours come from a separate list on every call. Because the query is lazy and
            // FirstOrDefault stops at the first match, that lookup runs at most once per call.
            return sites.Where(s => s.SiteId == siteId)
                .Select(s => new Renrotec.DAL.DTO.Sites.Site() {
                    Address1 = s.Address1,
                    Address2 = s.Adress2,
                    City = s.City,
                    CountryCode = s.CountryCode,
                    DefaultTaxRate = s.DefaultTaxRate,
                    DeviceId = s.DeviceId,
                    EnableSeatNumber = s.EnableSeatNumber,
                    KitchenCloseTime = s.KitchenCloseTime ?? DateTime.MinValue,
                    KitchenOpenTime = s.KitchenOpenTime ?? DateTime.MinValue,
                    Name = s.Name,
                    OneWeekPayPeriod = s.OneWeekPayPeriod,
                    PayPeriodStartDate = s.PayPeriodStartDate ?? DateTime.MinValue,
                    PayPeriodStartTime = s.PayPeriodStartTime ?? DateTime.MinValue,
                    SiteId = s.SiteId,
                    StartOfBusinessTime = s.StartOfBusinessTime,
                    StartOfBusinessWeek = s.StartOfBusinessWeek,
                    State = s.State,
                    TimeClockPrinterId = s.TimeClockPrinterId,
                    VolumeTime = s.VolumeTime,
                    Zip = s.Zip,
                    BclTimeZoneId = s.TimeZoneId,
                    PhoneNumber = s.Phone,
                    SiteHours = _cacheManager.CALSAVOJson.CacheData.SiteHours.GetItemBySiteId(s.SiteId),
                    Number = s.Number,
                    IsDispatchDashboardEnabled = s.IsDispatchDashboardEnabled,
                    TextMessagePhoneNumber = s.TextMessagePhoneNumber,
                })
                .FirstOrDefault();
        }
    }
}
