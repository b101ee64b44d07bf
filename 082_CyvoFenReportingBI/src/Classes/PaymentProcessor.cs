/*
 * Groups payment records by payment type and reports totals over them for cash, credit, gift card,
 * deposit and alternate payments, plus overall totals. Callers feed payments in through AddPayment
 * or AddPayments and can take some out again by id with RemovePayments. Each reporting property
 * computes its value again on every read, with nothing cached. A property takes a list of types
 * from PaymentTypeMapping, gathers the stored payments for those types with PaymentsByType, and
 * narrows them with a SharedFilters rule for purchases or refunds. It then sums the Amount or
 * TipAmount of what is left, or counts it.
 */
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.Interfaces;
using CyvoFen.Reporting.BI.Mappings;

namespace CyvoFen.Reporting.BI.Classes
{
    /// <summary>
    /// The only state is the grouped payments, so every reading reflects all adds and removes made
    /// so far on this instance.
    /// </summary>
    public class PaymentProcessor : IPaymentProcessor
    {
        #region Private Variables



        /// <summary>
        /// Each payment is stored under the PaymentType it had when it was added, and only types
        /// that have received a payment get an entry.
        /// </summary>
        Dictionary<PaymentType, List<Payment>> _paymentsByType;

        /// <summary>
        /// Supplies the type lists used to select payments for each reporting group.
        /// </summary>
        PaymentTypeMapping _paymentTypeMappings;

        #endregion

        #region Constructor

