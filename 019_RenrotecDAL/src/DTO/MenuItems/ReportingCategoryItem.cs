/*
 * Models reporting categories and their sales categories. ReportingSalesCategoryItem is a join
 * record that pairs a reporting category id with a sales category id and exposes both objects, and
 * ReportingCategoryItem holds the collection of those links.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.DAL.DTO.MenuItems
{
    public class ReportingCategoryItem
    {
        public Guid ReportingCategoryItemId { get; set; }
        public string Name { get; set; }
        public int? ExternalCode { get; set; }

        /// <summary>
        /// This returns the sales categories that are in this reporting category
        /// </summary>
        public virtual ICollection<ReportingSalesCategoryItem> ReportGroupSalesCategories { get; set; }
    }

    public class ReportingSalesCategoryItem
    {
        public Guid ReportingCategoryItemId { get; set; }
        public Guid SalesCategoryId { get; set; }

        public virtual ReportingCategoryItem ReportingCategoryItem { get; set; }
        public virtual SalesCategory SalesCategory { get; set; }
    }
}
