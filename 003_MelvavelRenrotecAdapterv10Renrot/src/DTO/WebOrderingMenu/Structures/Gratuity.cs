/*
 * Data contract for one gratuity setting: an amount, flags about how it is applied, and an
 * optional party-size threshold.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class Gratuity
    {
        [System.Runtime.Serialization.DataMember]
        public Guid GratuityId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        /// <summary>
        /// decimal keeps the exact digits sent, so 12.50 stays 12.50 instead of a binary
        /// approximation.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public decimal Amount { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsActive { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsPercentage { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool AllowUserDefinableAmount { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool ApplyAutomatically { get; set; }
        /// <summary>
        /// Null means no threshold was sent; a plain int would have turned that into 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? NumberInPartyThreshold { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsBasedOnNetSales { get; set; }
    }
}
