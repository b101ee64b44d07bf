/*
 * Declares a payment accumulator that takes payments one at a time or in batches and reverses them
 * through RemovePayments. Each payment family (cash, credit, gift card, deposit and alternate)
 * reports collected and refunded sales separately. Tips are tracked separately for credit, gift
 * card and alternate. Collected and refunded counts exist for cash, credit, gift card and
 * alternate.
 */
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;

namespace CyvoFen.Reporting.BI.Interfaces
{
    public interface IPaymentProcessor
    {
        void AddPayments(IEnumerable<Payment> payments);
        void AddPayment(Payment payment);
        void RemovePayments(List<Payment> payments);

        decimal CashSalesCollected { get; }
        decimal CashSalesRefunded { get; }
        /// <summary>
        /// Counts are typed double while amounts are decimal, so combining a count with a money
        /// total needs an explicit conversion.
        /// </summary>
        double CashSalesCollectedCount { get; }
        double CashSalesRefundedCount { get; }

        decimal CreditSalesCollected { get; }
        decimal CreditSalesRefunded { get; }
        double CreditSalesCollectedCount { get; }
        double CreditSalesRefundedCount { get; }

        decimal CreditTipsCollected { get; }
        decimal CreditTipsRefunded { get; }

        decimal GiftCardSalesCollected { get; }
        decimal GiftCardSalesRefunded { get; }
        double GiftCardSalesCollectedCount { get; }
        double GiftCardSalesRefundedCount { get; }

        decimal GiftCardTipsCollected { get; }
        decimal GiftCardTipsRefunded { get; }

        decimal DepositSalesCollected { get; }
        decimal DepositSalesRefunded { get; }

        decimal AlternateSalesCollected { get; }
        decimal AlternateSalesRefunded { get; }
        double AlternateSalesCollectedCount { get; }
        double AlternateSalesRefundedCount { get; }

        decimal AlternateTipsCollected { get; }
        decimal AlternateTipsRefunded { get; }

        decimal TotalPayments { get; }
        decimal TotalRefunds { get; }

        /// <summary>
        /// These two sum a list supplied by the caller, not the payments already added.
        /// </summary>
        decimal SummedPaymentAmount(List<Payment> payments);
        decimal SummedTipAmount(List<Payment> payments);
        /// <summary>
        /// Each ByType method matches against a caller-supplied list of payment types. They come in
        /// all-valid, purchase and refund variants and return payment amounts, tip amounts or the
        /// payments themselves.
        /// </summary>
        decimal ValidPaymentAmountTotalByType(List<PaymentType> paymentTypes);
        decimal ValidPurchasePaymentAmountTotalByType(List<PaymentType> paymentTypes);
        decimal ValidRefundPaymentAmountTotalByType(List<PaymentType> paymentTypes);
        decimal ValidTipAmountTotalByType(List<PaymentType> paymentTypes);
        decimal ValidPurchaseTipAmountTotalByType(List<PaymentType> paymentTypes);
        decimal ValidRefundTipAmountTotalByType(List<PaymentType> paymentTypes);
        List<Payment> ValidPurchasePaymentsByType(List<PaymentType> paymentTypes);
        List<Payment> ValidRefundPaymentsByType(List<PaymentType> paymentTypes);
        List<Payment> ValidPaymentsByType(List<PaymentType> paymentTypes);
        List<Payment> PaymentsByType(List<PaymentType> paymentTypes);
    }
}
