/*
 * Converts cached ServingOptionCategoryTags records into category tag objects, either as a full
 * list or as the one item whose id is asked for. Both methods copy only the id and tag name, and
 * neither touches any shared state.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ServingOptionCategoryTagExtension
    {
        public static List<ServingOptionCategoryTag> GetAllItems(this List<ServingOptionCategoryTags> servingOptionCategoryTags)
        {
            return servingOptionCategoryTags.Select(soct => new ServingOptionCategoryTag()
            {
                ServingOptionCategoryTagId = soct.ServingOptionCategoryTagId,
                TagName = soct.TagName
            }).ToList();
        }

        /// <summary>
        /// Returns the first record with a matching id, mapped to the MenuItems DTO type.
        /// FirstOrDefault gives null when no record matches, and any later record with the same id
        /// is ignored.
        /// </summary>
        public static Renrotec.DAL.DTO.MenuItems.ServingOptionCategoryTag GetItemByServingOptionCategoryTagId(this List<ServingOptionCategoryTags> servingOptionCategoryTags, Guid servingOptionCategoryTagId)
        {
            return servingOptionCategoryTags.Where(soct => soct.ServingOptionCategoryTagId == servingOptionCategoryTagId)
                .Select(soct => new Renrotec.DAL.DTO.MenuItems.ServingOptionCategoryTag() {
                    ServingOptionCategoryTagId = soct.ServingOptionCategoryTagId,
                    TagName = soct.TagName
                })
                .FirstOrDefault();
        }
    }
}
