using System;
using System.Collections.Generic;


namespace Renrotec.DAL
{
	public class ReportingCategoryItem
	{
		public ReportingCategoryItem()
		{
			// The collection is named ReportGroupSalesCategories but holds
			// ReportingSalesCategoryItem rows. It starts empty so it is not null on a new
			// instance.
			ReportGroupSalesCategories = new System.Collections.Generic.HashSet<ReportingSalesCategoryItem>();
		}

		public System.Guid ReportingCategoryItemId { get; set; } // ReportingCategoryItemID (Primary key)
		public string Name { get; set; } // Name
		public string Description { get; set; } // Description
		/// <summary>
		/// ExternalCode is optional.
		/// </summary>
		public int? ExternalCode { get; set; } // ExternalCode

		// Reverse navigation

		/// <summary>
		/// Child ReportingSalesCategoryItems where [ReportingSalesCategoryItem].[ReportingCategoryItemID] point to this entity (FK_ReportingSalesCategoryItem_ReportingCategoryItem)
		/// </summary>
		public virtual System.Collections.Generic.ICollection<ReportingSalesCategoryItem> ReportGroupSalesCategories { get; set; } // ReportingSalesCategoryItem.FK_ReportingSalesCategoryItem_ReportingCategoryItem
	}

}
