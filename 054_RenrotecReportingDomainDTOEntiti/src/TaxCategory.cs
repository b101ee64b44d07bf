/*
 * Names a tax category and ties it to a single TaxRate through TaxRateId and the TaxRate
 * navigation property.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class TaxCategory
    {
        public TaxCategory()
        {
        }
    
        public System.Guid TaxCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public System.Guid TaxRateId { get; set; }
    
        public virtual TaxRate TaxRate { get; set; }
    }

}
