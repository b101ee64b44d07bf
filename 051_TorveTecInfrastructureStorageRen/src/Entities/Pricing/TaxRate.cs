/*
 * Stores a named tax rate with its Rate and cycle bounds. TaxRateMap marks Name and CycleEnd as
 * required.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing
{
    public class TaxRate : Entity
    {
        public TaxRate()
        {
        }

        public Guid TaxRateId { get; set; }
        public string Name { get; set; }
        public double CycleStart { get; set; }
        public string CycleEnd { get; set; }
        public double Rate { get; set; }
    }
}
