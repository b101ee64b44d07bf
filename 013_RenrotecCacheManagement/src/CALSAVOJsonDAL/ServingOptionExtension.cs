/*
 * Converts cached adapter serving options into the flat data-layer ServingOption, or into the
 * menu-item DTO either singly by id or as a whole list. The two DTO paths share one mapping:
 * nullable source values are defaulted, and Specified flags record which optional values were
 * present. Each option's category is resolved through the serving-option category lookup, which in
 * turn resolves the category tag, so every DTO built costs a category search and a tag search over
 * the cached lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class ServingOptionExtension
	{
		public static List<Renrotec.DAL.ServingOption> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.ServingOptions> servingOptions)
		{
			// A null percentage becomes 0, and a value is narrowed to float before being widened
			// to double, so 0.1 comes out as about 0.100000001490116. A null kitchen timing
			// becomes 0.
			return servingOptions.Select(so => new Renrotec.DAL.ServingOption()
			{	ChangeMenuItemTotalPriceByPct = (double)(float)(so.ChangeMenuItemTotalPriceByPct ?? default(double)),
				Description = so.Description,
				DisplayOrder = so.DisplayOrder,
				ExternalCode = so.ExternalCode,
				IsActive = so.IsActive,
				Name = so.Name,
				PrepDescription = so.PrepDescription,
				PrepType = so.PrepType,
				KitchenTiming = (int?)so.KitchenTiming ?? default(int),
				ServingOptionId = so.ServingOptionId,
				ServingOptionCategoryId = so.ServingOptionCategoryid
			}).ToList();
		}

		public static Renrotec.DAL.DTO.MenuItems.ServingOption GetItemByServingOptionId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.ServingOptions> servingOptions, Guid servingOptionId)
		{
			// Returns null when no option has the id. The percentage and description Specified
			// flags are true only when the source value is non-null, while DisplayOrder and
			// IsActive are always flagged as specified.
			return servingOptions.Where(so => so.ServingOptionId == servingOptionId).Select(so => new Renrotec.DAL.DTO.MenuItems.ServingOption()
			{	
				ServingOptionId = so.ServingOptionId,
				Name = so.Name,
				
				ChangeMenuItemTotalPriceByPct = (float)((double?)so.ChangeMenuItemTotalPriceByPct ?? default(double)),
				ChangeMenuItemTotalPriceByPctSpecified = so.ChangeMenuItemTotalPriceByPct != null,
				Description = so.Description,
				DescriptionSpecified = so.Description != null,
				DisplayOrder = so.DisplayOrder,
				DisplayOrderSpecified = true,
				IsActive = so.IsActive,
				IsActiveSpecified = true,
				
				ExternalCode = so.ExternalCode,
				
				PrepDescription = so.PrepDescription,
				PrepType = so.PrepType,
				KitchenTiming = (int?)so.KitchenTiming ?? default(int),
				
				ServingOptionCategory = _cacheManager.CALSAVOJson.CacheData.ServingOptionCategories.GetItemByServingOptionCategoryid(so.ServingOptionCategoryid)
			}).FirstOrDefault();
		}

		public static List<Renrotec.DAL.DTO.MenuItems.ServingOption> GetAllItems2(this List<MELVAVEL.DTOAdapter.CALSAVOModels.ServingOptions> servingOptions)
		{
			// Builds one DTO per input option, in input order, with the same mapping as the
			// single-item lookup.
			return servingOptions.Select(so => new Renrotec.DAL.DTO.MenuItems.ServingOption()
			{	
				ServingOptionId = so.ServingOptionId,
				Name = so.Name,
				
				ChangeMenuItemTotalPriceByPct = (float)((double?)so.ChangeMenuItemTotalPriceByPct ?? default(double)),
				ChangeMenuItemTotalPriceByPctSpecified = so.ChangeMenuItemTotalPriceByPct != null,
				Description = so.Description,
				DescriptionSpecified = so.Description != null,
				DisplayOrder = so.DisplayOrder,
				DisplayOrderSpecified = true,
				IsActive = so.IsActive,
				IsActiveSpecified = true,
				
				ExternalCode = so.ExternalCode,
				
				PrepDescription = so.PrepDescription,
				PrepType = so.PrepType,
				KitchenTiming = (int?)so.KitchenTiming ?? default(int),
				
				ServingOptionCategory = _cacheManager.CALSAVOJson.CacheData.ServingOptionCategories.GetItemByServingOptionCategoryid(so.ServingOptionCategoryid)
			}).ToList();
		}

		private static readonly CacheManager _cacheManager = CacheManager.Instance;
	}
}
