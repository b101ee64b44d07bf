/*
 * Copies every cached AreaSites row into an AreaSite, keeping the link id, area id and site id in
 * source order. An empty source gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class AreaSiteExtension
    {
        public static List<AreaSite> GetAllItems(this List<CALSAVOModels.AreaSites> areaSites)
        {
            return (from a in areaSites
                select new AreaSite
                {
                    AreaId = a.AreaId,
                    AreaSiteId = a.AreaSiteId,
                    SiteId = a.SiteId
                }).ToList();
        }
    }
}
