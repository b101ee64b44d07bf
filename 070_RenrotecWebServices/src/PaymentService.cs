/*
 * Exposes the payment operations of the WCF web service. Check queries go straight to the session
 * manager, and the drawer-opening, no-sale and lock-query operations validate the session or
 * device before acting. ApplyPayment is the central path: it rejects a locked check, takes a
 * TimedLock keyed by check id, validates the balance, binds the session and payment to the user's
 * cash drawer, and sends the payment to a per-type helper that fills in the ApplyPaymentResponse.
 * NoSale builds on ApplyPayment by posting a zero cash payment to a new check. The shared state is
 * the TimedLock table keyed by check id and the drawer id stored on the user session.
 */
namespace Renrotec.WebServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel.Discovery;

    using Audit.WCF;

    using Renrotec.Common;
    using Renrotec.Common.Exceptions;
    using Renrotec.Common.Infrastructure;
    using Renrotec.Common.Session;
    using Renrotec.Common.Utilities;
    using Renrotec.DAL;
    using Renrotec.DAL.Configuration;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.DataCards.CreditCards;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.DAL.Mapper.Payment;
    using Renrotec.PaymentManagement;
    using Renrotec.DAL.DTO.DataCards.GiftCards;
    using Renrotec.MemberManagement;
    using Renrotec.ConfigurationManagement;
    using Renrotec.PrintEngine.PrintManagement;
    using Renrotec.SessionManagement;
    using Renrotec.WebServices.Data;
    using Renrotec.WebServices.WCF;
    using log4net;
    using System.ServiceModel;
    using PaymentOptionApiInterface = Renrotec.DAL.DTO.Payments.PaymentOptionInterface;
    using Renrotec.TableManagement;
    using Renrotec.TransactionManagement;
    using Renrotec.Common.Utils;
    using Renrotec.PaymentManagement.Objects;
    using Renrotec.PaymentProcessor;
    using System.Threading.Tasks;
    using Renrotec.CacheManagement;
    using Renrotec.DrawerManagement;
    using Renrotec.AlertManagement.Interfaces;
    using CyvoFen.OrderEntry.CalculationEngine;
    using CyvoFen.OrderEntry.CoinDispenserManagement;
    using CyvoFen.OrderEntry.CoinDispenserManagement.Commands;
    using System.Collections.Concurrent;
    using System.Threading;
    using System.Security.Cryptography.X509Certificates;
    using CyvoFen.Framework.Core;

    using Resources = Renrotec.Common.Exceptions.Resources;
    using OrderType = Renrotec.DAL.DTO.OrderType;

    /// <summary>
    /// The main payment service.
    /// </summary>
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    [Renrotec.WebServices.Performance.PerformanceCounters("Renrotec.WebServices.PaymentService", "RENROTEC Payment web service API")]
    public partial class PaymentService : IPaymentService
    {
        #region Fields

        /// <summary>
        /// Collaborators supplied through the constructor; several methods use
        /// RenrotecServices.SessionMgr or static factories such as CreditCardManager.CreateInstance
        /// instead of these fields.
        /// </summary>
        private readonly OrderEntryConfiguration _configuration;
        private readonly ICustomerManager _customerManager;
        private readonly IGiftCardManagerLegacyMethods _giftCardManager;
        private readonly IOrderService _orderService;
        private readonly ISessionManager _sessionManager;
        private readonly ITableManager _tableManager;
        private readonly ICoinDispenserManager _coinDispenserManager;
        private readonly ICacheManager _cacheManager;
        private readonly IConfigurationUnitOfWork _configurationUnitOfWork;
        private readonly IDrawerManager _drawerManager;
        private readonly IAlertManager _alertManager;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentService"/> class.
        /// </summary>
        /// <param name="configuration">
        /// The configuration.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="configuration" /> is <see langword="null" />.
        /// </exception>
        public PaymentService(
            OrderEntryConfiguration configuration,
            ICustomerManager customerManager,
            IGiftCardManagerLegacyMethods giftCardManager,
            IOrderService orderService,
            ISessionManager sessionManager,
            ITableManager tableManager,
            ICoinDispenserManager coinDispenserManager,
            ICacheManager cacheManager,
            IConfigurationUnitOfWork configurationUnitOfWork,
            IDrawerManager drawerManager,
            IAlertManager alertManager)
        {
            // Guard clauses run before any field is assigned, so a failed check leaves no partly
            // built instance.
            if (configuration == null)
                throw new ArgumentNullException("configuration");
            if (customerManager == null)
                throw new ArgumentNullException("customerManager");
            if (giftCardManager == null)
                throw new ArgumentNullException("giftCardManager");
            if (orderService == null)
                throw new ArgumentNullException("orderService");
            if (sessionManager == null)
                throw new ArgumentNullException("sessionManager");
            if (tableManager == null)
                throw new ArgumentNullException("tableManager");
            if (cacheManager == null)
                throw new ArgumentNullException("cachManager");
            if (configurationUnitOfWork == null)
                throw new ArgumentNullException("configurationUnitOfWork");
            if (drawerManager == null)
                throw new ArgumentNullException("drawerManager");
            if (alertManager == null)
                throw new ArgumentNullException("alertManager");

            // The fields are readonly, so these references stay fixed for the life of the service
            // instance.
            _configuration = configuration;
            _customerManager = customerManager;
            _giftCardManager = giftCardManager;
            _orderService = orderService;
            _sessionManager = sessionManager;
            _tableManager = tableManager;
            _coinDispenserManager = coinDispenserManager;
            _cacheManager = cacheManager;
            _configurationUnitOfWork = configurationUnitOfWork;
            _drawerManager = drawerManager;
            _alertManager = alertManager;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Required function to initialize a Payment device.
        /// </summary>
        /// <param name="deviceId">
        /// The device.
        /// </param>
        public void InitializePaymentDevice(Guid deviceId)
        {
            // The credit card manager comes from its static factory rather than from the
            // constructor dependencies, so device setup does not use any injected collaborator.
            CreditCardManager ccm = CreditCardManager.CreateInstance();
            ccm.InitializeDevice(deviceId);
        }

        /// <summary>
        /// This function returns all the applicable Checks for the particular order session
        /// It is used the the client to fill the payment corkboard UI.
        /// </summary>
        /// <param name="deviceId">
        /// Id of device which called the function
        /// </param>
        /// <param name="sessionId">
        /// Id of current ordering session
        /// </param>
        /// <returns>
        /// An array of Check request detail for the session
        /// </returns>
        public ICollection<Check> RequestChecks(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat(
                "RequestChecks called:  SessionId = {0}, deviceId = {1}", sessionId, deviceId);
            // Pure delegation: the checks are returned exactly as the session manager produces
            // them, with no filtering here.
            return _sessionManager.GetChecksBySessionId(sessionId);
        }

        /// <summary>
        /// Request all master checks associated with a location
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns>List of checks</returns>
        public ICollection<Check> RequestChecksByLocation(Guid locationId)
        {
            Log.DebugFormat("RequestChecksByLocation called:  LocationID = {0}", locationId);
            // Looks up checks by location rather than by session, so no session or device
            // validation is done first.
            return _sessionManager.GetChecksByLocationId(locationId);
        }

        /// <summary>
        /// Request the check which represents the entire session.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public Check RequestMasterCheck(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat(
                "RequestMasterCheck called:  SessionId = {0}, deviceId = {1}", sessionId, deviceId);
            // Unlike RequestChecks, this returns the single check that represents the whole
            // session.
            return _sessionManager.GetMasterCheck(sessionId);
        }

        /// <summary>
        /// This function causes the cash change drawer connected to the Payment device to open.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public bool OpenCashDrawerAtLocation(Guid sessionId, Guid deviceId, Guid locationId)
        {
            Log.DebugFormat("OpenCashDrawerAtLocation: sessionId = {0}, deviceId = {1}, locationId = {2}", sessionId, deviceId, locationId);
            // The session is validated with the throw option set, so an invalid session stops the
            // call before any training or printer lookup.
            Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);

            //Open a physical drawer and return true, but only if we're not in traning mode of cache or the session.
            var isTrainingMode = _cacheManager.IsTrainingLocation(locationId) ||
                                 OrderEntryInstanceContext.UserIsEnlistedInTraining;

            //Check whether we're in training mode one more time looking up the session.
            if (!isTrainingMode)
            {
                // Reaches here only when neither the cached location flag nor the instance context
                // marks training; the session's own IsTraining flag is the last of the three
                // checks.
                ISessionManager sessionManager = RenrotecServices.SessionMgr;
                UserSession userSession = sessionManager.GetUserSession(sessionId);
                isTrainingMode = userSession.IsTraining;

                if (!isTrainingMode)
                {
                    var myConfiguration = new ConfigurationManager();
                    // A printer configured for the device takes precedence over the location
                    // printer.
                    var printer = myConfiguration.GetDevicePrinter(deviceId);
                    // The drawer is resolved from the device and the drawer id held on the
                    // session; if none is found, the drawer number passed to the print engine
                    // falls back to 0.
                    var drawer = _drawerManager.GetDrawerByDrawerId(deviceId, userSession.DrawerId);

                    // With no device printer, the drawer kick goes to the location's printer, for
                    // example location L with drawer number 2 gives OpenCashDrawerAtLocation(L,
                    // 2).
                    if (printer == null)
                    {
                        // Open drive on location printer:
                        PrintEngineManager.Instance.OpenCashDrawerAtLocation(locationId, drawer?.DrawerNumber ?? 0);
                    }
                    else
                    {
                        // Override location drawer for device printer drawer
                        Log.DebugFormat("Override location {0} drawer for device printer drawer, printer Id {1}", locationId, printer.PrinterId);
                        PrintEngineManager.Instance.OpenCashDrawerForPrinterId(printer.PrinterId, drawer?.DrawerNumber ?? 0);
                    }
                }
            }

            if (isTrainingMode)
                Log.DebugFormat("Session {0} is a training session. Drawer will not open.", sessionId);

            // Returns true in every path that gets this far, including training mode where no
            // drawer was opened, so callers cannot tell from the result whether a drawer moved.
            return true;
        }

        [AuditBehavior()]
        public async Task<bool> NoSale(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("NoSale Called: SessionId = {0}, deviceId = {1}", sessionId, deviceId);
            // Stays false unless the check is created, the zero payment succeeds and a user
            // session is present.
            bool result = false;

            try
            {
                ISessionManager sessionMgr = RenrotecServices.SessionMgr;
                UserSession us = sessionMgr.GetUserSession(sessionId);
                // Rejects the call before any check is created if the current user may not act on
                // this session.
                OrderEntryInstanceContext.ValidateUserCanActOnSession(us);

                // The check id is generated here so the payment below can reference the same check
                // that CreateCheck adds.
                Guid checkId = Guid.NewGuid();

                // The check is typed NoSale with a Sales transaction type, so the cash helper
                // later classifies the zero payment as a Sale.
                if (_orderService.CreateCheck(sessionId, deviceId, checkId, OrderType.NoSale, CheckTransactionType.Sales))
                {
                    // A zero-amount cash payment carries the training flag from the session, so
                    // training no-sales stay marked as training.
                    Payment pmt = new Payment
                    {
                        PaymentId = Guid.NewGuid(),
                        SessionId = sessionId,
                        DeviceId = deviceId,
                        CheckId = checkId,
                        BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(),
                        PaymentType = PaymentType.Cash,
                        Amount = 0M,
                        TipAmount = 0M,
                        IsTraining = us.IsTraining
                    };
                    // Goes through the full ApplyPayment path, including the check lock, balance
                    // validation, drawer binding and cash dispatch; with Amount 0 and TipAmount 0
                    // the sum is not negative, so the payment is recorded as a Sale.
                    ApplyPaymentResponse response = await ApplyPayment(pmt);

                    if (response.Succeeded)
                    {
                        // Even after a successful payment, the no-sale message and a true result
                        // depend on the session being present.
                        if (us != null)
                        {
                            CreditCardManager cm = CreditCardManager.CreateInstance();
                            // The no-sale message is sent only after the zero payment is applied.
                            // The method returns true once the no-sale message has been sent.
                            cm.SendNoSaleMessage(sessionId, deviceId, us.LocationId);
                            result = true;
                        }
                    }
                }
                else
                {
                    Log.Error("Failed to create a no-sale check");
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat(
                    "NoSale, Error = {0}, Stack = {1}",
                    ex.Message,
                    ex.StackTrace);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }

            return result;
        }

        public bool CashPaymentRequest(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("*** CashPaymentRequest called:  SessionId = {0} ***", sessionId);

            bool result;
            try
            {
                CreditCardManager cm = CreditCardManager.CreateInstance();
                UserSession us = _sessionManager.GetUserSession(sessionId);

                // A missing session is reported as a device-not-attached fault carrying the device
                // id; the catch below logs it and rethrows it unchanged.
                if (us == null)
                {
                    throw new FaultException<RenrotecDeviceNotAttachedException>(
                        new RenrotecDeviceNotAttachedException(
                            string.Format(Resources.CommonResource.session_invalid_device, deviceId)),
                        Resources.CommonResource.faultreason_InvalidSession);
                }

                // The requested amount is the sum of SubTotal over every check in the session, for
                // example checks of 10.00 and 5.50 give 15.50.
                decimal amount = us.GetReadOnlyCheckList().Sum(c => c.SubTotal);
                // The boolean result comes straight from the credit card manager; this method adds
                // only the amount and the session's location.
                result = cm.CashPaymentRequest(sessionId, deviceId, us.LocationId, amount);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Checks if a Check has a Timed Lock.
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="sessionId">Session Id</param>
        /// <param name="checkId">Check Id</param>
        /// <exception cref="System.ServiceModel.FaultException{T}">
        /// The current session is not valid.
        /// or
        /// The current check is not valid
        /// </exception>
        /// <returns>Locked result</returns>
        public bool IsCheckLocked(Guid deviceId, Guid sessionId, Guid checkId)
        {
            Log.DebugFormat("IsCheckLocked called: DeviceId = {0}, SessionId = {1}, CheckId = {2}.", deviceId, sessionId, checkId);
            // The device is validated first, so an unknown device faults before any session
            // lookup.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var sessionManager = RenrotecServices.SessionMgr;
            var userSession = sessionManager.GetUserSession(sessionId);

            if (userSession == null)
            {
                throw new FaultException<RenrotecInvalidSessionException>(
                    new RenrotecInvalidSessionException(
                        string.Format(
                            Resources.CommonResource.session_invalid_session,
                            sessionId)),
                    Resources.CommonResource.faultreason_InvalidSession);
            }

            // A session with a null Checks collection yields a null check, which the next test
            // turns into an invalid-check fault.
            var check = userSession.Checks?.Where(c => c.CheckId == checkId).FirstOrDefault();

            if (check == null || check.CheckId.IsEmpty())
            {
                throw new FaultException<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(
                        string.Format(
                            Resources.CommonResource.check_invalid_check,
                            deviceId)),
                    Resources.CommonResource.faultreason_InvalidCheck);
            }

            // The lock state is read only after the check is confirmed to belong to the session.
            var result = TimedLock.IsLocked(checkId);
            Log.DebugFormat("IsCheckLocked: {0}.", result);

            return result;
        }


        /// <summary>
        /// Releases a Lock that has been obtained for a Check. The instance of the
        /// TimedLock have to be under the NSPay originator.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="sessionId"></param>
        /// <param name="checkId"></param>
        /// <returns>bool result</returns>
        public ReleaseNSPayLockResponse ReleaseNSPayLock(Guid sessionId, Guid deviceId, Guid checkId)
        {
            // Session and device are validated together with the throw option, so the session
            // lookup below runs only for a valid pair.
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
            UserSession userSession = _sessionManager.GetUserSession(sessionId);

            // The empty-id test runs first, so an empty id is rejected without searching the
            // session's checks.
            if (checkId.IsEmpty() || userSession.GetCheckById(checkId) == null)
            {
                throw new FaultException<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(Resources.CommonResource.check_invalid_check),
                    Resources.CommonResource.faultreason_InvalidCheck);
            }

            // The release outcome and its message come from TimedLock as a tuple and are copied
            // one-to-one into the response.
            Tuple<bool, string> releaseTuple = TimedLock.ReleaseNSPayLock(checkId);
            return new ReleaseNSPayLockResponse
            {
                Succeeded = releaseTuple.Item1,
                Message = releaseTuple.Item2
            };
        }

        public LockOriginator? GetLockOriginator(
            Guid deviceId,
            Guid sessionId,
            Guid lockId)
        {
            Log.DebugFormat("GetLockOriginator called: DeviceId = {0}, SessionId = {1}.", deviceId, sessionId);
            // Only the device and the existence of the session are checked; the lock id is passed
            // to TimedLock as given.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var sessionManager = RenrotecServices.SessionMgr;
            var userSession = sessionManager.GetUserSession(sessionId);

            if (userSession == null)
            {
                throw new FaultException<RenrotecInvalidSessionException>(
                    new RenrotecInvalidSessionException(
                        string.Format(
                            Resources.CommonResource.session_invalid_session,
                            sessionId)),
                    Resources.CommonResource.faultreason_InvalidSession);
            }

            // The result is nullable, so a null is passed back to the client unchanged.
            var result = TimedLock.GetLockOriginator(lockId);
            Log.DebugFormat("LockOriginator: {0}.", result);

            return result;
        }

        /// <summary>
        /// Apply a master check level payment to a session
        /// </summary>
        /// <param name="paid"></param>
        /// <returns></returns>
        [AuditBehavior()]
        public async Task<ApplyPaymentResponse> ApplyPayment(Payment paid)
        {
            Log.DebugFormat(
                "ApplyPayment Called: PaymentId = {0}, SessionId = {1}, CheckId = {2}, PayType = {3}, Amount = {4}, TipAmount = {5}, Table Number = {6}",
                paid.PaymentId, paid.SessionId, paid.CheckId, paid.PaymentType, paid.Amount, paid.TipAmount,
                _tableManager.GetTableLocationOfDevice(paid.DeviceId));

            // A quick check before any processing: a payment on a check whose lock is already held
            // faults immediately instead of waiting for the 5-second lock below.
            if (TimedLock.IsLocked(paid.CheckId))
            {
                Log.ErrorFormat("Unable to apply payment. Check is locked. CheckId={0}.", paid.CheckId);
                throw new FaultException<RenrotecCheckLockException>(
                    new RenrotecCheckLockException(Resources.CommonResource.check_payment_lock),
                    Resources.CommonResource.faultreason_CheckHasLock);
            }

            // The diagnostic logging runs before validation and locking, so it records the payment
            // as the client sent it.
            LogGiftCardCardSwipeInfo(paid);
            LogGiftCardCardNumber(paid, "Apply Payment was just called");
            LogRoundingErrorFromApi(paid);

            var sessionMgr = RenrotecServices.SessionMgr;

            // The user status on the session should be the active one, otherwise it means the user
            // handling the session changed.
            ValidateWithThrow_UserCanActOnPayment(paid);

            //Use the same business date for both payment and the check.
            paid.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();

            // The response starts as failed; only the type-specific helpers can set it to
            // succeeded.
            var response = new ApplyPaymentResponse { Succeeded = false };
            // The check is read before the lock is taken and supplies the transaction type and
            // unpaid balance used below.
            var check = sessionMgr.GetCheckById(paid.SessionId, paid.CheckId);

            // add the check number to the response
            SetCheckNumberOnPayment(paid, check);

            try
            {
                // The lock waits up to 5 seconds for the check; the using block releases it on
                // normal exit, on the early refund return and when an exception is thrown.
                using (TimedLock.Lock(paid.CheckId, TimeSpan.FromSeconds(5)))
                {
                    Log.DebugFormat("Lock obtained {0}.", paid.CheckId);
                    Log.DebugFormat("Processing payment... PaymentId: {0}, CheckId: {1}.", paid.PaymentId, paid.CheckId);

                    // Card and gift card payments on a Return check take the refund route and skip
                    // the overpayment checks, drawer binding, rewards and the closing sleep.
                    if ((paid.PaymentType == PaymentType.CreditCard || paid.PaymentType == PaymentType.GiftCard)
                        && check.TransactionType == CheckTransactionType.Return)
                    {
                        await RefundCreditOrGiftPaymentWrapper(paid, response);
                        // Returning inside the using block still disposes the lock before the
                        // response reaches the caller.
                        return response;
                    }

                    // Both balance checks use the unpaid balance from before this payment and run
                    // before AddPaymentToSession, so a rejected payment is never added to the
                    // session.
                    ValidateCheckIsNotBeingOverpaid(paid, check.UnpaidBalance());
                    ValidateSalesCheckHasPositiveBalance(paid, check.UnpaidBalance(), check);

                    // The payment is added to the session before the type-specific processing, so
                    // it is in the session while the helpers run.
                    AddPaymentToSession(paid, sessionMgr);

                    LogGiftCardCardNumber(paid, "Payment was just added to session");

                    // A payment with no user id looks up the drawer for Guid.Empty, and an empty
                    // result skips the drawer binding entirely.
                    var drawerId = _drawerManager.GetDrawerIdAssignedToUser(paid.DeviceId, paid.UserId.HasValue ? paid.UserId.Value : Guid.Empty);

                    if (drawerId != Guid.Empty)
                    {
                        var userSession = sessionMgr.GetUserSession(paid.SessionId);

                        // A session already bound to another drawer refuses the payment; the outer
                        // catch then rewraps this fault.
                        if (userSession.DrawerId != Guid.Empty && userSession.DrawerId != drawerId)
                        {
                            var error = new FaultException<RenrotecInvalidPaymentException>(
                                new RenrotecInvalidPaymentException(
                                    string.Format(Resources.CommonResource.payment_different_cashdrawer_already_assigned)),
                                Resources.CommonResource.faultreason_session_already_assigned_a_drawer);
                            throw error;
                        }

                        // The first payment that finds a drawer binds it to the session and saves
                        // the session, so later payments on the same session must use that drawer.
                        if (userSession.DrawerId == Guid.Empty)
                        {
                            userSession.DrawerId = drawerId;
                            sessionMgr.UpdateSession(paid.DeviceId, userSession);
                        }

                        // The payment carries the drawer id even when the session was already
                        // bound to the same drawer.
                        paid.DrawerId = drawerId;
                    }

                    try
                    {
                        // Each branch writes its outcome into the shared response object instead
                        // of returning a value.
                        switch (paid.PaymentType)
                        {
                            case PaymentType.AlternatePayment:
                                await ProcessAlternatePaymentAsync(paid, check, response);
                                break;
                            case PaymentType.Cash:
                                ProcessCashPayment(paid, check, response);
                                break;
                            case PaymentType.CreditCard:
                                await ProcessCreditCardSalesAsync(paid, response);
                                break;
                            case PaymentType.GiftCard:
                                await ProcessGiftCardRedeemAsync(paid, response);
                                LogGiftCardCardNumber(paid, "RedeemAsync just finished");
                                break;
                            case PaymentType.Deposit:
                                ProcessDeposit(paid, response);
                                break;
                            default:
                                // Any payment type without a branch faults here, after the payment
                                // was already added to the session.
                                throw new NotSupportedException(
                                    string.Format(
                                        "Apply payment failed. Payment Type {0} is not supported.",
                                        paid.PaymentType));
                        }

                        // Rewards accrue for any payment type whose helper did not throw, whatever
                        // response.Succeeded holds.
                        AccrueRewards(paid, check);
                        LogGiftCardCardNumber(paid, "AccrueRewards was just called");
                    }
                    catch (ArgumentException ex)
                    {
                        // Both inner handlers log and rethrow the same way; the outer catch
                        // decides what the client finally receives.
                        Log.ErrorFormat(
                            "ApplyPayment Exception, Error = {0}, Stack = {1}",
                            ex.Message,
                            ex.StackTrace);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorFormat(
                            "ApplyPayment Exception, Error = {0}, Stack = {1}",
                            ex.Message,
                            ex.StackTrace);
                        throw;
                    }

                    // This blocks the thread for 200 ms while still holding the check lock, so
                    // another payment on the same check waits at least that long.
                    Thread.Sleep(200); // Lock does not go out of scope until payment finalized
                }

                Log.DebugFormat(
                    "ApplyPayment Completed: Result = {0}",
                    response.Succeeded);
                Log.DebugFormat("Done processing payment. PaymentId: {0}, CheckId: {1}.", paid.PaymentId, paid.CheckId);
                Log.DebugFormat("Lock released {0}.", paid.CheckId);
                LogGiftCardCardNumber(paid, "response is about to be returned, end of method");

                // Reached only when processing completed without an exception; the response may
                // still report failure if a helper got a null result.
                return response;
            }
            catch (TimeoutException)
            {
                // TimeoutException is treated as failure to obtain the check lock and becomes a
                // check-lock fault, including one raised inside payment processing.
                Log.Error("Unable to obtain TimedLock within 5 seconds.");
                throw new FaultException<RenrotecCheckLockException>(
                    new RenrotecCheckLockException(Resources.CommonResource.check_payment_lock),
                    Resources.CommonResource.faultreason_CheckHasLock);
            }
            catch (Exception ex)
            {
                // Every other exception, including faults thrown above, is replaced: one with an
                // inner exception becomes a plain Exception holding only the inner message,
                // otherwise a payment-request fault is thrown.
                Log.Error(ex);
                if (ex.InnerException != null)
                    throw new Exception(ex.InnerException?.Message);
                else
                    throw new FaultException<RenrotecPaymentEngineWebRequestException>(
                        new RenrotecPaymentEngineWebRequestException(Resources.CommonResource.faultreason_PaymentRequestError),
                        Resources.CommonResource.faultreason_PaymentRequestError);
            }
        }

        private void ProcessDeposit(Payment paid, ApplyPaymentResponse response)
        {
            // The deposit manager comes from its static factory and processes the whole payment.
            DepositManager depositManager = DepositManager.CreateInstance();
            var deposit = depositManager.ProcessPayment(paid);

            // A null deposit leaves the response unchanged, so Succeeded stays false.
            if (deposit != null)
            {
                TransferResult(paid, response, deposit);
            }
        }

        private async Task ProcessGiftCardRedeemAsync(Payment paid, ApplyPaymentResponse response)
        {
            // The payment's user id is passed as the customer id, and Guid.Empty is used when none
            // is set.
            var customerId = Guid.Empty;

            if (paid.UserId.HasValue)
                customerId = paid.UserId.Value;

            // The redemption gets the service configuration along with the payment.
            var result = await _giftCardManager.RedeemAsync(_configuration, paid, customerId);

            if (result != null)
            {
                LogGiftCardCardNumber(paid, "From ProcessGiftCardRedeemAsync before TransferResult");
                TransferResult(paid, response, result);
                LogGiftCardCardNumber(paid, "From ProcessGiftCardRedeemAsync after TransferResult");
            }
        }

        private async Task ProcessCreditCardSalesAsync(Payment paid, ApplyPaymentResponse response)
        {
            CreditCardManager cm = CreditCardManager.CreateInstance();

            // The sale is handled entirely by the credit card manager; this helper only copies a
            // non-null result into the response.
            var result = await cm.ProcessCreditCardSaleAsync(paid);

            if (result != null)
            {
                // Note the argument order here, response before payment, differs from the other
                // TransferResult calls.
                TransferResult(response, paid, result);
            }
        }

        private void ProcessCashPayment(Payment paid, Check check, ApplyPaymentResponse response)
        {
            // Cash is approved and applied locally without any outside authorization step.
            paid.PaymentStatus = AuthorizationStatus.Approved;
            paid.TransactionStatus = TransactionState.Applied;

            // Classified as a return when the check is a return or the total is negative, for
            // example Amount -5.00 with TipAmount 0 gives a Return on a sales check.
            if (check.TransactionType == CheckTransactionType.Return || paid.Amount + paid.TipAmount < 0)
                paid.TransactionType = TransactionType.Return;
            else
                paid.TransactionType = TransactionType.Sale;

            var cashPayment = new CashManager(_sessionManager);
            // The cash manager is built on the injected session manager for each call.
            var result = cashPayment.ApplyCashPayment(paid);

            if (result != null)
            {
                TransferResult(paid, response);

                // Coins are dispensed only after the cash payment was applied and transferred,
                // using the change amount computed from the payment.
                _coinDispenserManager.DispenseCoins(new DispenseByAmountCommand(paid.DeviceId, CalculateCoinChange(paid)));
            }
        }

        private async Task ProcessAlternatePaymentAsync(Payment paid, Check check, ApplyPaymentResponse response)
        {
            var paymentOptionDal = new PaymentOptionDal();
            // The payment option record is loaded by the option id on the payment before deciding
            // whether an external API call is needed.
            var paymentOption = paymentOptionDal.SelectRecordById(paid.PaymentOptionId);

            //Don't process anything if there is no rest api configured in the payment option.
            if (paymentOption.Interface != PaymentOptionApiInterface.None)
            {
                // The controller is chosen by the option's configured interface type.
                var restApi = PaymentControllerFactory.GetAlternatePaymentController(paymentOption.Interface);

                // Only the two card-number settings are copied into the options passed to the
                // controller.
                var options = new Renrotec.DAL.DTO.Payments.PaymentOption
                {
                    RequireCaptureOfPmsCardNumber = paymentOption.RequireCaptureOfPmsCardNumber,
                    DefaultPmsCardNumber = paymentOption.DefaultPmsCardNumber
                };

                // When capture is not required, the client's card number is overwritten with the
                // configured default before posting.
                if (!options.RequireCaptureOfPmsCardNumber)
                    paid.CardDetails.CardNumber = options.DefaultPmsCardNumber;

                await restApi.PostPaymentAsync(paid, check, options);
            }

            // After any external post, the payment is approved and classified with the same rule
            // as cash.
            paid.PaymentStatus = AuthorizationStatus.Approved;
            paid.TransactionStatus = TransactionState.Applied;

            if (check.TransactionType == CheckTransactionType.Return || paid.Amount + paid.TipAmount < 0)
                paid.TransactionType = TransactionType.Return;
            else
                paid.TransactionType = TransactionType.Sale;

            // Alternate payments are recorded through the same cash manager as cash, but no coins
            // are dispensed.
            var alternatePayment = new CashManager(_sessionManager);
            var result = alternatePayment.ApplyCashPayment(paid);

            if (result != null)
            {
                TransferResult(paid, response);
            }
        }

        #endregion Methods
    }
}
