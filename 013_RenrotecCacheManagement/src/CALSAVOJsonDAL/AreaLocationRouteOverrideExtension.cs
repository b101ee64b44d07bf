/*
 * Maps each cached AreaLocationRouteOverrides row into an AreaLocationRouteOverride, keeping the
 * area id and the intended and override route location ids in source order. No filtering or cache
 * lookup happens here. An empty source gives an empty list, and every call builds fresh objects.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class AreaLocationRouteOverrideExtension
    {
        public static List<AreaLocationRouteOverride> GetAllItems(
            this List<CALSAVOModels.AreaLocationRouteOverrides> areaLocationRouteOverrides)
        {
            return (from alro in areaLocationRouteOverrides
                select new AreaLocationRouteOverride
                {
                    AreaId = alro.AreaId,
                    IntendedRouteLocationId = alro.IntendedRouteLocationId,
                    OverrideRouteLocationId = alro.OverrideRouteLocationId
                }).ToList();
        }
    }
}
