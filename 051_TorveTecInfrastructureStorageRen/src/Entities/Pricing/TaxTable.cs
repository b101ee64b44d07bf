/*
 * Stores a sale-amount range from AmtOfSaleStart to AmtOfSaleEnd with its Tax text, under one
 * TaxRate.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing
{
    public class TaxTable : Entity
    {
        public Guid TaxTableId { get; set; }
        public double AmtOfSaleStart { get; set; }
        public double AmtOfSaleEnd { get; set; }
        public string Tax { get; set; }
        public Guid TaxRateId { get; set; }

        public virtual TaxRate TaxRate { get; set; }
    }
}
