/*
 * Routes each credit-card operation to one of three ICreditCardWebServices back ends: a training
 * controller, a primary gateway controller and an offline controller. Every operation first sends
 * training payments to the training controller and skips all availability checks. Most operations
 * then throw a FaultException when neither the primary nor the offline controller reports its
 * payment network available. If only the primary is down they use the offline controller, and
 * otherwise the primary. Capture and the four void operations also send a payment whose parent was
 * taken offline and never recovered straight to the offline controller, and the voids never fall
 * back to offline when the primary is down.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor.Adapter.GARNOVO;

namespace Renrotec.PaymentProcessor.Adapter
{
    /// <summary>
    /// Implements the same interface it wraps, so callers can hold this proxy wherever a single
    /// controller is expected.
    /// </summary>
    public class CreditCardWebServiceProxy : ICreditCardWebServices
    {
        /// <summary>
        /// Primary controller; its PaymentNetworkAvailable drives routing in every method and is
        /// the only value this proxy's own PaymentNetworkAvailable reports.
        /// </summary>
        private readonly ICreditCardWebServices _creditCardController;
        /// <summary>
        /// Fallback when the primary network is down, and the target for follow-up operations on
        /// payments whose parent was made offline.
        /// </summary>
        private readonly ICreditCardWebServices _offlineCreditCardController;
        /// <summary>
        /// Receives every request with IsTraining set; its availability is never checked.
        /// </summary>
        private readonly ICreditCardWebServices _trainingCreditCardController;

        /// <summary>
        /// Builds all three controllers from the factory; only the primary depends on the chosen
        /// gateway.
        /// </summary>
        public CreditCardWebServiceProxy(PaymentControllerFactory.CreditGateway gateway)
        {
            _creditCardController = PaymentControllerFactory.GetCreditCardWebServices(gateway);
            _offlineCreditCardController = PaymentControllerFactory.GetOfflineCreditCardWebServices();
            _trainingCreditCardController = PaymentControllerFactory.GetTrainingCreditCardWebServicesFake();
        }

        /// <summary>
        /// Takes the primary and offline controllers from the caller, but the training controller
        /// still comes from the factory, so neither constructor lets it be replaced.
        /// </summary>
        public CreditCardWebServiceProxy(ICreditCardWebServices creditCardController, ICreditCardWebServices offlineCreditCardController)
        {
            _creditCardController = creditCardController;
            _offlineCreditCardController = offlineCreditCardController;
            _trainingCreditCardController = PaymentControllerFactory.GetTrainingCreditCardWebServicesFake();
        }

        /// <summary>
        /// Returns the runtime type of the wrapped primary controller, not of this proxy.
        /// </summary>
        public Type GetControllerType() => _creditCardController.GetType();

        /// <summary>
        /// Looks only at the primary controller's type, not at network availability, so a
        /// controller whose network is down still counts as actionable.
        /// </summary>
        public bool IsActionableCreditCardController()
        {
            var controllerType = GetControllerType();
            // Exact type equality, so a subclass of either type would still count as actionable.
            return controllerType != typeof(DisabledCreditCardWebServices)
                   && controllerType != typeof(NotSupportedCreditCardWebServices);
        }

        /// <summary>
        /// Example: primary unavailable and offline available routes to the offline controller;
        /// both available uses the primary; both unavailable throws.
        /// </summary>
        public Task<CreditCardPaymentResponse> AuthorizeAsync(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.AuthorizeAsync(request);

            // The method is not async, so this fault is thrown directly to the caller at the call,
            // not stored in a returned task.
            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.AuthorizeAsync(request);
            return _creditCardController.AuthorizeAsync(request);
        }

        public Task<CreditCardPaymentResponse> CaptureAsync(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.CaptureAsync(request);
            // A parent that went offline and has no OfflineRecoveredPayment is captured offline
            // even when the primary network is up, and this check runs before the availability
            // test, so it never throws here. Once OfflineRecoveredPayment is set, the request
            // falls through to the normal routing below.
            if (request.ParentPayment != null && request.ParentPayment.Offline && request.ParentPayment.OfflineRecoveredPayment == null)
                return _offlineCreditCardController.CaptureAsync(request);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            // Reached only when the offline network is available, because the check above already
            // threw when both were down.
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.CaptureAsync(request);
            return _creditCardController.CaptureAsync(request);
        }

        /// <summary>
        /// Routes exactly like AuthorizeAsync: training first, fault if both networks are down,
        /// offline only when the primary is down.
        /// </summary>
        public Task<CreditCardPaymentResponse> SaleAsync(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.SaleAsync(request);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.SaleAsync(request);
            return _creditCardController.SaleAsync(request);
        }

        /// <summary>
        /// Synchronous counterpart of the sale path with the same routing; the fault and the
        /// controller's result both come back directly, not through a task.
        /// </summary>
        public CreditCardPaymentResponse SaleFromCardOnFile(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.SaleFromCardOnFile(request);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.SaleFromCardOnFile(request);
            return _creditCardController.SaleFromCardOnFile(request);
        }

        /// <summary>
        /// Same routing as AuthorizeAsync; refunds never look at the parent payment, so an offline
        /// parent does not force the offline controller.
        /// </summary>
        public Task<CreditCardPaymentResponse> RefundAsync(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.RefundAsync(request);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.RefundAsync(request);
            return _creditCardController.RefundAsync(request);
        }

        /// <summary>
        /// Same routing as AuthorizeAsync.
        /// </summary>
        public Task<CreditCardPaymentResponse> AdjustChargeAsync(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.AdjustChargeAsync(request);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.AdjustChargeAsync(request);
            return _creditCardController.AdjustChargeAsync(request);
        }

        /// <summary>
        /// Unlike the sale and capture paths, there is no offline fallback after the parent check.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidSaleAsync(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.VoidSaleAsync(request);
            // Same parent test as CaptureAsync: an unrecovered offline parent is voided by the
            // offline controller without any availability check.
            if (request.ParentPayment != null && request.ParentPayment.Offline &&
                request.ParentPayment.OfflineRecoveredPayment == null) return _offlineCreditCardController.VoidSaleAsync(request);

            // Only the primary's availability matters here. Example: primary down and offline up
            // throws, where AuthorizeAsync would have used the offline controller.
            if (!_creditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }

            return _creditCardController.VoidSaleAsync(request);
        }

        /// <summary>
        /// Same routing as VoidSaleAsync: training, then unrecovered offline parent, then primary
        /// only or fault.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidRefundAsync(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.VoidRefundAsync(request);
            if (request.ParentPayment != null && request.ParentPayment.Offline &&
                request.ParentPayment.OfflineRecoveredPayment == null) return _offlineCreditCardController.VoidRefundAsync(request);

            if (!_creditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }

            return _creditCardController.VoidRefundAsync(request);
        }

        /// <summary>
        /// Same routing as VoidSaleAsync.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidCaptureSaleAsync(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.VoidCaptureSaleAsync(request);
            if (request.ParentPayment != null && request.ParentPayment.Offline &&
                request.ParentPayment.OfflineRecoveredPayment == null) return _offlineCreditCardController.VoidCaptureSaleAsync(request);

            if (!_creditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }

            return _creditCardController.VoidCaptureSaleAsync(request);
        }

        /// <summary>
        /// Same routing as VoidSaleAsync.
        /// </summary>
        public Task<CreditCardPaymentResponse> VoidAuthorizationAsync(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.VoidAuthorizationAsync(request);
            if (request.ParentPayment != null && request.ParentPayment.Offline &&
                request.ParentPayment.OfflineRecoveredPayment == null) return _offlineCreditCardController.VoidAuthorizationAsync(request);

            if (!_creditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }

            return _creditCardController.VoidAuthorizationAsync(request);
        }

        /// <summary>
        /// Card-storage calls use the same fallback routing as AuthorizeAsync, so with the primary
        /// down the offline controller handles saving.
        /// </summary>
        public CreditCardVaultResponse SaveCreditCard(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.SaveCreditCard(request);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.SaveCreditCard(request);
            return _creditCardController.SaveCreditCard(request);
        }

        /// <summary>
        /// Same fallback routing as SaveCreditCard.
        /// </summary>
        public CreditCardVaultResponse DeleteCreditCard(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.DeleteCreditCard(request);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.DeleteCreditCard(request);
            return _creditCardController.DeleteCreditCard(request);
        }

        /// <summary>
        /// Status queries follow the AuthorizeAsync routing and ignore the parent payment.
        /// </summary>
        public CreditCardStatusResponse QuerySaleStatus(Payment request)
        {
            if (request.IsTraining) return _trainingCreditCardController.QuerySaleStatus(request);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.QuerySaleStatus(request);
            return _creditCardController.QuerySaleStatus(request);
        }

        public CreditCardStatusResponse QueryPreAuthStatus(Payment pmt)
        {
            if (pmt.IsTraining) return _trainingCreditCardController.QueryPreAuthStatus(pmt);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.QueryPreAuthStatus(pmt);
            return _creditCardController.QueryPreAuthStatus(pmt);
        }

        /// <summary>
        /// Passes the transaction type through unchanged to whichever controller is chosen.
        /// </summary>
        public CreditCardPaymentResponse QueryPaymentStatus(Payment pmt, CreditCardTransactionType type)
        {
            if (pmt.IsTraining) return _trainingCreditCardController.QueryPaymentStatus(pmt, type);

            if (!_creditCardController.PaymentNetworkAvailable && !_offlineCreditCardController.PaymentNetworkAvailable)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_request_not_supported),
                    CommonResource.payment_request_not_supported);
            }
            if (!_creditCardController.PaymentNetworkAvailable) return _offlineCreditCardController.QueryPaymentStatus(pmt, type);
            return _creditCardController.QueryPaymentStatus(pmt, type);
        }

        /// <summary>
        /// Reports only the primary network, so it returns false even when the offline controller
        /// would still serve AuthorizeAsync or SaleAsync.
        /// </summary>
        public bool PaymentNetworkAvailable
        {
            get { return _creditCardController.PaymentNetworkAvailable; }
        }
    }
}
