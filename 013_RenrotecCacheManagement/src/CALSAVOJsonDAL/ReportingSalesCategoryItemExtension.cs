/*
 * Maps adapter links between reporting categories and sales categories to data-layer objects,
 * copying just the two ids of each link; order and count follow the input.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class ReportingSalesCategoryItemExtension
	{
		public static List<Renrotec.DAL.ReportingSalesCategoryItem> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.ReportingSalesCategoryItems> reportingSalesCategoryItems)
		{
			return reportingSalesCategoryItems.Select(rsci => new Renrotec.DAL.ReportingSalesCategoryItem()
			{	ReportingCategoryItemId = rsci.ReportingCategoryItemId,
				SalesCategoryId = rsci.SalesCategoryId
			}).ToList();
		}
	}
}
