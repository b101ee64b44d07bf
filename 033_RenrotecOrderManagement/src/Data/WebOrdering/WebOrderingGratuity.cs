/*
 * Describes a gratuity on a check. It holds the configured amount and flags for percentage,
 * net-sales basis, auto-apply and user-set amounts, plus the applied totals, the tax amount and
 * the taxes that apply to it.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{

    [Serializable]
    [DataContract]
    public class WebOrderingGratuity
    {
        [DataMember]
        public Guid GratuityId { get; set; }

        [DataMember]
        public int? GratuityExternalCode { get; set; }

        [DataMember]
        public bool AllowUserDefinableAmount { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public decimal ApplyAmount { get; set; }

        [DataMember]
        public bool ApplyAutomatically { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool IsBasedOnNetSales { get; set; }

        [DataMember]
        public bool IsPercentage { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// A party-size threshold as a plain int; it reads zero when absent.
        /// </summary>
        [DataMember]
        public int NumberInPartyThreshold { get; set; }

        [DataMember]
        public decimal TaxAmount { get; set; }

        [DataMember]
        public decimal TotalAppliedAmount { get; set; }

        [DataMember]
        public WebOrderingTax[] Taxes { get; set; }

        /// <summary>
        /// Areas where automatic application is allowed; null or empty means none are listed.
        /// </summary>
        [DataMember]
        public Guid[] ValidAutoApplyAreas { get; set; }
    }
}
