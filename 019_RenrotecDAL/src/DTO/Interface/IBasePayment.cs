using System;
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.Interface
{
    /// <summary>
    /// Fields shared by every payment. Amount excludes the tip. BusinessDate is the accounting day
    /// and can differ from the calendar date of TransactionTimestamp, for example for a payment
    /// just after midnight. PaymentNumber is unique only within its session, so use PaymentId as
    /// the global key. UserId and TransactionTimestamp are nullable and may be absent.
    /// </summary>
    public interface IBasePayment
    {
        /// <summary>
        /// Payment unique identifier
        /// </summary>
        Guid PaymentId { get; set; }
        /// <summary>
        /// User who made the payment
        /// </summary>
        Guid? UserId { get; set; }
        /// <summary>
        /// Business date of the payment.  Different from transaction time.
        /// </summary>
        DateTime BusinessDate { get; set; }
        /// <summary>
        /// Session-unique number of the payment
        /// </summary>
        int PaymentNumber { get; set; }
        /// <summary>
        /// Device upon which the payment was made.
        /// </summary>
        Guid DeviceId { get; set; }
        /// <summary>
        /// Amount of the transaction minus tip.
        /// </summary>
        decimal Amount { get; set; }
        
        /// <summary>
        /// Kept separate from Amount, which holds the original amount without the tip.
        /// </summary>
        decimal AmountAdjusted { get; set; }
        /// <summary>
        /// Type of payment  (debit, credit, account, etc.)
        /// </summary>
        Payments.PaymentType PaymentType { get; set; }
        /// <summary>
        /// Arbitrary notes indicating some info about the payment.
        /// </summary>
        string Notes { get; set; }
        /// <summary>
        /// Time at which the transaction occurred.
        /// </summary>
        Nullable<DateTime> TransactionTimestamp { get; set; }
        /// <summary>
        /// Drawer to which this transaction is tagged.
        /// </summary>
        Guid DrawerId { get; set; }
    }


}
