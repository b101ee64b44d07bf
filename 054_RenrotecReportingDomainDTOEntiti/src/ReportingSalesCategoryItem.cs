/*
 * Pairs a reporting category item with a sales category by Guid, with no separate key and no
 * navigation property.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class ReportingSalesCategoryItem
    {
        public ReportingSalesCategoryItem()
        {
        }
    
        public System.Guid ReportingCategoryItemId { get; set; }
        public System.Guid SalesCategoryId { get; set; }
    }

}
