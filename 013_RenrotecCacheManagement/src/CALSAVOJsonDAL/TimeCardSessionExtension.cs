/*
 * Maps each cached TimeCardSessions record to a TimeCardSession in input order, copying the end of
 * period date, the site and site server ids, the time card data and the session id. An empty input
 * list yields an empty list.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class TimeCardSessionExtension
    {
        public static List<TimeCardSession> GetAllItems(this List<TimeCardSessions> timeCardSessions)
        {
            return timeCardSessions.Select(tcs => new TimeCardSession()
            {
                EndOfPeriodDate = tcs.EndOfPeriodDate,
                SiteId = tcs.SiteId,
                SiteServerId = tcs.SiteServerId,
                TimeCardData = tcs.TimeCardData,
                TimeCardSessionId = tcs.TimeCardSessionId
            }).ToList();
        }
    }
}
