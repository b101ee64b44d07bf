/*
 * Names a reporting category item with an optional external code, so a missing code stays null
 * rather than 0.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class ReportingCategoryItem
    {
        public ReportingCategoryItem()
        {
        }
    
        public System.Guid ReportingCategoryItemId { get; set; }
        public string Name { get; set; }
        public Nullable<int> ExternalCode { get; set; }
    }

}
