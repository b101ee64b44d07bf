/*
 * Names a tax category and points it at a required TaxRate, reachable either by id or through the
 * virtual navigation.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing
{
    public class TaxCategory : Entity
    {
        public TaxCategory()
        {
        }

        public Guid TaxCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid TaxRateId { get; set; }

        public virtual TaxRate TaxRate { get; set; }
    }
}
