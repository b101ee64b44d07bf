/*
 * Carries the computed tax for one item in a form that both binary and data-contract serialization
 * accept.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.TaxEngine.Management
{
    [Serializable]
    [DataContract]
    public class TaxCalculationEventData
    {
        public TaxCalculationEventData()
        {
        }

        public TaxCalculationEventData(Guid taxItemId, decimal tax)
        {
            TaxItemId = taxItemId;
            Tax = tax;
        }

        /// <summary>
        /// Both names are data members over one value, so output carries the id twice and reading
        /// either name sets TaxItemId.
        /// </summary>
        [DataMember]
        [Obsolete("Use TaxItemId")]
        public Guid OrderItemId
        {
            get { return TaxItemId; }
            set { TaxItemId = value; }
        }

        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public Guid TaxItemId { get; set; }
    }
}
