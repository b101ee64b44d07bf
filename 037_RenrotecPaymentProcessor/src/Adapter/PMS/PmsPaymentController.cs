/*
 * Handles room-charge payments by passing them to the current PMS adapter from the injected
 * factory and writing the adapter's result back onto the payment. Posting and the card-number
 * check first require the payment to cover the check's whole unpaid balance, except for refunds.
 * Adjustments post a zero or negative payment against a parent and add its tip to that parent.
 * Voids go straight to the adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using log4net;
using Renrotec.DAL.DTO.Payments;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.OrderEntry.PmsManagement;

namespace Renrotec.PaymentProcessor.Adapter.PMS
{
    internal class PmsPaymentController : IAlternatePaymentController
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IPmsAdapterFactory _adapterFactory;

        public PmsPaymentController(IPmsAdapterFactory pmsAdapterFactory)
        {
            _adapterFactory = pmsAdapterFactory;
        }

        public async Task AdjustPaymentAsync(Payment payment, Check check, PaymentOption options)
        {
            // Only options with the AddNew interface accept adjustments, and a positive amount is
            // rejected, so an adjustment has a zero or negative amount.
            if (options.Interface != PaymentOptionInterface.AddNew)
            {
                throw new Exception("This payment option does not support payment adjustment.");
            }

            if (payment.Amount > 0)
            {
                throw new Exception("Payment amount can't be adjusted. Use refund payment.");
            }

            // The parent is looked up by ParentPaymentId, with Guid.Empty when that is unset. The
            // parent's reference code and sequence number are copied onto the adjustment before
            // posting.
            var parent = check.GetPaymentById(payment.ParentPaymentId ?? Guid.Empty);
            payment.ParentPayment = parent;
            payment.ReferenceCode = parent.ReferenceCode;
            payment.SequenceNumber = parent.SequenceNumber;
            payment.TransactionStatus = TransactionState.NotStarted;

            // PostPaymentAsync also runs the partial-payment check. The adjustment is marked
            // approved and its tip is added to the parent only after posting returns, so a failed
            // post leaves the parent's tip unchanged.
            await PostPaymentAsync(payment, check, options);

            payment.PaymentStatus = AuthorizationStatus.Approved;
            payment.TransactionStatus = TransactionState.Done;
            parent.TipAmount += payment.TipAmount;
        }

        public async Task AuthorizeByCardNumberAsync(Payment payment, Check check, PaymentOption options)
        {
            var residents = new List<Resident>();
            var adapter = _adapterFactory.GetCurrentPmsAdapter();

            ValidatePayment(payment, check, options);

            // Without required card capture, the account is looked up by room using the option's
            // default PMS card number, and any non-empty result passes. Otherwise the entered card
            // number is looked up.
            if (!options.RequireCaptureOfPmsCardNumber)
            {
                var result = await adapter.InquireByRoomAsync("Order Entry", options.DefaultPmsCardNumber).ConfigureAwait(false);
                if (result != null && result.Any())
                {
                    residents.AddRange(result);
                }
            }
            else
            {
                var result = await adapter.InquireByCardNumberAsync("Order Entry", payment.CardDetails.CardNumber).ConfigureAwait(false);
                residents.Add(result);
            }

            if (!residents.Any())
            {
                throw new PmsAccountNotFoundException("Account not found.");
            }
        }

        public async Task PostPaymentAsync(Payment payment, Check check, PaymentOption options)
        {
            ValidatePayment(payment, check, options);

            var result = await _adapterFactory.GetCurrentPmsAdapter().PostRoomChargeAsync("Order Entry", check, payment, options);
            payment.SetRoomChargeResult(result);
        }

        public async Task VoidPaymentAsync(Payment payment, Check check, PaymentOption options)
        {
            var result = await _adapterFactory.GetCurrentPmsAdapter().VoidRoomChargeAsync("Order Entry", check, payment, options);
            payment.SetRoomChargeResult(result);
            payment.PaymentStatus = AuthorizationStatus.Approved;
            payment.TransactionStatus = TransactionState.DoneVoid;
        }

        private void ValidatePayment(Payment payment, Check check, PaymentOption options)
        {
            // The payment must clear the whole balance including authorizations: with 50 unpaid, a
            // 30 payment leaves 20 and throws, while a 50 payment leaves 0 and passes.
            if (payment.TransactionType != TransactionType.RefundPayment &&
                check.UnpaidBalanceIncludeAuthorizations() - payment.Amount > 0)
            {
                throw new Exception("Partial payments are not allowed.");
            }
        }
    }

    internal static class PaymentExtensions
    {
        public static void SetRoomChargeResult(this Payment payment, RoomChargeResult result)
        {
            // The PMS transaction id becomes the payment's reference code, and the returned
            // balance is stored on the card details.
            payment.ReferenceCode = result.TransactionId.ToString();
            payment.CardDetails.Balance = result.Balance;
        }
    }
}
