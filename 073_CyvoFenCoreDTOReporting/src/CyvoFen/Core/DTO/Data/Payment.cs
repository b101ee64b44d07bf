/*
 * Print-side payment data: an enum of printable payment kinds, and a Payment record holding one
 * applied payment with its amounts, authorization results, card details, server, notes and an
 * encoded signature. Payment has no constructor, so every value and reference member starts at its
 * type's default until set.
 */
using System;
using System.Collections.Generic;

namespace CyvoFen.Core.DTO.Data
{
    /// <summary>
    /// Payment types as printed; the names match Renrotec.DAL.DTO.Payments.PaymentType (the print
    /// engine converts by name) plus the print-only ones.
    /// </summary>
    public enum PaymentType
    {
        /// <summary>
        /// Each member has an explicit number, so reordering or inserting members does not change
        /// the stored values. Unknown sits apart at 255, outside the run from 0 to 20.
        /// </summary>
        Cash = 0,
        CreditCard = 1,
        DebitCard = 2,
        GiftCard = 3,
        DepositApplied = 4,
        Alternate = 5,
        CompCard = 6,
        Credit = 7,
        Deposit = 8,
        AlternatePayment = 9,
        CardManagerGiftCard = 10,
        CashChange = 11,
        Check = 12,
        Gift = 13,
        Gratuity = 14,
        PaidOut = 15,
        Pre_Authorization = 16,
        SaleCreditCardPayment = 17,
        PreviousDeposit = 18,
        AlternateCharge = 19,
        CashEquivelent = 20,
        Unknown = 255
    }

    /// <summary>
    /// A payment applied to a printed check.
    /// </summary>
    [Serializable]
    public class Payment
    {
        /// <summary>
        /// Stays Guid.Empty until assigned.
        /// </summary>
        public Guid PaymentId { get; set; }
        public int PaymentNumber { get; set; }
        public PaymentType PaymentType { get; set; }
        public string PaymentTypeDisplayName { get; set; }
        public decimal Amount { get; set; }
        public decimal TipAmount { get; set; }
        public decimal Tender { get; set; }
        public decimal ChangeDue { get; set; }
        public decimal Balance { get; set; }
        /// <summary>
        /// Stays DateTime.MinValue unless set.
        /// </summary>
        public DateTime BusinessDate { get; set; }
        public string Notes { get; set; }
        public bool IsAuthorized { get; set; }
        public bool IsVoid { get; set; }
        public bool IsRefund { get; set; }
        public string AuthorizationStatus { get; set; }
        public string AuthorizationMessage { get; set; }
        public string ApprovalCode { get; set; }
        public string ReferenceCode { get; set; }
        public string TransactionType { get; set; }
        public string EntryType { get; set; }
        public string AppliedByServerName { get; set; }
        public string CardholderName { get; set; }
        public string CardNumberDisplay { get; set; }
        public string CardBrand { get; set; }
        public string MerchantId { get; set; }
        public bool PinVerified { get; set; }
        /// <summary>
        /// Stays null until assigned, since nothing in the class creates the list.
        /// </summary>
        public List<string> RequiredPrintData { get; set; }
        public string RoomNumber { get; set; }
        public string Base64EncodedCustomerSignature { get; set; }
    }
}
