/*
 * Abstract payment record that other payment kinds build on, holding identity, user, device,
 * drawer, amount, type, notes and timestamp data. Each property except AmountRemainingAfterRefunds
 * is a data member. That derived value is therefore worked out again on every read and is never
 * sent. The Get methods return their matching properties unchanged.
 */
using Renrotec.DAL.DTO.Interface;
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract()]
    [Serializable()]
    public abstract class BasePayment : IBasePayment
    {
        public BasePayment()
        {
            // Amount starts at zero, and AmountAdjusted keeps the decimal default, which is also
            // zero, so the remaining amount starts at zero too.
            Amount = Decimal.Zero;
        }

        [DataMember()]
        public System.Guid PaymentId { get; set; }

        [DataMember()]
        public Guid? UserId { get; set; }

        [DataMember()]
        public int PaymentNumber { get; set; }

        [DataMember()]
        public DateTime BusinessDate { get; set; }

        [DataMember()]
        public Guid DeviceId { get; set; }

        [DataMember()]
        public Guid? PaymentDeviceId { get; set; }

        [DataMember()]
        public decimal Amount { get; set; }

        [DataMember()]
        public decimal AmountAdjusted { get; set; }

        [IgnoreDataMember()]
        public decimal AmountRemainingAfterRefunds
        {
            // The adjustment is added, not subtracted, so it lowers the result only when negative:
            // Amount 50 and AmountAdjusted -20 give 30.
            get { return Amount + AmountAdjusted; }
        }

        [DataMember()]
        public PaymentType PaymentType { get; set; }

        [DataMember()]
        public string Notes { get; set; }

        [DataMember()]
        public DateTime? TransactionTimestamp { get; set; }

        [DataMember()]
        public Guid DrawerId { get; set; }

        public int GetPaymentNumber()
        {
            return PaymentNumber;
        }

        public string GetNotes()
        {
            return Notes;
        }

        public PaymentType GetPaymentType()
        {
            return PaymentType;
        }

        public Guid GetPaymentId()
        {
            return PaymentId;
        }

        public Guid? GetUserId()
        {
            return UserId;
        }

        public Guid GetDeviceId()
        {
            return DeviceId;
        }

        public decimal GetAmount()
        {
            return Amount;
        }
    }
}