        public PaymentProcessor()
        {
            Initiliaze();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called by the constructor so that both fields exist before any payment is added or any
        /// total is read.
        /// </summary>
        private void Initiliaze()
        {
            _paymentsByType = new Dictionary<PaymentType, List<Payment>>();

            _paymentTypeMappings = new PaymentTypeMapping();
        }

        public void AddPayments(IEnumerable<Payment> payments)
        {
            foreach (var payment in payments)
            {
                AddPayment(payment);
            }
        }

        /// <summary>
        /// No duplicate check is made, so adding the same payment twice stores it twice, and it is
        /// then summed and counted twice.
        /// </summary>
        public void AddPayment(Payment payment)
        {
            // The list for a type is created on its first payment.
            if (!_paymentsByType.ContainsKey(payment.PaymentType))
            {
                _paymentsByType.Add(payment.PaymentType, new List<Payment>());
            }

            _paymentsByType[payment.PaymentType].Add(payment);
        }

        /// <summary>
        /// A payment is looked up only in the list for the type it carries now. If its PaymentType
        /// differs from the type it was stored under, nothing is removed.
        /// </summary>
        public void RemovePayments(List<Payment> payments)
        {
            foreach (var payment in payments)
            {
                if (_paymentsByType.ContainsKey(payment.PaymentType))
                {
                    // Removes every entry in that type's list with a matching PaymentId, so
                    // duplicates added earlier all go together. An id that is not found is
                    // ignored.
                    _paymentsByType[payment.PaymentType].RemoveAll(p => p.PaymentId == payment.PaymentId);
                }
            }
        }

        #endregion

        #region Payment Properties

        /// <summary>
        /// For example, two cash purchases of 10 and 15 that both pass the purchase filter give 25
        /// here and 2 in CashSalesCollectedCount.
        /// </summary>
        public decimal CashSalesCollected
        {
            get { return ValidPurchasePaymentAmountTotalByType(_paymentTypeMappings.CashPaymentTypes); }
        }

        public decimal CashSalesRefunded
        {
            get { return ValidRefundPaymentAmountTotalByType(_paymentTypeMappings.CashPaymentTypes); }
        }

        /// <summary>
        /// The count is the filtered list's integer Count, returned as a double.
        /// </summary>
        public double CashSalesCollectedCount
        {
            get { return ValidPurchasePaymentCountTotalByType(_paymentTypeMappings.CashPaymentTypes); }
        }

        public double CashSalesRefundedCount
        {
            get { return ValidRefundPaymentCountTotalByType(_paymentTypeMappings.CashPaymentTypes); }
        }

        public decimal CreditSalesCollected
        {
            get { return ValidPurchasePaymentAmountTotalByType(_paymentTypeMappings.CreditPaymentTypes); }
        }

        public decimal CreditSalesRefunded
        {
            get { return ValidRefundPaymentAmountTotalByType(_paymentTypeMappings.CreditPaymentTypes); }
        }

        public double CreditSalesCollectedCount
        {
            get { return ValidPurchasePaymentCountTotalByType(_paymentTypeMappings.CreditPaymentTypes); }
        }

        public double CreditSalesRefundedCount
        {
            get { return ValidRefundPaymentCountTotalByType(_paymentTypeMappings.CreditPaymentTypes); }
        }

        /// <summary>
        /// Sums TipAmount rather than Amount over the same filtered credit purchases. For example,
        /// credit purchases with tips of 2 and 3 give 5.
        /// </summary>
        public decimal CreditTipsCollected
        {
            get { return ValidPurchaseTipAmountTotalByType(_paymentTypeMappings.CreditPaymentTypes); }
        }

        public decimal CreditTipsRefunded
        {
            get { return ValidRefundTipAmountTotalByType(_paymentTypeMappings.CreditPaymentTypes); }
        }

        public decimal GiftCardSalesCollected
        {
            get { return ValidPurchasePaymentAmountTotalByType(_paymentTypeMappings.GiftCardPaymentTypes); }
        }

        public decimal GiftCardSalesRefunded
        {
            get { return ValidRefundPaymentAmountTotalByType(_paymentTypeMappings.GiftCardPaymentTypes); }
        }

        public double GiftCardSalesCollectedCount
        {
            get { return ValidPurchasePaymentCountTotalByType(_paymentTypeMappings.GiftCardPaymentTypes); }
        }

        public double GiftCardSalesRefundedCount
        {
            get { return ValidRefundPaymentCountTotalByType(_paymentTypeMappings.GiftCardPaymentTypes); }
        }

        public decimal GiftCardTipsCollected
        {
            get { return ValidPurchaseTipAmountTotalByType(_paymentTypeMappings.GiftCardPaymentTypes); }
        }

        public decimal GiftCardTipsRefunded
        {
            get { return ValidRefundTipAmountTotalByType(_paymentTypeMappings.GiftCardPaymentTypes); }
        }

        public decimal DepositSalesCollected
        {
            get { return ValidPurchasePaymentAmountTotalByType(_paymentTypeMappings.DepositPaymentTypes); }
        }

        public decimal DepositSalesRefunded
        {
            get { return ValidRefundPaymentAmountTotalByType(_paymentTypeMappings.DepositPaymentTypes); }
        }

        public double DepositSalesCollectedCount
        {
            get { return ValidPurchasePaymentCountTotalByType(_paymentTypeMappings.DepositPaymentTypes); }
        }

        public double DepositSalesRefundedCount
        {
            get { return ValidRefundPaymentCountTotalByType(_paymentTypeMappings.DepositPaymentTypes); }
        }

        public decimal AlternateSalesCollected
        {
            get { return ValidPurchasePaymentAmountTotalByType(_paymentTypeMappings.AlternatePaymentTypes); }
        }

        public decimal AlternateSalesRefunded
        {
            get { return ValidRefundPaymentAmountTotalByType(_paymentTypeMappings.AlternatePaymentTypes); }
        }

        public double AlternateSalesCollectedCount
        {
            get { return ValidPurchasePaymentCountTotalByType(_paymentTypeMappings.AlternatePaymentTypes); }
        }

        public double AlternateSalesRefundedCount
        {
            get { return ValidRefundPaymentCountTotalByType(_paymentTypeMappings.AlternatePaymentTypes); }
        }

        public decimal AlternateTipsCollected
        {
            get { return ValidPurchaseTipAmountTotalByType(_paymentTypeMappings.AlternatePaymentTypes); }
        }

        public decimal AlternateTipsRefunded
        {
            get { return ValidRefundTipAmountTotalByType(_paymentTypeMappings.AlternatePaymentTypes); }
        }

        /// <summary>
        /// Uses the mapping's combined type list. If a type appears twice in that list, its
        /// payments are gathered twice by PaymentsByType.
        /// </summary>
        public decimal TotalPayments
        {
            get { return ValidPurchasePaymentAmountTotalByType(_paymentTypeMappings.AllPaymetTypes); }
        }

        public decimal TotalRefunds
        {
            get { return ValidRefundPaymentAmountTotalByType(_paymentTypeMappings.AllPaymetTypes); }
        }
        #endregion

        #region Payment Totals

        /// <summary>
        /// The early return keeps a null list from reaching Sum. Sum over an empty list would also
        /// give 0.
        /// </summary>
        public decimal SummedPaymentAmount(List<Payment> payments)
        {
            if (payments == null || payments.Count == 0)
                return 0;

            return payments.Sum(o => o.Amount);
        }

        /// <summary>
        /// Uses the same null and empty handling as SummedPaymentAmount, but sums the tip field.
        /// </summary>
        public decimal SummedTipAmount(List<Payment> payments)
        {

            if (payments == null || payments.Count == 0)
                return 0;

            return payments.Sum(o => o.TipAmount);
        }

        /// <summary>
        /// Uses the general SharedFilters.ValidPayments rule, not the purchase-only or refund-only
        /// one.
        /// </summary>
        public decimal ValidPaymentAmountTotalByType(List<PaymentType> paymentTypes)
        {
            return SummedPaymentAmount(ValidPaymentsByType(paymentTypes));
        }

        public decimal ValidPurchasePaymentAmountTotalByType(List<PaymentType> paymentTypes)
        {
            return SummedPaymentAmount(ValidPurchasePaymentsByType(paymentTypes));
        }

        /// <summary>
        /// Builds the full filtered list only to take its size.
        /// </summary>
        public double ValidPurchasePaymentCountTotalByType(List<PaymentType> paymentTypes)
        {
            return ValidPurchasePaymentsByType(paymentTypes).Count;
        }

        public decimal ValidRefundPaymentAmountTotalByType(List<PaymentType> paymentTypes)
        {
            return SummedPaymentAmount(ValidRefundPaymentsByType(paymentTypes));
        }

        public double ValidRefundPaymentCountTotalByType(List<PaymentType> paymentTypes)
        {
            return ValidRefundPaymentsByType(paymentTypes).Count;
        }

        public decimal ValidTipAmountTotalByType(List<PaymentType> paymentTypes)
        {
            return SummedTipAmount(ValidPaymentsByType(paymentTypes));
        }

        public decimal ValidPurchaseTipAmountTotalByType(List<PaymentType> paymentTypes)
        {
            return SummedTipAmount(ValidPurchasePaymentsByType(paymentTypes));
        }

        public decimal ValidRefundTipAmountTotalByType(List<PaymentType> paymentTypes)
        {
            return SummedTipAmount(ValidRefundPaymentsByType(paymentTypes));
        }

        public List<Payment> ValidPurchasePaymentsByType(List<PaymentType> paymentTypes)
        {
            return SharedFilters.ValidPurchasePayments(PaymentsByType(paymentTypes));
        }

        /// <summary>
        /// Copies the refunds and refund voids returned by the filter into a new list. Changes the
        /// caller makes to the returned list do not affect what the filter produced.
        /// </summary>
        public List<Payment> ValidRefundPaymentsByType(List<PaymentType> paymentTypes)
        {
            var invalidPayments = new List<Payment>();
            var refundedPaymentsByType = SharedFilters.ValidRefundsAndRefundVoids(PaymentsByType(paymentTypes));

            invalidPayments.AddRange(refundedPaymentsByType);
            return invalidPayments;
        }

        /// <summary>
        /// Copies the payments that pass the general validity filter into a new list, in the same
        /// way as the refund method.
        /// </summary>
        public List<Payment> ValidPaymentsByType(List<PaymentType> paymentTypes)
        {
            var validPayments = new List<Payment>();
            var validPaymentsByType = SharedFilters.ValidPayments(PaymentsByType(paymentTypes));

            validPayments.AddRange(validPaymentsByType);
            return validPayments;
        }
        #endregion

        /// <summary>
        /// Joins the stored lists for the requested types in the order the types are given, with
        /// unfiltered payments.
        /// </summary>
        public List<Payment> PaymentsByType(List<PaymentType> paymentTypes)
        {
            List<Payment> payments = new List<Payment>();

            // A type that is listed more than once adds its payments once for each time it is
            // listed.
            foreach (PaymentType type in paymentTypes)
            {
                // Types that have no stored payments are skipped, so an unknown type adds nothing
                // and causes no error.
                if (_paymentsByType.ContainsKey(type) && _paymentsByType[type] != null)
                    payments.AddRange(_paymentsByType[type]);
            }

            return payments;
        }
    }
}
