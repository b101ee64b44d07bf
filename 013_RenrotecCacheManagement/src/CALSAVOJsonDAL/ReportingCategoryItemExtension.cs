/*
 * Copies each adapter reporting-category record into a new data-layer ReportingCategoryItem field
 * for field, keeping input order and count; an empty input gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class ReportingCategoryItemExtension
	{
		public static List<Renrotec.DAL.ReportingCategoryItem> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.ReportingCategoryItems> reportingCategoryItems)
		{
			return reportingCategoryItems.Select(rci => new Renrotec.DAL.ReportingCategoryItem()
			{	Description = rci.Description,
				ExternalCode = rci.ExternalCode,
				Name = rci.Name,
				ReportingCategoryItemId = rci.ReportingCategoryItemId
			}).ToList();
		}
	}
}
