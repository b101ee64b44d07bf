/*
 * Maps cached adapter serving-option categories either to flat data-layer records or, for one id,
 * to a menu-item DTO whose tag is resolved from the cached tag list. The flat path copies the tag
 * id as it is, while the DTO path replaces it with the tag object. The serving-option mapping in
 * this document calls the DTO path for each option it converts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class ServingOptionCategoryExtension
	{
		public static List<Renrotec.DAL.ServingOptionCategory> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.ServingOptionCategories> servingOptionCategories)
		{
			return servingOptionCategories.Select(soc => new Renrotec.DAL.ServingOptionCategory()
			{	AutoApplyOptionsToLikeComponents = soc.AutoApplyOptionsToLikeComponents,
				BackgroundColor = soc.BackgroundColor,
				Description = soc.Description,
				DisplayOrder = soc.DisplayOrder,
				MaxAllowed = soc.MaxAllowed,
				MinRequired = soc.MinRequired,
				Name = soc.Name,
				ServingOptionCategoryId = soc.ServingOptionCategoryId,
				ServingOptionCategoryTagId = soc.ServingOptionCategoryTagId
			}).ToList();
		}

		public static Renrotec.DAL.DTO.MenuItems.ServingOptionCategory GetItemByServingOptionCategoryid(this List<MELVAVEL.DTOAdapter.CALSAVOModels.ServingOptionCategories> servingOptionCategories, Guid servingOptionCategoryId)
		{
			// Returns null when no category has the id. A missing tag id is not skipped; it is
			// passed to the tag lookup as Guid.Empty.
			return servingOptionCategories.Where(soc => soc.ServingOptionCategoryId == servingOptionCategoryId).Select(soc => new Renrotec.DAL.DTO.MenuItems.ServingOptionCategory()
			{	AutoApplyOptionsToLikeComponents = soc.AutoApplyOptionsToLikeComponents,
				BackgroundColor = soc.BackgroundColor,
				Description = soc.Description,
				DisplayOrder = soc.DisplayOrder,
				MaxAllowed = soc.MaxAllowed,
				MinRequired = soc.MinRequired,
				Name = soc.Name,
				ServingOptionCategoryId = soc.ServingOptionCategoryId,
				ServingOptionCategoryTag = _cacheManager.CALSAVOJson.CacheData.ServingOptionCategoryTags.GetItemByServingOptionCategoryTagId(soc.ServingOptionCategoryTagId ?? Guid.Empty)
			}).FirstOrDefault();
		}

		private static readonly CacheManager _cacheManager = CacheManager.Instance;
	}
}
