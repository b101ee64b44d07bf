/*
 * Handles the "checks/addpayment" request. It first requires a check id or number, then normalizes
 * and validates the payment and finds the check in its validated session. The mapped payment is
 * rejected if it exceeds the balance due; otherwise it is appended to the check. The check service
 * then updates payment info, applies payments and accrues rewards, after which the check is copied
 * to the master check and the vault is updated. Finally, payment-received messages go out, a
 * receipt is printed when the cached location asks for printing after payment, and the applied
 * payment is returned in the microsite's format.
 */
using System;
using System.Linq;
using AutoMapper;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.PaymentManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SessionManagement;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.OrderEntry.CalculationEngine;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckAddPaymentHandler : IWebOrderHandler<WebOrderingAddPaymentResponse>
    {
        private const string HandlerType = "checks/addpayment";
        private readonly ISessionManager _sessionManager;
        private readonly ICheckService _checkService;
        private readonly IWebOrderingValidationService _webOrderingValidationService;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
        /// <summary>
        /// Used in this handler only to register the server device id that the payment messages and
        /// the receipt are sent for.
        /// </summary>
        private readonly IOrderManager _orderManager;

        public CheckAddPaymentHandler(
            ISessionManager sessionManager,
            ICheckService checkService,
            IWebOrderingValidationService webOrderingValidationService,
            IWebOrderingCompatibilityManager webOrderingCompatibilityManager,
            IOrderManager orderManager)
        {
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _webOrderingValidationService = webOrderingValidationService.ThrowIfNull(nameof(webOrderingValidationService));
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
            _orderManager = orderManager.ThrowIfNull(nameof(orderManager));
        }

        public bool IsLoggable => true;
        public bool AuditLogEnabled => true;
        public string Type => HandlerType;

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingAddPaymentResponse Handle(JToken token)
        {
            // Prepare the request
            var typedRequest = token?.ToObject<WebOrderingAddPaymentRequest>();

            // As in the memo handler, null, Guid.Empty and zero all count as missing. The request
            // fails only when both the id and the number are missing.
            if ((typedRequest.CheckId == null || typedRequest.CheckId == Guid.Empty)
                && (typedRequest.CheckNumber == null || typedRequest.CheckNumber == 0))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_check);
            }
            // Microsite backward compatibilities 
            _webOrderingCompatibilityManager.UpdatePayment(typedRequest.Payment);

            // Validations
            _webOrderingValidationService.ThrowIfInvalidPayment(typedRequest.Payment);

            // As all the sessions should be already loaded, we call directly get & validate
            UserSession userSession;
            Check check;
            // CheckId takes precedence. CheckNumber is used only when the id is null or
            // Guid.Empty.
            if (typedRequest.CheckId != null && typedRequest.CheckId != Guid.Empty)
            {
                userSession = _sessionManager.GetAndValidateCheckSession((Guid)typedRequest.CheckId);
                check = userSession.GetCheckById(typedRequest.CheckId.Value);
            }
            else
            {
                userSession = _sessionManager.GetAndValidateCheckSession((int)typedRequest.CheckNumber);
                check = userSession.GetCheckByNumber(typedRequest.CheckNumber);
            }

            // Validation for max payment
            var payment = Mapper.Map<Payment>(typedRequest.Payment, opt =>
            {
                opt.DisableCache = true;
            });
            // The predicate rejects a mapped Amount above check.BalanceDue() with the
            // invalid-amount message. An equal amount passes: with a balance of 20.00, an amount
            // of 20.00 is accepted and 20.01 is rejected.
            payment.ThrowIf(null, x => x.Amount > check.BalanceDue(),
                CommonResource.webordering_invalid_payment_amount);

            // The payment must already be in AppliedPayments before the service calls below run,
            // because they work from the check's payment list.
            AddPayment(check, payment);

            // Update the information based on the last payment
            _checkService.UpdatePaymentInfo(check, userSession.SessionId, userSession.DeviceId);

            // Runs after UpdatePaymentInfo and before rewards are accrued, so rewards see the
            // check with its payments already applied.
            _checkService.ApplyPayments(check, userSession.DeviceId);

            // Accrue rewards for the unique customer if exist
            _checkService.AccrueRewards(userSession, check);

            // Sync master checks
            Mapper.Map(check, userSession.MasterCheck);

            // The vault is updated only after the master check has been synced, so it receives the
            // session with the new payment included.
            _checkService.UpdateVault(userSession);

            // Find the payment in the check applied payments
            var appliedPayment = check.AppliedPayments.FirstOrDefault(pay => pay.PaymentId == payment.PaymentId);

            // Print receipts
            var deviceId = _orderManager.RegisterServerDevice();
            // Payment-received messages are sent for this check on the freshly registered server
            // device, whether or not a receipt is printed.
            _sessionManager.SendPaymentReceivedMessages(userSession, deviceId, check.CheckId);
            // If no cached location matches the session, no receipt is printed.
            if (CacheManager.Instance.Locations
                .FirstOrDefault(l => l.LocationId == userSession.LocationId)
                ?.PrintAfterPay == true)
            {

                // Prints the order receipt for this check on the same server device. The remaining
                // arguments are passed as fixed values.
                PrintEngineManager.Instance.PrintOrderReceipt(userSession, deviceId, check.CheckId, false, true, false, 0, Guid.Empty, false);
            }

            // The response is built from the entry found in AppliedPayments by PaymentId after the
            // service calls have run, and it is converted back to the microsite's format below.
            var webOrderingPayment = Mapper.Map<Data.WebOrdering.WebOrderingPayment>(appliedPayment, opt =>
            {
                opt.DisableCache = true;
            });

            // Microsite backward compatibilities 
            _webOrderingCompatibilityManager.UpdatePayment(webOrderingPayment);

            // Return Response
            return new WebOrderingAddPaymentResponse
            {
                CheckId = check.CheckId,
                CheckNumber = check.CheckNumber,
                Payment = webOrderingPayment,
                Succeeded = true
            };
        }

        /// <summary>
        /// Untyped entry point of the handler contract. It forwards to the typed Handle and returns
        /// the response as object.
        /// </summary>
        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }

        private void AddPayment(Check check, Payment payment)
        {
            // Creates the list on first use, so a check with no payments yet can still accept one.
            // Later payments are appended in arrival order.
            if (check.AppliedPayments == null)
                check.AppliedPayments = new System.Collections.Generic.List<Payment>();

            check.AppliedPayments.Add(payment);
        }
    }
}
