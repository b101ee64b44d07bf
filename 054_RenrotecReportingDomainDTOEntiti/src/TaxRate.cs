/*
 * Holds a named tax rate as a double, with a cycle start stored as a double and a cycle end stored
 * as a string.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class TaxRate
    {
        public TaxRate()
        {
        }
    
        public System.Guid TaxRateId { get; set; }
        public string Name { get; set; }
        public double CycleStart { get; set; }
        public string CycleEnd { get; set; }
        public double Rate { get; set; }
    }

}
