/*
 * Maps cached SiteHours records to site hour objects, either all of them or only those for one
 * site. The per-site form returns the DTO.Sites.SiteHour list that SiteExtension.GetItemBySiteId2
 * attaches to a site.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class SiteHourExtension
    {
        public static List<SiteHour> GetAllItems(this List<SiteHours> siteHours)
        {
            return siteHours.Select(sh => new SiteHour()
            {
                DayOfWeek = sh.DayOfWeek,
                DayOfWeekName = sh.DayOfWeekName,
                EndTime = sh.EndTime,
                Notes = sh.Notes,
                OperationId = sh.OperationId,
                SiteHourId = sh.SiteHourId,
                SiteId = sh.SiteId,
                StartTime = sh.StartTime
            }).ToList();
        }

        /// <summary>
        /// Returns every record with a matching SiteId, not just the first, and an empty list when
        /// there are none. Null start and end times become DateTime.MinValue, and DayOfWeekName is
        /// not carried into this shape.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Sites.SiteHour> GetItemBySiteId(this List<SiteHours> siteHours, Guid siteId)
        {
            return siteHours.Where(sh => sh.SiteId == siteId)
                .Select(sh => new Renrotec.DAL.DTO.Sites.SiteHour() {
                DayOfWeek = sh.DayOfWeek,
                EndTime = sh.EndTime ?? DateTime.MinValue,
                Notes = sh.Notes,
                OperationId = sh.OperationId,
                SiteHourId = sh.SiteHourId,
                SiteId = sh.SiteId,
                StartTime = sh.StartTime ?? DateTime.MinValue
            }).ToList();
        }
    }
}
