/*
 * Payment subclass recording a paid-out, adding its reason id, type, drawer id and entire-house
 * flag to the inherited fields.
 */
namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    [Serializable]
    public class PaidOut : BasePayment
    {
        public PaidOut()
        {
            // Runs after the base constructor; DateTime.Now converts to a DateTimeOffset carrying
            // the machine's local offset.
            TransactionTimestamp = DateTime.Now;
        }
        [DataMember]
        public Guid PaidOutReasonId { get; set; }
        [DataMember]
        public PaidOutType PaidType { get; set; }
        [DataMember]
        public Guid DrawerId { get; set; }
        [DataMember]
        public bool EntireHouse { get; set; }
    }
}
