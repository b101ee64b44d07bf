/*
 * Names the kind of tender used for a payment: Cash (0) to CompCard (6), then Unknown (255) and
 * Refund (100).
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Payments
{
    [Serializable, DataContract]
    public enum PaymentType
    {
        [EnumMember]
        Cash,
        [EnumMember]
        CreditCard,
        [EnumMember]
        DebitCard,
        [EnumMember]
        GiftCard,
        [EnumMember]
        DepositApplied,
        [EnumMember]
        Alternate,
        [EnumMember]
        CompCard,
        [EnumMember]
        Unknown = 255,
        /// <summary>
        /// The aliases below carry no [EnumMember] and share their targets' values, so Credit
        /// equals CreditCard (1).
        /// </summary>
        Credit = CreditCard,
        AppliedDeposit = DepositApplied,
        Deposit = DepositApplied,
        AlternatePayment = Alternate,
        House = Alternate,
        Undefined = Unknown,
        [EnumMember]
        Refund = 100
    }
}
