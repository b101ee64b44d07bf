/*
 * Converts cached AreaGratuities link rows into AreaGratuity objects, where each row pairs an area
 * id with a gratuity id. GetAllItems copies every row, and GetItemsByGratuityId keeps only the
 * rows for one gratuity.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class AreaGratuityExtension
    {
        public static List<AreaGratuity> GetAllItems(this List<CALSAVOModels.AreaGratuities> areaGratuities)
        {
            return (from ag in areaGratuities
                select new AreaGratuity
                {
                    AreaId = ag.AreaId,
                    GratuityId = ag.GratuityId
                }).ToList();
        }

        /// <summary>
        /// Yields every area row linked to the given gratuity, duplicates included, in source
        /// order. No match gives an empty list.
        /// </summary>
        public static List<AreaGratuity> GetItemsByGratuityId(this List<CALSAVOModels.AreaGratuities> areaGratuities,
            System.Guid gratuityId)
        {
            return (from ag in areaGratuities
                where ag.GratuityId == gratuityId
                select new AreaGratuity
                {
                    AreaId = ag.AreaId,
                    GratuityId = ag.GratuityId
                }).ToList();
        }
    }
}
