/*
 * Finds a FreshKDSLocationSitePairings entry by its location Guid and returns a new copy holding
 * only the location id, site id, name and first address line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class FreshKDSLocationSitePairingExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static FreshKDSLocationSitePairings GetItemFreshKDSLocationId(this List<FreshKDSLocationSitePairings> freshKDSLocationSitePairings, Guid freshKDSLocationId)
        {
            // Yields null when nothing matches; only the first match in list order is copied, so
            // any later entry with the same id is ignored.
            return freshKDSLocationSitePairings.Where(fk => fk.FreshKDSLocationId == freshKDSLocationId)
                .Select(fk => new FreshKDSLocationSitePairings()
                {
                    FreshKDSLocationId = fk.FreshKDSLocationId,
                    SiteId = fk.SiteId,
                    Name = fk.Name,
                    Address_Line1 = fk.Address_Line1
                }).FirstOrDefault();
        }
    }
}
