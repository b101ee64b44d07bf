/*
 * Kinds of payment transaction: Purchase to PaymentAuthorization take 0 to 5, and OverPay,
 * GiftCardIssue and Deposit take 100 to 102.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    [Serializable, DataContract]
    public enum TransactionType
    {
        [EnumMember]
        Purchase,
        [EnumMember]
        Authorization,
        [EnumMember]
        Void,
        [EnumMember]
        Refund,
        [EnumMember]
        PreAuthorization,
        [EnumMember]
        PaymentAuthorization,
        /// <summary>
        /// The upper-case aliases have no [EnumMember]: CAPTURE is Purchase (0), VOID is Void (2),
        /// REFUND is Refund (3).
        /// </summary>
        CAPTURE = Purchase,
        VOID = Void,
        REFUND = Refund,
        [EnumMember]
        OverPay = 100,
        [EnumMember]
        GiftCardIssue = 101,
        [EnumMember]
        Deposit = 102
    }
    
}
