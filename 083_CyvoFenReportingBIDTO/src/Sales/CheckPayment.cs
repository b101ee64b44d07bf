/*
 * Flat record of one payment on a check. It holds amounts, card brand, identifiers and transaction
 * kinds, and has no serialization attributes and no logic.
 */
namespace CyvoFen.Reporting.BI.DTO.Sales
{
    using System;
    using CyvoFen.Reporting.BI.DTO.Sales.Checks;
    using CyvoFen.Reporting.BI.DTO.Sales.Payments;

    public class CheckPayment
    {
        public int CheckNumber { get; set; }

        public Guid UserId { get; set; }
        public decimal PaymentAmount { get; set; }
        public decimal TipAmount { get; set; }
        /// <summary>
        /// Stored as given; nothing here derives it from PaymentAmount and TipAmount.
        /// </summary>
        public decimal TotalChargeAmount { get; set; }
        public string CardBrand { get; set; }
        public Guid PaymentOptionId { get; set; }
        public Guid PaymentId { get; set; }
        public bool TeamCheck { get; set; }
        public TransactionType TransactionType { get; set; }
        public Guid? ParentPaymentId { get; set; }
        public CheckTransactionType CheckTransactionType { get; set; }
    }
}
