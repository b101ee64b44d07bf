/*
 * Pairs a tax category with its tax total, for data-contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable, DataContract]
    public class TaxInfo
    {
        [DataMember]
        public double TaxTotal { get; set; }

        [DataMember]
        public TaxCategory TaxCategory { get; set; }
    }
}
