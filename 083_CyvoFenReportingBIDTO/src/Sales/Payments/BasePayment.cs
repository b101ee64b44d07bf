/*
 * Abstract base for payment records that holds the fields its subclasses share, each marked as a
 * data contract member so serializers carry them in every derived payload.
 */
namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    [Serializable]
    public abstract class BasePayment : IBasePayment
    {
        protected BasePayment()
        {
            // A decimal already defaults to 0, so this only makes the starting Amount explicit;
            // DataContractSerializer does not call constructors, so deserialized payments never
            // run it.
            Amount = 0;
        }
        [DataMember]
        public Guid PaymentId { get; set; }
        [DataMember]
        public Guid? UserId { get; set; }
        [DataMember]
        public int PaymentNumber { get; set; }
        [DataMember]
        public DateTimeOffset BusinessDate { get; set; }
        [DataMember]
        public Guid DeviceId { get; set; }
        [DataMember]
        public decimal Amount { get; set; }
        [DataMember]
        public PaymentType PaymentType { get; set; }
        [DataMember]
        public string Notes { get; set; }
        [DataMember]
        public DateTimeOffset? TransactionTimestamp { get; set; }
    }
}
