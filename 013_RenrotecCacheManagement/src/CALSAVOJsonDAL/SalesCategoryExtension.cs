/*
 * Maps cached adapter sales categories to two target shapes. The data-layer SalesCategory comes
 * either as a full list or filtered by id. The menu-item SalesCategory DTO carries the same fields
 * except Description. All three methods copy fields one for one and make no further cache lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class SalesCategoryExtension
	{
		public static List<Renrotec.DAL.SalesCategory> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.SalesCategories> salesCategories)
		{
			return salesCategories.Select(sc => new Renrotec.DAL.SalesCategory()
			{	Description = sc.Description,
				ExternalCode = sc.ExternalCode,
				Name = sc.Name,
				SalesCategoryId = sc.SalesCategoryId,
				TipShareCalcExcluded = sc.TipShareCalcExcluded
			}).ToList();
		}

		public static List<Renrotec.DAL.SalesCategory> GetItemBySalesCategoryId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.SalesCategories> salesCategories, Guid salesCategoryId)
		{
			// Despite the single-item name, this returns a list of every category with the id, and
			// the list is empty when none matches.
			return salesCategories.Where(sc => sc.SalesCategoryId == salesCategoryId).Select(sc => new Renrotec.DAL.SalesCategory()
			{	Description = sc.Description,
				ExternalCode = sc.ExternalCode,
				Name = sc.Name,
				SalesCategoryId = sc.SalesCategoryId,
				TipShareCalcExcluded = sc.TipShareCalcExcluded
			}).ToList();
		}

		public static List<Renrotec.DAL.DTO.MenuItems.SalesCategory> GetAllItems2(this List<MELVAVEL.DTOAdapter.CALSAVOModels.SalesCategories> salesCategories)
		{
			return salesCategories.Select(sc => new Renrotec.DAL.DTO.MenuItems.SalesCategory()
			{	ExternalCode = sc.ExternalCode,
				Name = sc.Name,
				SalesCategoryId = sc.SalesCategoryId,
				TipShareCalcExcluded = sc.TipShareCalcExcluded
			}).ToList();
		}
	}
}
