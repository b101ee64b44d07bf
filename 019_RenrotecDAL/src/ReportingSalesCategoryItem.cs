using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Object representation of the `ReportingSalesCategoryItem` table.	
    /// </summary>	
    public class ReportingSalesCategoryItem
    {
        #region Columns
        /// <summary>
        /// The key is composite, ordered ReportingCategoryItemId then SalesCategoryId, so a sales
        /// category joins a given reporting category at most once. Both key parts are also the
        /// foreign keys behind the navigation properties below.
        /// </summary>
        [Key, Column(Order = 0)]
        public System.Guid ReportingCategoryItemId { get; set; } // ReportingCategoryItemID (Primary key)
        [Key, Column(Order = 1)]
        public System.Guid SalesCategoryId { get; set; } // SalesCategoryID (Primary key)

        // Foreign keys

        /// <summary>
        /// Parent ReportingCategoryItem pointed by [ReportingSalesCategoryItem].([ReportingCategoryItemID]) (FK_ReportingSalesCategoryItem_ReportingCategoryItem)
        /// </summary>
        public virtual ReportingCategoryItem ReportingCategoryItem { get; set; } // FK_ReportingSalesCategoryItem_ReportingCategoryItem

        /// <summary>
        /// Parent SalesCategory pointed by [ReportingSalesCategoryItem].([SalesCategoryID]) (FK_ReportingSalesCategoryItem_SalesCategory)
        /// </summary>
        public virtual SalesCategory SalesCategory { get; set; } // FK_ReportingSalesCategoryItem_SalesCategory
        #endregion
    }
}
