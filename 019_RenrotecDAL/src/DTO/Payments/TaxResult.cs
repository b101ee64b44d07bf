/*
 * Bundles a Check in CheckWithTax with a collection of TaxInfo totals, for data-contract
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable, DataContract]
    public class TaxResult
    {
        [DataMember]
        public Check CheckWithTax { get; set; }

        [DataMember]
        public ICollection<TaxInfo> TaxTotals { get; set; }
    }
}
