/*
 * Maps cached labor category records into two target types, the DAL entity and the configuration
 * DTO, by copying only the id and name.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class LaborCategoryExtension
    {
        /// <summary>
        /// One DAL object per input record, in input order; an empty input gives an empty list.
        /// </summary>
        public static List<Renrotec.DAL.LaborCategory> GetAllItems(this List<LaborCategories> laborCategories)
        {
            return laborCategories.Select(lc => new Renrotec.DAL.LaborCategory()
                                                {
                                                    LaborCategoryId = lc.LaborCategoryId,
                                                    Name = lc.Name
                                                }).ToList();
        }

        /// <summary>
        /// Same copy as GetAllItems but producing the configuration DTO type instead, so callers
        /// pick the shape by method name.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Configuration.LaborCategory> GetAllItems2(this List<LaborCategories> laborCategories)
        {
            return laborCategories.Select(lc => new Renrotec.DAL.DTO.Configuration.LaborCategory()
                                                {
                                                    LaborCategoryId = lc.LaborCategoryId,
                                                    Name = lc.Name
                                                }).ToList();
        }
    }
}
