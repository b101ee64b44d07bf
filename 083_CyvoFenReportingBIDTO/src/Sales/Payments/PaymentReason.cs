namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A reason given for a payment.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PaymentReason
    {
        /// <summary>Unique Identifier for a payment reason</summary>
        [DataMember]
        public Guid PaymentReasonId { get; set; }

        /// <summary>
        /// Gets or sets the value of the Description property.
        /// </summary>
        [DataMember]
        public string Description { get; set; }
    }
}
