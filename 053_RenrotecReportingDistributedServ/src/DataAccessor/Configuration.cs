/*
 * Pulls every row of a type from the configuration context on each call, with no caching, and
 * shapes the rows in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using CalsavoManager = Renrotec.Reporting.DistributedServices.ServiceHost.Configuration.CalsavoManager;

namespace Renrotec.Reporting.DistributedServices.ServiceHost.DataAccessor
{
    /// <summary>
    /// Reads configuration rows straight from the configuration database, not through DataCache.
    /// </summary>
    public class Configuration
    {
        public List<PaidOutReason> PaidoutReasons()
        {
            return CalsavoManager.Instance.GetAllContextValues<PaidOutReason>().ToList();
        }

        public Dictionary<Guid, List<Guid>> GetLocationIdsByAreaId()
        {
            // Locations L1 and L2 in area A give A mapped to [L1, L2]. An area with no locations
            // gets no key.
            return CalsavoManager.Instance.GetAllContextValues<Location>()
                .GroupBy(location => location.AreaId)
                .ToDictionary(area => area.Key, area => area.Select(location => location.LocationId).ToList());
        }
    }
}
