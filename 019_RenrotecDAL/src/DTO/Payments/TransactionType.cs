/*
 * Payment transaction kinds; several names are aliases of Purchase, PreAuthorization or Void, and
 * the others have their own numbers.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable]
    [DataContract]
    public enum TransactionType
    {
        /// <summary>
        /// Purchase is 0, the default, and CashPayment, CreditCard, Sale and Capture all equal it,
        /// so an unset value compares equal to each of them.
        /// </summary>
        [EnumMember]
        Purchase = 0,
        [EnumMember]
        Authorization = 1,
        [EnumMember]
        Void = 2,
        [EnumMember]
        Refund = 3,
        [EnumMember]
        PreAuthorization = 4,
        [EnumMember]
        PaymentAuthorization = 5,
        /// <summary>
        /// Authorize and PreAuth both equal PreAuthorization (4), which is distinct from
        /// Authorization (1), InitialAuth (25), Auth (24) and AuthorizationOnly (30).
        /// </summary>
        [EnumMember]
        Authorize = PreAuthorization,
        [EnumMember]
        CashPayment = Purchase,
        [EnumMember]
        CreditCard = Purchase,
        [EnumMember]
        Sale = Purchase,
        [EnumMember]
        Return = 10,
        [EnumMember]
        Capture = Purchase,
        [EnumMember]
        AddedTip = 12,
        [EnumMember]
        GiftCard = 13,
        [EnumMember]
        None = 14,
        [EnumMember]
        PartialVoid = 15,
        [EnumMember]
        Payment = 16,
        [EnumMember]
        PetitePayment = 17,
        [EnumMember]
        Revenue = 18,
        [EnumMember]
        Reversal = 19,
        [EnumMember]
        Tender = 20,
        [EnumMember]
        VoidCapture = 21,
        [EnumMember]
        FromPOSWebService = 22,
        [EnumMember]
        Swipe = 23,
        [EnumMember]
        Auth = 24,
        [EnumMember]
        InitialAuth = 25,
        [EnumMember]
        VoidRefund = 26,
        [EnumMember]
        RefundPayment = 27,
        [EnumMember]
        GeneralRefund = 28,
        [EnumMember]
        GeneralSale = 29,
        [EnumMember]
        AuthorizationOnly = 30,
        [EnumMember]
        TransactionRefund = 31,
        [EnumMember]
        PreAuth = PreAuthorization,
        [EnumMember]
        ReversalTransaction = 33,
        [EnumMember]
        Reverse = 34,
        /// <summary>
        /// SaleVoid equals Void (2); VoidCapture, VoidRefund and PartialVoid have their own
        /// numbers.
        /// </summary>
        [EnumMember]
        SaleVoid = Void
    }

}
