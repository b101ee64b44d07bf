using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Mapper.ApplicationMessage;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Helpers;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor;
using Renrotec.PaymentProcessor.Adapter;
using Renrotec.PaymentProcessor.Adapter.PAX;
using static Renrotec.PaymentProcessor.PaymentControllerFactory;
using Renrotec.SDSEngine.SDSManagement;
using Renrotec.SessionManagement;
using Renrotec.TransactionManagement;
using log4net;
using TransactionType = Renrotec.DAL.DTO.Payments.TransactionType;

namespace Renrotec.PaymentManagement
{
    public class CreditCardManager : ICreditCardManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ICreditCardWebServices _creditCardWebServices;
        private readonly ICreditCardDevice _creditCardDevice;
        private readonly ICreditCardDevice _creditCardDeviceEMV;
        private readonly ISessionManager _sessionManager;
        private readonly Func<IDeviceDal> _deviceDal;
        private readonly EMVWorkflow _emvWorkflow;
        private static readonly System.Reactive.Subjects.Subject<ICreditCardManager> _instances =new System.Reactive.Subjects.Subject<ICreditCardManager>();

        private static readonly object Access = new object();
        private static CreditCardManager _instance;

        private readonly CreditGateway _gateway;

        static CreditCardManager()
        {
            // The handler is attached once, in the static constructor, so every settings change
            // rebuilds the shared instance while holding the Access lock.
            Renrotec.Common.Utils.SystemSettings.Instance.ValuesChanged += SystemSettings_ValuesChanged;
            Instances = _instances.Synchronize();
        }

        public static System.IObservable<ICreditCardManager> Instances { get; }

        /// <summary>
        /// Get the configured Credit Controller.
        /// </summary>
        public ICreditCardWebServices ConfiguredCreditCardController
        {
            get { return _creditCardWebServices; }
        }

        /// <summary>
        /// Gets whether the CreditCardController has the potential to process credit card payments
        /// </summary>
        /// <returns></returns>
        public bool IsActionableCreditCardController()
        {
            // This cast assumes the controller is a CreditCardWebServiceProxy, which is the only
            // type that CreateNewCreditCardManagerInstance constructs.
            return ((CreditCardWebServiceProxy)_creditCardWebServices).IsActionableCreditCardController();
        }

        /// <summary>
        /// Auto detect which settings are configured and whether it is necessary to refresh the credit card manager.
        /// </summary>
        /// <returns></returns>
        public static CreditCardManager CreateInstance()
        {
            // Creation and replacement take the same lock, so a caller can never see a half-built
            // instance.
            lock (Access)
            {
                if (_instance == null)
                {
                    CreateNewCreditCardManagerInstance();
                }

                return _instance;
            }
        }

        /// <summary>
        /// This runs on whichever thread raised the settings event, and it takes the Access lock.
        /// </summary>
        private static void SystemSettings_ValuesChanged(object sender, EventArgs e)
        {
            lock (Access)
            {
                Log.InfoFormat("SystemSettings Change Handler:  Refreshing CreditCardManager Instance");
                CreateNewCreditCardManagerInstance();
            }
        }

        private static void CreateNewCreditCardManagerInstance()
        {
            var creditCardControllerType = CreditGateway.Unknown;
            // A missing setting leaves the gateway as Unknown, and the factories are still called
            // with that value.
            var systemSetting = SystemSettings.Instance.GetSetting("Payment", "CreditCardProcessorEngine");
            if (systemSetting != null)
            {
                Log.InfoFormat("CreditCardProcessorEngine: {0}", systemSetting.Value);
                creditCardControllerType = PaymentControllerFactory.GetCreditGatewayFromName(systemSetting.Value);
            }

            // This is read before _instance is replaced, so devices are initialized only when the
            // system changes from being unable to process credit to being able to.
            bool wasAbleToPreviouslyProcessCredit = _instance != null && _instance.IsActionableCreditCardController();
            // The EMV workflow is read once per rebuild, so changing the flag takes effect only
            // after the next settings change.
            EMVWorkflow emvWorkflow = ApplicationSettings.EMVAuthCaptureWorkflowEnabled ? EMVWorkflow.AuthCapture : EMVWorkflow.SingleMsgSale;
            // A new manager is built each time the settings change. Code that kept a reference to
            // the old instance goes on using the old gateway, so that code has to subscribe to
            // Instances to follow the change.
            _instance = new CreditCardManager(new CreditCardWebServiceProxy(creditCardControllerType), 
                PaymentControllerFactory.GetCreditCardDevice(creditCardControllerType),
                PaymentControllerFactory.GetCreditCardDeviceEMV(creditCardControllerType, emvWorkflow),
                SessionManager.CreateInstance(), emvWorkflow, () => new DeviceDal(), creditCardControllerType);

            // Instances is synchronized, so subscribers are not notified from two threads at once.
            _instances.OnNext(_instance);

            if (_instance != null && !wasAbleToPreviouslyProcessCredit && _instance.IsActionableCreditCardController())
            {
                _instance.InitializeDevicesOnThreadPool();
            }
        }

        /// <summary>
        /// This is the gateway type that was resolved when the instance was built. It changes only
        /// when the instance is rebuilt.
        /// </summary>
        public CreditGateway Gateway {
            get {
                return _gateway;
            }
        }

        public CreditCardManager(ICreditCardWebServices creditCardWebServices, ICreditCardDevice creditCardDevice, 
            ICreditCardDevice creditCardDeviceEMV, ISessionManager sessionManager, 
            EMVWorkflow emvWorkflow, Func<IDeviceDal> deviceDal, CreditGateway gateway)
        {
            _creditCardWebServices = creditCardWebServices;
            _creditCardDevice = creditCardDevice;
            _creditCardDeviceEMV = creditCardDeviceEMV;
            _sessionManager = sessionManager;
            _deviceDal = deviceDal;
            _emvWorkflow = emvWorkflow;
            _gateway = gateway;
        }
        
        /// <summary>
        /// <para>Queues payment device initialization onto the thread pool.
        /// Each thread initializes a single device.</para>
        /// <para>This method will return immediately without waiting for initialization to occur.</para>
        /// </summary>
        public void InitializeDevicesOnThreadPool()
        {
            try
            {
                var deviceDal = _deviceDal();
                var devices = deviceDal.GetPaymentDevices();
                foreach (var device in devices)
                {
                    if (device != null)
                    {
                        Log.DebugFormat("Initializing device for {0}", device);
                        // Each device is initialized on its own pool thread, so one slow terminal
                        // does not hold up the others.
                        ThreadPool.QueueUserWorkItem(InitializeDevice, device);
                    }
                }
            }
            catch (Exception ex)
            {
                // If reading the device list fails, the error is logged and no device is
                // initialized.
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Method to execute on thread pool thread.
        /// </summary>
        /// <param name="paymentDevice"></param>
        private void InitializeDevice(
            object paymentDevice)
        {
            InitializeDevice((IPaymentDevice)paymentDevice);
        }

        /// <summary>
        /// Initializes the connection to the provided device.
        /// This method should be run on its own thread.
        /// </summary>
        /// <param name="paymentDevice"></param>
        public void InitializeDevice(
            IPaymentDevice paymentDevice)
        {
            try
            {
                // EMV-capable devices go to the EMV controller, and all other devices to the
                // standard one.
                if (paymentDevice.SupportsEMV)
                {
                    _creditCardDeviceEMV.InitializeDevice(paymentDevice);
                }
                else
                {
                    _creditCardDevice.InitializeDevice(paymentDevice);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Error while initializing {0}", paymentDevice);
                Log.Error(ex);
            }
        }

        /// <summary>
        /// <para>
        /// Initializes connection to payment device.</para>
        /// <para>
        /// This method will block until initialization occurs.</para>
        /// </summary>
        /// <param name="deviceId"></param>
        public void InitializeDevice(
            Guid deviceId)
        {
            // An unknown device id throws here, before the try block. Errors raised during
            // initialization itself are only logged.
            var paymentDevice = GetPaymentDeviceOrThrow(deviceId);
            try
            {
                if (paymentDevice.SupportsEMV)
                {
                    _creditCardDeviceEMV.InitializeDevice(paymentDevice);
                }
                else
                {
                    _creditCardDevice.InitializeDevice(paymentDevice);
                } 
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Error while initializing payment device {0}", paymentDevice);
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Pre-authorizations require an existing session and are stored among that session's
        /// authorizations.
        /// </summary>
        public async Task<CreditCardResponse> PreAuthorizePaymentAsync(
            Payment request)
        {
            CreditCardResponse response;
            var userSession = _sessionManager.GetUserSession(request.SessionId);
            if (userSession == null)
            {
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(string.Format(CommonResource.session_invalid_session, request.SessionId)), CommonResource.faultreason_InvalidSession);
            }

            // A transaction number is assigned before the authorization is added to the session.
            request.PaymentNumber = new TransactionManager().GenerateTransactionNumber();

            // Each pre-authorization can be added to the session only once. A second attempt
            // raises the already-exists fault.
            if (userSession.AddAuthorization(request))
            {
                try
                {
                    var strongCreditCardResult = await AuthorizeCreditCardPaymentAsync(request, true);
                    response = strongCreditCardResult;

                    if (response != null && response.PaymentInfo != null && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
                    {
                        // An approved response is marked as having come from Pending.
                        response.PaymentInfo.PreviousTransactionStatus = TransactionState.Pending;
                    }

                }
                catch (ArgumentException argumentException)
                {
                    Log.Error("AuthorizePayment ArgumentException", argumentException);
                    throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
                }
            }
            else
            {
                Log.Error("Duplication authorization record.  Session already contains the payment authorization request. Payment Id = " + request.PaymentId);
                throw new FaultException<RenrotecPreAuthorizationAlreadyExistsException>(new RenrotecPreAuthorizationAlreadyExistsException(CommonResource.session_contains_preauthorized_payment), CommonResource.faultreason_PreAuthorizationAlreadyExists);
            }
            return response;
        }

        /// <summary>
        /// An authorization that is not a pre-auth is added to the check's payments and not to the
        /// session's pre-authorizations.
        /// </summary>
        public async Task<CreditCardResponse> AuthorizePaymentAsync(
            Payment request)
        {
            CreditCardResponse response;
            // AddPayment rejects a payment that is already on the check and is not pending.
            if (_sessionManager.AddPayment(request.SessionId, request.DeviceId, request))
            {
                try
                {
                    var strongCreditCardResult = await AuthorizeCreditCardPaymentAsync(request);
                    response = strongCreditCardResult;

                    if (response != null && response.PaymentInfo != null && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
                    {
                        response.PaymentInfo.PreviousTransactionStatus = TransactionState.Pending;
                    }
                }
                catch (ArgumentException argumentException)
                {
                    Log.Error("AuthorizePayment ArgumentException", argumentException);
                    throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
                }
            }
            else
            {
                Log.ErrorFormat("Duplicate payment authorization record, Payment Object already exists in the check and it was not in a pending state. SessionId={0} PaymentID={1} CheckId={2} ", request.SessionId, request.PaymentId, request.CheckId);
                throw new FaultException<RenrotecAuthorizationAlreadyExistsException>(new RenrotecAuthorizationAlreadyExistsException(CommonResource.check_contains_payment_authorization), CommonResource.faultreason_AuthorizationAlreadyExists);
            }
            return response;
        }

        /// <summary>
        /// Captures finish a pre-authorization that has already been approved and that is found
        /// through ParentPaymentId.
        /// </summary>
        public async Task<CreditCardResponse> CapturePaymentAsync(
            Payment request)
        {
            CreditCardPaymentResponse result = null;
            var userSession = _sessionManager.GetUserSession(request.SessionId);
            if (userSession == null)
            {
                throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(string.Format(CommonResource.session_invalid_device, request.DeviceId)), CommonResource.faultreason_InvalidSession);
            }

            // A capture needs a credit-card payment, its own id, a non-empty parent id, a
            // reference code and a check. The reference code must also match the parent's.
            if (request.PaymentType != PaymentType.CreditCard)
            {
                throw new FaultException<RenrotecInvalidPaymentTypeException>(new RenrotecInvalidPaymentTypeException(string.Format(CommonResource.expected_payment_type, PaymentType.CreditCard)), CommonResource.faultreason_InvalidPaymentType);
            }

            if (request.PaymentId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_not_identified), CommonResource.faultreason_InvalidPayment);
            }

            if (!request.ParentPaymentId.HasValue)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_not_specified), CommonResource.faultreason_InvalidPayment);
            }

            if (request.ParentPaymentId.Value == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_not_specified), CommonResource.faultreason_InvalidPayment);
            }

            if (string.IsNullOrEmpty(request.ReferenceCode))
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_missing_reference_code), CommonResource.faultreason_InvalidPayment);
            }

            if (request.CheckId == Guid.Empty)
            {
                // The check fault uses the same resource text for both the message and the reason.
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check), CommonResource.check_invalid_check);
            }

            var parent = GetParentPayment(request, userSession);
            if (string.IsNullOrEmpty(parent.ReferenceCode))
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_missing_reference_code), CommonResource.faultreason_InvalidPayment);
            }
            if (request.ReferenceCode != parent.ReferenceCode)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_unexpected_reference_code), CommonResource.faultreason_InvalidPayment);
            }

            // A voided parent is not captured, yet the method still reports success so the caller
            // does not retry. Nothing is registered in the session and nothing is sent.
            if (parent.Voided)
            {
                Log.Error("A payment is being captured where the parent is voided. This is not allowed. True will be returned but the payment will not be captured.");
                return new CreditCardPaymentResponse { Timestamp = DateTime.Now, PaymentInfo = request, Type = CreditCardTransactionType.CapturePayment, OriginalPaymentStatus = request.PaymentStatus, ApprovedAmount = request.Amount, Succeeded = true };
            }
            // If the payment is already in the session, the method logs the duplicate and returns
            // null rather than a response.
            if (_sessionManager.AddPayment(request.SessionId, request.DeviceId, request))
            {
                try
                {
                    request.TransactionType = TransactionType.Sale;
                    request.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                    request.TransactionTimestamp = DateTime.Now;
                    // The capture copies the parent's sequence, approval, record and process data
                    // so that it refers to the same authorization.
                    request.SequenceNumber = parent.SequenceNumber;
                    request.ApprovalCode = parent.ApprovalCode;
                    request.Notes = parent.Notes;
                    request.RecordNo = parent.RecordNo;
                    request.ProcessData = parent.ProcessData;
                    request.ParentPayment = parent;

                    if (parent.Voided)
                    {
                        Log.Error("A payment is being captured where the parent is voided. This is not allowed. True will be returned but the payment will not be captured.");
                        return new CreditCardPaymentResponse { Timestamp = DateTime.Now, PaymentInfo = request, Type = CreditCardTransactionType.CapturePayment, OriginalPaymentStatus = request.PaymentStatus, ApprovedAmount = request.Amount, Succeeded = true };
                    }

                    Log.DebugFormat("CapturePayment: PaymentId = {0}, PaymentNumber = {1}, CheckId = {2}, Reference Code = {3}, Amount = {4}, Tip Amount = {5}", request.PaymentId, request.PaymentNumber, request.CheckId, request.ReferenceCode, request.Amount, request.TipAmount);

                    // A capture goes to the terminal only when the parent's device is a
                    // per-terminal-batch device and either the workflow is AuthCapture or the card
                    // was inserted. Every other case is captured through the web service.
                    if ((_emvWorkflow == EMVWorkflow.AuthCapture || request.CardDetails.EnteredHow == EntryType.CardInserted || request.CardDetails.EnteredHow == EntryType.SnapInsert)
                        && PerTerminalBatchPaymentDeviceId(parent.PaymentDeviceId))
                    {
                        result = _creditCardDeviceEMV.Capture(request, GetPaymentDeviceById(parent.PaymentDeviceId));
                        // The device id comes from the parent, because the capture has to go to
                        // the terminal that held the authorization.
                        result.PaymentInfo.PaymentDeviceId = parent.PaymentDeviceId;
                    }
                    else
                    {
                        result = await _creditCardWebServices.CaptureAsync(request);
                    }

                    PaymentPostProcessing.ProcessCreditCardPaymentResult(result, _sessionManager, this);

                    // When a capture comes back settled, the parent is marked settled as well.
                    if (result.PaymentInfo.TransactionStatus == TransactionState.Settled)
                    {
                        parent.TransactionStatus = TransactionState.Settled;
                    }
                }
                catch (ArgumentException argumentException)
                {
                    Log.Error("CapturePayment ArgumentException", argumentException);
                    throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
                }
            }
            else
            {
                Log.ErrorFormat("Duplicate payment record.  Session already contains the payment record. sessionId={0} paymentId={1}", request.SessionId, request.PaymentId);
            }
            return result;
        }

        /// <summary>
        /// A missing parent throws a fault. Null arguments throw ArgumentNullException.
        /// </summary>
        private static Payment GetParentPayment(Payment payment, UserSession userSession)
        {
            if (payment == null)
            {
                throw new ArgumentNullException("payment");
            }
            if (userSession == null)
            {
                throw new ArgumentNullException("userSession");
            }
            if (!payment.ParentPaymentId.HasValue)
            {
                throw new Exception("GetParentPayment failed, the ParentPaymentId is null");
            }

            Log.DebugFormat("Searching for parentpayment parentPaymentId={0} userSessionId={1}", payment.ParentPaymentId, userSession.SessionId);

            //Check the preauths first
            var preAuthPayment = userSession.GetApprovedPreAuthorization(payment.ParentPaymentId.Value, returnRecoverdPayment: true);
            if (preAuthPayment != null)
            {
                Log.DebugFormat("Parentpayment found in PreAuthorizations paymentId={0} userSessionId={1}", preAuthPayment.PaymentId, userSession.SessionId);
                return preAuthPayment;
            }
            // Look in the check second
            var check = userSession.GetCheckById(payment.CheckId);
            if (check == null)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_not_found),
                    CommonResource.faultreason_InvalidPayment);
            }

            preAuthPayment = GetCheckPayment(check, payment.ParentPaymentId.Value, returnRecoverdPayment: true);
            if (preAuthPayment == null)
            {
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(CommonResource.check_invalid_check),
                    CommonResource.faultreason_InvalidCheck);
            }

            Log.DebugFormat("Parentpayment found in Checks paymentId={0} checkId={1} userSessionId={2}", preAuthPayment.PaymentId, check.CheckId, userSession.SessionId);
            return preAuthPayment;
        }

        /// <summary>
        /// Sales never pre-authorize. Swiped cards go to the gateway, inserted cards to a device,
        /// and card-on-file sales go to the vault.
        /// </summary>
        public async Task<CreditCardResponse> ProcessCreditCardSaleAsync(
            Payment payment)
        {
            var us = _sessionManager.GetUserSession(payment.SessionId);
            
            try
            {
                if (payment.PaymentType != PaymentType.CreditCard)
                {
                    throw new ArgumentException("Incorrect payment type");
                }

                if (payment.CardDetails == null)
                {
                    throw new Exception("Process credit card sale failed, CardDetails cannot be null");
                }

                SetCommonRequestAttributes(payment);
                payment.TransactionType = TransactionType.Sale;

                CreditCardPaymentResponse response;

                switch (payment.CardDetails.EnteredHow)
                {
                    case EntryType.SwipedCard:
                    case EntryType.SnapSwipe:
                        {
                            Log.DebugFormat("Credit Card Sale from Swiped Card: PaymentId = {0}, PaymentNumber = {1}, Amount = {2}, Tip = {3}", payment.PaymentId, payment.PaymentNumber, payment.Amount, payment.TipAmount);

                            // The payment status is queried first. When the gateway already has a
                            // result for this sale, that result is reused and the sale is not sent
                            // a second time.
                            var tempResponse = _creditCardWebServices.QueryPaymentStatus(payment, CreditCardTransactionType.Sale);

                            if (tempResponse == null)
                            {
                                response = await _creditCardWebServices.SaleAsync(payment);
                                PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this);
                            }
                            else
                            {
                                response = tempResponse;
                                PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this);
                            }

                            break;
                        }


                    case EntryType.SnapInsert:
                    case EntryType.CardInserted:
                        {
                            var paymentDevice = GetPaymentDeviceOrThrow(payment.DeviceId);
                            // Task.Yield makes the rest of this method run after the caller has
                            // resumed, so the blocking device call does not run on the caller's
                            // context.
                            await Task.Yield();
                            
                            response = paymentDevice.SupportsEMV
                                    ? _creditCardDeviceEMV.Sale(payment, paymentDevice, ServerSystemSetting.IsTippingEnabled)
                                    : _creditCardDevice.Sale(payment, paymentDevice, ServerSystemSetting.IsTippingEnabled);

                            response.PaymentInfo.PaymentDeviceId = paymentDevice.PaymentDeviceId;
                            PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this);

                            break;
                        }
                    case EntryType.CardFile:
                        {
                            ValidateCreditCardFileInfo(us, payment);
                            // The payer id is sent as five zero-padded digits, then '#', then the
                            // card-on-file owner id. For example, 42 becomes 00042#<ownerId>.
                            payment.CardDetails.CreditCardFileInfo.PayerId = String.Format("{0:00000}#{1}", payment.CardDetails.CreditCardFileInfo.PayerId, us.CardOnFile.OwnerId);

                            Log.DebugFormat("Credit Card Sale from Card On File: PaymentId = {0}, PaymentNumber = {1}, Amount = {2}, Tip = {3}, PayerId = {4}", payment.PaymentId, payment.PaymentNumber, payment.Amount, payment.TipAmount, payment.CardDetails.CreditCardFileInfo.PayerId);
                            await Task.Yield();

                            response = _creditCardWebServices.SaleFromCardOnFile(payment);
                            PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this);

                            break;
                        }
                    default:
                        {
                            // An entry type with no case here is rejected before anything is sent.
                            throw new NotSupportedException(string.Format("Card Entry Type is not Supported.  From SessionId = {0},  EnteredHow Value = {1}", payment.SessionId, payment.CardDetails.EnteredHow));
                        }
                }
                return response;
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
            finally
            {
                // The check's object lock is released whether the sale succeeds, fails or throws.
                ObjectLockManager.Instance.ReleaseObjectLock(payment.CheckId);
            }
        }

        /// <summary>
        /// Refunds with a parent are re-routed by the gateway status to one of three paths: a void
        /// of the whole sale, a partial adjustment, or a refund.
        /// </summary>
        public async Task<CreditCardResponse> RefundPaymentAsync(
            Guid sessionId,
            Guid deviceId,
            Payment request)
        {
            CreditCardResponse response = null;

            try
            {
                CreditCardTransactionType refundType = CreditCardTransactionType.Refund;

                if (request.PaymentId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_not_identified), CommonResource.faultreason_InvalidPayment);
                }

                // The refund path validates the payment id, the check id, the session and the
                // check, in the same order that ValidateRequest uses for voids.
                if (request.CheckId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, request.CheckId)), CommonResource.faultreason_InvalidCheck);
                }

                var userSession = _sessionManager.GetUserSession(sessionId);

                if (userSession == null)
                {
                    throw new FaultException<RenrotecInvalidUserSessionException>(new RenrotecInvalidUserSessionException(string.Format(CommonResource.user_session_not_found_for_device, deviceId)), CommonResource.faultreason_InvalidUserSession);
                }

                if (userSession.GetCheckById(request.CheckId) == null)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, request.CheckId)), CommonResource.faultreason_InvalidCheck);
                }

                // When there is no parent payment, the request is a standalone refund and does not
                // query the gateway.
                if (request.ParentPaymentId == null || request.ParentPaymentId == Guid.Empty)
                {
                    request.TransactionType = TransactionType.Refund;
                }
                else
                {
                    // The parent is looked up among the reference-check payments first, then among
                    // the session's own payments.
                    var foundParentPayment =
                        userSession.RetrieveReferenceCheckPayment(request.ParentPaymentId ?? Guid.Empty) ??
                        userSession.RetrievePayment(request.ParentPaymentId ?? Guid.Empty);

                    if (foundParentPayment == null)
                    {
                        throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_not_found), CommonResource.faultreason_InvalidParentPayment);
                    }
                    if (string.IsNullOrEmpty(foundParentPayment.ReferenceCode))
                    {
                        throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.parent_payment_empty_reference_code), CommonResource.faultreason_InvalidParentPayment);
                    }

                    request.ParentPayment = foundParentPayment;

                    // case #1 is a request to cancel a sale, we must query the status of the original payment
                    //  a- if it is not settled, it will be voided
                    //  b- if it is settled, it will need to be refunded
                    //
                    // requests that contain a parent transaction will need to be
                    // queried for the current status of the payment and compared
                    // against the user's intentions.

                    var copyOfForeignPayment = foundParentPayment.Copy();
                    copyOfForeignPayment.ParentPayment = foundParentPayment;
                    copyOfForeignPayment.ReferenceCode = foundParentPayment.ReferenceCode;

                    // Only payments that did not go through a per-terminal-batch device are
                    // checked against the gateway. Device payments keep the default Refund type.
                    if (!PerTerminalBatchPaymentDeviceId(foundParentPayment.PaymentDeviceId))
                    {
                        var queryStatus = _creditCardWebServices.QuerySaleStatus(copyOfForeignPayment);

                        // A status query that fails leaves refundType as Refund, so the request is
                        // processed as a standard refund.
                        if (queryStatus.Succeeded)
                        {
                            switch (queryStatus.PaymentState)
                            {
                                // A captured but unsettled sale can still be voided. If the
                                // requested total is smaller in absolute value than the parent's
                                // total, it is handled as a partial VoidRefund, which goes through
                                // the adjustment path. Otherwise the whole sale is voided. For
                                // example, 5.00 against a parent of 20.00 becomes a VoidRefund.
                                case CreditCardStatusResponse.TransactionState.Captured:
                                    // Request is to refund part of the transaction
                                    if (Math.Abs(request.Amount + request.TipAmount) < Math.Abs(foundParentPayment.Amount + foundParentPayment.TipAmount))
                                    {
                                        refundType = CreditCardTransactionType.VoidRefund;
                                    }

                                    // Request is to void the whole-transaction
                                    else
                                    {
                                        refundType = CreditCardTransactionType.VoidSale;
                                    }

                                    break;
                                // Once a sale is settled it can no longer be voided, so it has to
                                // go through as a real refund.
                                case CreditCardStatusResponse.TransactionState.Settled:
                                    refundType = CreditCardTransactionType.Refund;
                                    break;
                                default:
                                    throw new FaultException<RenrotecInvalidParentPaymentException>(new RenrotecInvalidParentPaymentException(CommonResource.parent_payment_unexpected_state), CommonResource.faultreason_InvalidParentPayment);
                            }
                        }
                    }

                    // Loyalty refund sets request.AuthorizationCode to '00000#sessionId' format.
                    // AuthorizationCode does not get set on this request.
                    if (string.IsNullOrEmpty(request.ReferenceCode))
                    {
                        request.ReferenceCode = foundParentPayment.ReferenceCode;
                        request.SequenceNumber = foundParentPayment.SequenceNumber;
                    }
                }

                // The payment is registered with the session before it is processed. If
                // registration fails, the check is reported as not found and nothing is sent.
                if (_sessionManager.AddPayment(sessionId, deviceId, request))
                {
                    try
                    {
                        // Each refund kind records a different PreviousTransactionStatus when
                        // approved: Pending for a refund, and Settled for both kinds of void.
                        switch (refundType)
                        {
                            case CreditCardTransactionType.Refund:
                                {
                                    response = await ProcessCreditCardRefundAsync(request);
                                    if (response != null && response.PaymentInfo != null && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
                                    {
                                        response.PaymentInfo.PreviousTransactionStatus = TransactionState.Pending;
                                    }
                                    break;
                                }
                            case CreditCardTransactionType.VoidSale:
                                {
                                    response = await ProcessCreditCardSaleVoidAsync(request);
                                    if (response != null && response.PaymentInfo != null && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
                                    {
                                        response.PaymentInfo.PreviousTransactionStatus = TransactionState.Settled;
                                    }
                                    break;
                                }
                            case CreditCardTransactionType.VoidRefund:
                                {
                                    response = await ProcessCreditCardAdjustmentAsync(request);
                                    if (response != null && response.PaymentInfo != null && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
                                    {
                                        response.PaymentInfo.PreviousTransactionStatus = TransactionState.Settled;
                                    }

                                    break;
                                }
                        }
                    }
                    catch (ArgumentException argumentException)
                    {
                        Log.ErrorFormat("RefundPayment Exception, Error = {0}, Stack = {1}", argumentException.Message, argumentException.StackTrace);
                        throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
                    }
                    catch (Exception e)
                    {
                        Log.ErrorFormat("RefundPayment Exception, Error = {0}, Stack = {1}", e.Message, e.StackTrace);
                        throw;
                    }
                }
                else
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, request.CheckId)), CommonResource.faultreason_InvalidCheck);
                }
            }
            catch (ArgumentException argumentException)
            {
                Log.Error("Refund ArgumentException", argumentException);
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
            }


            // Post-processing and the session update run after the try block, so they happen only
            // when no exception escaped.
            PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this);

            Log.DebugFormat("Refund: PaymentId = {0}, PaymentNumber = {1}, Amount = {2}, Tip = {3}, Type = {4}", request.PaymentId, request.PaymentNumber, request.Amount, request.TipAmount, request.PaymentType);
            _sessionManager.UpdateSessionPayment(request.SessionId, request.DeviceId, request);
            return response;
        }

        /// <summary>
        /// Adjusts an unsettled captured payment by a signed delta and returns the updated parent.
        /// </summary>
        public async Task<CreditCardResponse> AdjustPaymentAsync(
            Guid sessionId,
            Guid deviceId,
            Payment request)
        {
            try
            {
                if (request.PaymentId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_not_identified), CommonResource.faultreason_InvalidPayment);
                }

                if (request.CheckId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, request.CheckId)), CommonResource.faultreason_InvalidCheck);
                }

                var userSession = _sessionManager.GetUserSessionFromToday(sessionId);

                if (userSession == null)
                {
                    throw new FaultException<RenrotecInvalidUserSessionException>(new RenrotecInvalidUserSessionException(string.Format(CommonResource.user_session_not_found_for_device, deviceId)), CommonResource.faultreason_InvalidUserSession);
                }

                if (userSession.GetCheckById(request.CheckId) == null)
                {                    
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, request.CheckId)), CommonResource.faultreason_InvalidCheck);
                }

                if (request.ParentPaymentId == null || request.ParentPaymentId == Guid.Empty)
                {
                    throw new Exception("ParentPaymentId cannot be null or empty");
                }

                // Unlike a refund, an adjustment looks only in the session's own payments and not
                // in the reference checks.
                var parent = userSession.RetrievePayment(request.ParentPaymentId ?? Guid.Empty);

                if (parent == null)
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_not_found), CommonResource.faultreason_InvalidParentPayment);
                }

                if (string.IsNullOrEmpty(parent.ReferenceCode)) {
                    throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.parent_payment_empty_reference_code), CommonResource.faultreason_InvalidParentPayment);
                }

                request.ParentPayment = parent;

                // case #1 is a request to cancel a sale, we must query the status of the original payment
                //  a- if it is not settled, it will be voided
                //  b- if it is sttled, it will need to be refunded
                //
                // requests that contain a parent transaction will need to be
                // queried for the current status of the payment and compared
                // against the user's intentions.

                if (!PerTerminalBatchPaymentDeviceId(parent.PaymentDeviceId))
                {
                    var copyOfForeignPayment = parent.Copy();
                    copyOfForeignPayment.ParentPayment = parent;
                    copyOfForeignPayment.ReferenceCode = parent.ReferenceCode;

                    var queryStatus = _creditCardWebServices.QuerySaleStatus(copyOfForeignPayment);

                    if (queryStatus.Succeeded)
                    {
                        switch (queryStatus.PaymentState)
                        {
                            case CreditCardStatusResponse.TransactionState.Captured:
                                // The adjusted total must stay above zero. For example, 20.00 plus
                                // 3.00 remaining with a request of -23.00 gives 0, which throws
                                // here. Reaching zero is a refund, not an adjustment.
                                if (request.Amount + request.TipAmount + (parent.AmountRemainingAfterRefunds + parent.TipAmountRemainingAfterRefunds) <= 0)
                                {
                                    throw new Exception("Adjusting a payment to 0 or less is not supported use refund payment instead.");
                                }
                                break;
                            case CreditCardStatusResponse.TransactionState.Settled:
                                // A settled transaction cannot be adjusted, so the caller has to
                                // issue a refund instead.
                                throw new Exception("Adjusting a settled credit transaction is not supported");
                            default:
                                throw new FaultException<RenrotecInvalidParentPaymentException>(new RenrotecInvalidParentPaymentException(CommonResource.parent_payment_unexpected_state), CommonResource.faultreason_InvalidParentPayment);
                        }
                    }
                    else
                    {
                        // When the status query itself fails, this method refuses to go on. The
                        // refund path in RefundPaymentAsync behaves differently and keeps the
                        // default refund type.
                        throw new Exception("Adjustment failed: previous charge status could not be confirmed");
                    }
                }

               
                // Loyalty refund sets request.AuthorizationCode to '00000#sessionId' format.
                // AuthorizationCode does not get set on this request.
                if (string.IsNullOrEmpty(request.ReferenceCode))
                {
                    request.ReferenceCode = parent.ReferenceCode;
                    request.SequenceNumber = parent.SequenceNumber;
                }
                

                try
                {
                    // The adjustment gets its own transaction number, separate from the parent's.
                    request.PaymentNumber = new TransactionManager().GenerateTransactionNumber();
                    var response = await ProcessCreditCardAdjustmentAsync(request);
                    if (response != null && response.PaymentInfo != null && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
                    {
                        response.PaymentInfo.PreviousTransactionStatus = TransactionState.Settled;
                        // The adjustment amount is the new amount and processed amount
                        parent.Amount += response.PaymentInfo.Amount;
                        parent.TipAmount += response.PaymentInfo.TipAmount;
                    }

                    // The response that is returned describes the parent after the adjustment, not
                    // the adjustment request itself.
                    return GenerateAdjustPaymentResponse(request, response, parent);
                }
                catch (ArgumentException argumentException)
                {
                    Log.ErrorFormat("AdjustPayment Exception, Error = {0}, Stack = {1}", argumentException.Message, argumentException.StackTrace);
                    throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
                }                
                catch (Exception e)
                {
                    Log.ErrorFormat("AdjustPayment Exception, Error = {0}, Stack = {1}", e.Message, e.StackTrace);
                    throw;
                }
            }
            catch (ArgumentException argumentException)
            {
                Log.Error("Refund ArgumentException", argumentException);
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
            }            
        }

        /// <summary>
        /// Generates the adjust payment response and populates it with data from the transaction response and the parent payment as input.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="transactionResponse">The transaction response.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        private CreditCardResponse GenerateAdjustPaymentResponse(Payment request, CreditCardResponse transactionResponse, Payment parent)
        {
            // ApprovedAmount reports the parent's new combined total of amount plus tip.
            // ApprovedTipAmount reports the tip part on its own.
            var responseToReturn = new CreditCardPaymentResponse
             {
                 PaymentInfo = parent,
                 ApprovalCode = transactionResponse.ApprovalCode,
                 ApprovedAmount = parent.Amount + parent.TipAmount,
                 ApprovedTipAmount = parent.TipAmount,
                 Message = transactionResponse.Message,
                 ReferenceCode = transactionResponse.ReferenceCode,
                 StatusCode = transactionResponse.StatusCode,
                 StatusMsg = transactionResponse.StatusMsg,
                 Succeeded = transactionResponse.Succeeded                 
             };

            // PaymentInfo is the parent object itself, so this assignment also changes the device
            // id stored on the parent.
            responseToReturn.PaymentInfo.PaymentDeviceId = transactionResponse.PaymentInfo.PaymentDeviceId;
            
            return responseToReturn;
        }

        /// <summary>
        /// Voids a sale or a refund in the current session and marks the parent as voided when
        /// approved.
        /// </summary>
        public async Task<CreditCardResponse> VoidPaymentAsync(
            Guid sessionId,
            Guid deviceId,
            Payment request)
        {
            CreditCardResponse response;
            try
            {
                var userSession = _sessionManager.GetUserSession(sessionId);
                ValidateRequest(deviceId, request, userSession);
                ValidateParentPaymentSpecified(request);

                var foundParent = userSession.RetrievePayment(request.ParentPaymentId ?? Guid.Empty);

                if (foundParent == null)
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_not_found), CommonResource.faultreason_InvalidParentPayment);
                }
                if (string.IsNullOrEmpty(foundParent.ReferenceCode))
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.parent_payment_empty_reference_code), CommonResource.faultreason_InvalidParentPayment);
                }

                // The type is set to SaleVoid before the amounts are derived from the parent.
                request.TransactionType = TransactionType.SaleVoid;
                request.ParentPayment = foundParent;

                // The sign of the void is the opposite of the parent's. Voiding a refund produces
                // a positive amount, while voiding a sale produces a negative one. For example, a
                // sale of 12.00 is voided as -12.00.
                if (foundParent.TransactionType == TransactionType.Refund)
                {
                    request.Amount = Math.Abs(foundParent.Amount);
                    request.TipAmount = Math.Abs(foundParent.TipAmount);
                }
                else
                {
                    request.Amount = Math.Abs(foundParent.Amount) * -1;
                    request.TipAmount = Math.Abs(foundParent.TipAmount) * -1;
                }

               
                // Loyalty refund sets request.AuthorizationCode to '00000#sessionId' format.
                // AuthorizationCode does not get set on this request.
                if (string.IsNullOrEmpty(request.ReferenceCode))
                {
                    request.ReferenceCode = foundParent.ReferenceCode;
                    request.SequenceNumber = foundParent.SequenceNumber;
                }

                if (_sessionManager.AddPayment(sessionId, deviceId, request))
                {
                    try
                    {
                        // A settled parent is voided through the capture-void path. Any other
                        // state uses the ordinary sale void.
                        if (foundParent.TransactionStatus == TransactionState.Settled)
                        {
                            response = await ProcessCreditCardCaptureSaleVoidAsync(request);
                        }
                        else
                        {
                            response = await ProcessCreditCardSaleVoidAsync(request);
                        }
                        if (response != null && response.PaymentInfo != null && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
                        {
                            // PreviousTransactionStatus keeps the parent's status from before the
                            // void. The parent is marked Voided only when the void was approved.
                            response.PaymentInfo.PreviousTransactionStatus = foundParent.TransactionStatus;
                            foundParent.Voided = true;
                        }
                    }
                    catch (ArgumentException argumentException)
                    {
                        Log.ErrorFormat("VoidPayment Exception, Error = {0}, Stack = {1}", argumentException.Message, argumentException.StackTrace);
                        throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
                    }
                    catch (Exception e)
                    {
                        Log.ErrorFormat("RefundPayment Exception, Error = {0}, Stack = {1}", e.Message, e.StackTrace);
                        throw;
                    }
                }
                else
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, request.CheckId)), CommonResource.faultreason_InvalidCheck);
                }
            }
            catch (ArgumentException argumentException)
            {
                Log.Error("Refund ArgumentException", argumentException);
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
            }
            // Post-processing runs only when the void completed without an exception escaping.
            PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this);

            return response;
        }

        /// <summary>
        /// Voids a refund that has already been processed, by sending the refunded amount back as a
        /// positive value.
        /// </summary>
        public async Task<CreditCardResponse> VoidRefundAsync(
            Guid sessionId,
            Guid deviceId,
            Payment request)
        {
            CreditCardResponse response;
            try
            {
                var userSession = _sessionManager.GetUserSession(sessionId);
                ValidateRequest(deviceId, request, userSession);
                ValidateParentPaymentSpecified(request);

                var foundParent = userSession.RetrievePayment(request.ParentPaymentId ?? Guid.Empty);

                if (foundParent == null)
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_not_found), CommonResource.faultreason_InvalidParentPayment);
                }
                if (string.IsNullOrEmpty(foundParent.ReferenceCode))
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.parent_payment_empty_reference_code), CommonResource.faultreason_InvalidParentPayment);
                }
                // Only refunds can be voided here. Sales have to go through VoidPaymentAsync.
                if (foundParent.TransactionType != TransactionType.Refund)
                {
                    throw new Exception(string.Format("Transaction Type not supported for this request, request:{0} transaction type:{1}", "VoidRefundAsync", foundParent.TransactionType));
                }

                request.TransactionType = TransactionType.SaleVoid;
                request.ParentPayment = foundParent;
                // Voiding a refund sends a positive amount, which reverses the credit to the card.
                request.Amount = Math.Abs(foundParent.Amount);
                request.TipAmount = Math.Abs(foundParent.TipAmount);
                
                // Loyalty refund sets request.AuthorizationCode to '00000#sessionId' format.
                // AuthorizationCode does not get set on this request.
                if (string.IsNullOrEmpty(request.ReferenceCode))
                {
                    request.ReferenceCode = foundParent.ReferenceCode;
                    request.SequenceNumber = foundParent.SequenceNumber;
                }

                if (_sessionManager.AddPayment(sessionId, deviceId, request))
                {
                    try
                    {
                        response = await ProcessCreditCardRefundVoidAsync(request);
                        // Unlike the other paths, this one does not check the response for null
                        // before reading its status.
                        if (response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
                        {
                            response.PaymentInfo.PreviousTransactionStatus = TransactionState.Settled;
                            // The refund is marked voided only when the void is approved.
                            foundParent.Voided = true;
                        }
                    }
                    catch (ArgumentException argumentException)
                    {
                        Log.ErrorFormat("RefundPayment Exception, Error = {0}, Stack = {1}", argumentException.Message, argumentException.StackTrace);
                        throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
                    }
                    catch (Exception e)
                    {
                        Log.ErrorFormat("RefundPayment Exception, Error = {0}, Stack = {1}", e.Message, e.StackTrace);
                        throw;
                    }
                }
                else
                {
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, request.CheckId)), CommonResource.faultreason_InvalidCheck);
                }
            }
            catch (ArgumentException argumentException)
            {
                Log.Error("Refund ArgumentException", argumentException);
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
            }
            PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this);
            
            return response;
        }

        /// <summary>
        /// Both a null and an empty parent id are rejected with the same fault.
        /// </summary>
        private static void ValidateParentPaymentSpecified(Payment request)
        {
            if (request.ParentPaymentId == null || request.ParentPaymentId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_not_specified), CommonResource.faultreason_InvalidPayment);
            }
        }

        /// <summary>
        /// This is the shared validation for voids. It requires a payment id, a check id, an
        /// existing session, and the check being present in that session.
        /// </summary>
        private static void ValidateRequest(Guid deviceId, Payment request, UserSession us)
        {
            if (request.PaymentId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_not_identified), CommonResource.faultreason_InvalidPayment);
            }

            if (request.CheckId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, request.CheckId)), CommonResource.faultreason_InvalidCheck);
            }

            if (us == null)
            {
                throw new FaultException<RenrotecInvalidUserSessionException>(new RenrotecInvalidUserSessionException(string.Format(CommonResource.user_session_not_found_for_device, deviceId)), CommonResource.faultreason_InvalidUserSession);
            }

            if (us.GetCheckById(request.CheckId) == null)
            {
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, request.CheckId)), CommonResource.faultreason_InvalidCheck);
            }
        }

        /// <summary>
        /// The session has to exist before the parameters are validated. A missing session is
        /// reported as a device that is not attached.
        /// </summary>
        public async Task<Payment> CancelPreAuthorizationAsync(
            Payment request)
        {
            Payment result = null;
            var userSession = _sessionManager.GetUserSession(request.SessionId);
            if (userSession == null)
            {
                throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(string.Format(CommonResource.session_invalid_device, request.DeviceId)), CommonResource.faultreason_InvalidSession);
            }

            // Validation throws a FaultException, which is not an ArgumentException, so it is not
            // translated by the catch block below.
            ValidateCancelPreAuthorizationParams(request);

            try
            {
                // ValidateCancelPreAuthorizationParams has already ensured that ParentPaymentId is
                // present and not empty.
                if (request.ParentPaymentId != null)
                {
                    var parentPreAuth = userSession.GetAuthorization(request.ParentPaymentId.Value);

                    if (parentPreAuth != null)
                    {
                        request.PaymentType = PaymentType.CreditCard;
                        request.TransactionStatus = TransactionState.Pending;
                        request.TransactionType = TransactionType.SaleVoid;
                        request.ParentPaymentId = parentPreAuth.PaymentId;
                        request.ParentPayment = parentPreAuth;
                        request.ReferenceCode = parentPreAuth.ReferenceCode;
                        // A parent with a sequence number of zero takes the session's
                        // authorization count as its sequence number.
                        request.SequenceNumber = (parentPreAuth.SequenceNumber == 0)
                            ? userSession.GetAuthorizationCount()
                            : parentPreAuth.SequenceNumber;

                        request.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                        request.TransactionTimestamp = DateTime.Now;

                        // The void is stored as an authorization in the session. If
                        // AddAuthorization rejects it, no void is sent and the method returns
                        // null.
                        if (userSession.AddAuthorization(request))
                        {
                            result = await ProcessVoidCreditCardPreAuthorizationAsync(request);
                        }
                    }
                    else
                    {
                        Log.Error("Authorization to be voided does not exists in the session.");
                    }
                }
            }
            catch (ArgumentException argumentException)
            {
                Log.Error("VoidAuthorization ArgumentException", argumentException);
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(argumentException.Message));
            }

            return result;
        }

        /// <summary>
        /// A cancel request has to name itself, its parent pre-auth, and a reference code. An empty
        /// Guid is treated the same as a missing one.
        /// </summary>
        private static void ValidateCancelPreAuthorizationParams(Payment request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            if (request.PaymentId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_not_identified), CommonResource.faultreason_InvalidPayment);
            }

            if (!request.ParentPaymentId.HasValue)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_not_specified), CommonResource.faultreason_InvalidPayment);
            }

            if (request.ParentPaymentId.Value == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_not_specified), CommonResource.faultreason_InvalidPayment);
            }

            if (string.IsNullOrEmpty(request.ReferenceCode))
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_missing_reference_code), CommonResource.faultreason_InvalidPayment);
            }
        }

        /// <summary>
        /// A card-on-file sale needs all of the following: a card on the session, a non-empty owner
        /// id on it, and card-file info with a payer id on the payment itself.
        /// </summary>
        private static void ValidateCreditCardFileInfo(UserSession us, Payment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException("payment");
            }

            if (!us.HasCardOnFile())
            {
                throw new FaultException<RenrotecInvalidParameterException>(new RenrotecInvalidParameterException("User session does not have a card on file."), CommonResource.faultreason_InvalidInputParameter);
            }

            if (us.CardOnFile.OwnerId == Guid.Empty) {
                throw new FaultException<RenrotecInvalidParameterException>(new RenrotecInvalidParameterException("The card file info on the session is missing OwnerId value."), CommonResource.faultreason_InvalidInputParameter);
            }

            if (payment.CardDetails.CreditCardFileInfo == null)
            {
                throw new FaultException<RenrotecInvalidParameterException>(new RenrotecInvalidParameterException("Payment does not contain card on file info."), CommonResource.faultreason_InvalidInputParameter);
            }

            if (string.IsNullOrEmpty(payment.CardDetails.CreditCardFileInfo.PayerId))
            {
                throw new FaultException<RenrotecInvalidParameterException>(new RenrotecInvalidParameterException("Card file does not contain payer id."), CommonResource.faultreason_InvalidInputParameter);
            }
        }

        /// <summary>
        /// Publishes the cash payment request and sends it to the SDS display.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <param name="sessionSubTotal">From POS, the current SessionSubTotal of all items ordered.</param>
        public bool CashPaymentRequest(
            Guid sessionId,
            Guid deviceId,
            Guid locationId,
            decimal sessionSubTotal)
        {
            Log.DebugFormat("Request Cash Payment: deviceId = {0}, locationId = {1}", deviceId, locationId);

            // The cash request is always published, even when sending the display message later
            // fails.
            RenrotecMessage message = PaymentMessaging.CreateCashPaymentRequestMessage(sessionId, deviceId, locationId);
            PublishMessage(RenrotecTopic.GroupHandlesChannel, message);

            try
            {
                var applicationMessageCode = ApplicationMessageCode.CashRequested;
                var applicationMessageDal = new ApplicationMessageDal();
                var applicationMessage = applicationMessageDal.SelectByApplicationByMessageCode(applicationMessageCode);
                var locationDal = new LocationDal();
                var location = locationDal.SelectRecordById(locationId);
                //to get the external Area Code for the location
                var externalCode = locationDal.GetAreaExternalCodeForLocation(location.LocationId);
                
                //ScheduleWrapper product
                if(applicationMessage != null) 
                {
                    Manager.Send(applicationMessage, location.TableNumber, sessionSubTotal, externalCode);
                    return true;
                }
                //Normal business
                Manager.Send(applicationMessageCode.ToString(), applicationMessageCode.ToString(), location.TableNumber, externalCode);
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Request Pay Cash SDS Error: deviceId = {0}, locationId = {1}. {2}", deviceId, locationId, e);
                // The error is logged and rethrown, so the caller sees the failure even though the
                // publish step has already happened.
                throw;
            }
            return true;
        }
        
        /// <summary>
        /// This publishes without any validation and always returns true.
        /// </summary>
        public bool SendNoSaleMessage(
            Guid sessionId,
            Guid deviceId,
            Guid locationId)
        {
            RenrotecMessage message = PaymentMessaging.CreateNoSaleMessage(sessionId, deviceId, locationId);
            PublishMessage(RenrotecTopic.PaymentScope, message);
            return true;
        }

        /// <summary>
        /// Unlike SaveCreditCardFileToVault, this stores the full payer id returned by the vault
        /// and sets no OwnerId.
        /// </summary>
        [Obsolete]
        public CreditCardFile CreateCreditCardFileOnUserSession(
            Guid sessionId,
            Guid deviceId,
            PaymentCard paymentCard)
        {
            CreditCardFile creditFileToReturn = null;

            // The session has to be editable by this device, or the method throws before the vault
            // is called.
            if (!_sessionManager.IsSessionEditableByDevice(deviceId, sessionId))
            {
                throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
            }

            CreditCardVaultResponse response = StoreCreditCardInVault(sessionId, deviceId, paymentCard);
            if (response.Succeeded && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
            {
                Log.ErrorFormat("Successfully stored to vault.  Credit Card Number:  {0}", MaskCardNumber(paymentCard.CardNumber));

                var file = CreditCardFile.Create();
                file.CardBrand = paymentCard.CardBrand;
                file.CardNumber = paymentCard.CardNumber;
                file.FirstName = paymentCard.FirstName;
                file.LastName = paymentCard.LastName;
                file.ExpirationYear = paymentCard.ExpirationYear;
                file.ExpirationMonth = paymentCard.ExpirationMonth;
                file.PayerId = response.PayerId;
                file.Span = response.Span;
                file.FileValidUntil = response.ManagedUntil;

                if (_sessionManager.SaveCreditCard(sessionId, deviceId, file))
                {
                    creditFileToReturn = file;
                }
            }
            else
            {
                Log.ErrorFormat("Failed to store to vault.  Credit Card Number:  {0}", MaskCardNumber(paymentCard.CardNumber));
            }

            return creditFileToReturn;
        }

        /// <summary>
        /// The vault removal has to be approved before the session's card file is deleted.
        /// </summary>
        [Obsolete]
        public bool RemoveCreditCardFromUserSession(
            Guid sessionId,
            Guid deviceId)
        {
            bool removedCreditFileToReturn = false;

            if (!_sessionManager.IsSessionEditableByDevice(deviceId, sessionId))
            {
                throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
            }

            // If there is no session or no card on file, the method returns false without calling
            // the vault.
            UserSession us = _sessionManager.GetUserSession(sessionId);
            if (us != null)
            {
                var file = us.CardOnFile;
                if (file != null)
                {
                    var response = RemoveCreditCardFromVault(sessionId, deviceId, file);

                    // The local card file is deleted only after the vault has confirmed the
                    // removal.
                    if (response.Succeeded && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
                    {
                        _sessionManager.DeleteCreditCard(sessionId, deviceId, file);
                        removedCreditFileToReturn = true;
                    }
                }
            }

            return removedCreditFileToReturn;
        }

        /// <summary>
        /// Replaces the session's card on file in the vault and returns the stored file with a
        /// five-digit payer id.
        /// </summary>
        public CreditCardFile SaveCreditCardFileToVault(
            Guid sessionId,
            Guid deviceId,
            PaymentCard creditCard)
        {
            CreditCardFile creditFileToReturn = null;

            if (!_sessionManager.IsSessionEditableByDevice(deviceId, sessionId))
            {
                throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
            }

            var us = _sessionManager.GetUserSession(sessionId);

            // If there is already card file info both local and in the vault, remove the old card.
            if (us.HasCardOnFile() && !string.IsNullOrEmpty(us.CardOnFile.PayerId) && !String.IsNullOrEmpty(us.CardOnFile.Span))
            {
                RemoveCreditCardFromVault(sessionId, deviceId, us.CardOnFile);
            };

            // Add the new card.
            CreditCardVaultResponse response = StoreCreditCardInVault(sessionId, deviceId, creditCard);
            // The file is saved in the session only after the vault has both succeeded and
            // approved. A failure raises a fault that carries the gateway's status code and
            // message.
            if (response.Succeeded && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
            {
                Log.DebugFormat("Successfully stored to vault.  Credit Card Number:  {0}", MaskCardNumber(creditCard.CardNumber));

                var creditCardFile = CreditCardFile.Create();
                // The owner is the session, and RemoveCreditCardFromVault later appends that owner
                // id to the payer id.
                creditCardFile.OwnerId = sessionId;
                creditCardFile.CardBrand = creditCard.CardBrand;
                creditCardFile.CardNumber = creditCard.CardNumber;
                creditCardFile.FirstName = creditCard.FirstName;
                creditCardFile.LastName = creditCard.LastName;
                creditCardFile.ExpirationYear = creditCard.ExpirationYear;
                creditCardFile.ExpirationMonth = creditCard.ExpirationMonth;
                // Only the five-digit prefix is kept. The '#' and session id suffix are rebuilt
                // from OwnerId whenever the vault is called.
                creditCardFile.PayerId = response.PayerId.Substring(0, 5);
                creditCardFile.Span = response.Span;
                creditCardFile.FileValidUntil = response.ManagedUntil;

                if (_sessionManager.SaveCreditCard(sessionId, deviceId, creditCardFile))
                {
                    if (!string.IsNullOrEmpty(creditCardFile.PayerId) && creditCardFile.PayerId.Length >= 5)
                    {
                        creditCardFile.PayerId = creditCardFile.PayerId.Substring(0, 5);
                    }
                    creditFileToReturn = creditCardFile;
                }
            }
            else
            {
                Log.ErrorFormat("Failed to store to vault.  Credit Card Number:  {0}", MaskCardNumber(creditCard.CardNumber));
                throw new FaultException<RenrotecCreditCardException>(new RenrotecCreditCardException(string.Format("Code:  {0}, Error Message = {1}", response.StatusCode, response.StatusMsg)), CommonResource.faultreason_CreditCardException);
            }

            return creditFileToReturn;
        }

        /// <summary>
        /// Returns true only when the vault both succeeded and approved the removal.
        /// </summary>
        public bool RemoveCreditCardFromVault(
            Guid sessionId,
            Guid deviceId,
            CreditCardFileQuerySpec querySpec)
        {
            bool removedCreditFileToReturn = false;

            if (!_sessionManager.IsSessionEditableByDevice(deviceId, sessionId))
            {
                throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)), CommonResource.faultreason_SessionLocked);
            }

            // This builds a file only from the query, and the session is its owner, so the vault
            // key becomes the query's PayerId, then '#', then the session id.
            CreditCardFile file = new CreditCardFile() { PayerId = querySpec.PayerId, Span = querySpec.Span, OwnerId = sessionId };
            var response = RemoveCreditCardFromVault(sessionId, deviceId, file);
            if (response.Succeeded && response.PaymentInfo.PaymentStatus == AuthorizationStatus.PaymentApproved)
            {
                removedCreditFileToReturn = true;
            }

            return removedCreditFileToReturn;
        }

        /// <summary>
        /// The PaymentScope message is published only when one was created.
        /// </summary>
        public void PublishPendingPaymentAdditions(List<Payment> payments, Guid deviceId, Guid locationId)
        {
            RenrotecMessage message = CreateOrderChangedMessage(payments, deviceId, locationId, "PaymentsAdded");
            if (message != null)
            {
                PublishMessage(RenrotecTopic.PaymentScope, message);
            }

            // The customer display message is published even when the order-changed message is
            // null.
            message = CreateOrderChangedMessageForCustomerDisplay(payments, deviceId, locationId, "PaymentsAdded");
            PublishMessage(RenrotecTopic.CustomerDisplay, message);
        }

        public void PublishPendingPaymentUpdates(List<Payment> payments, Guid deviceId, Guid locationId)
        {
            RenrotecMessage message = CreateOrderChangedMessage(payments, deviceId, locationId, "PaymentsUpdated");
            if (message != null)
            {
                // The customer display receives the same change name for additions, updates and
                // removals.
                PublishMessage(RenrotecTopic.PaymentScope, message);
            }

            message = CreateOrderChangedMessageForCustomerDisplay(payments, deviceId, locationId, "PaymentsAdded");
            PublishMessage(RenrotecTopic.CustomerDisplay, message);
        }

        public void PublishPendingPaymentRemovals(List<Payment> payments, Guid deviceId, Guid locationId)
        {
            RenrotecMessage message = CreateOrderChangedMessage(payments, deviceId, locationId, "PaymentsRemoved");
            if (message != null)
            {
                PublishMessage(RenrotecTopic.PaymentScope, message);
            }

            message = CreateOrderChangedMessageForCustomerDisplay(payments, deviceId, locationId, "PaymentsAdded");
            PublishMessage(RenrotecTopic.CustomerDisplay, message);
        }

        public void PublishTipsUpdated(List<Payment> payments, Guid deviceId, Guid locationId)
        {
            RenrotecMessage message = CreateOrderChangedMessage(payments, deviceId, locationId, "TipsUpdated");
            // Tip updates are published only to PaymentScope and not to the customer display.
            if (message != null)
            {
                PublishMessage(RenrotecTopic.PaymentScope, message);
            }
        }

        /// <summary>
        /// Looking up the session here has no effect on the vault request, which is built only from
        /// its parameters.
        /// </summary>
        private CreditCardVaultResponse StoreCreditCardInVault(Guid sessionId, Guid deviceId, PaymentCard card)
        {
            var uniqueNumber = NumberGeneratorService.GetNextNumber(NumberSequenceRange.PayerId);
            // The numeric part is zero-padded to five digits, and the session id is appended to
            // make the payer id unique.
            var payerId = $"{uniqueNumber:00000}#{sessionId}"; //we have to add the session id at the end to guarantee uniqueness
            
            _sessionManager.GetUserSession(sessionId);

            var paymentToStoreInVault = new Payment
            {
                PaymentId = Guid.NewGuid(),
                SessionId = sessionId,
                CheckId = Guid.Empty,
                PaymentType = PaymentType.CreditCard,
                TransactionStatus = TransactionState.Pending,
                TransactionType = TransactionType.PreAuthorization,
                DeviceId = deviceId,
                Amount = 0,
                TipAmount = 0,
                CardDetails = card,
                Notes = payerId
            };

            SetCommonRequestAttributes(paymentToStoreInVault);

            var response = _creditCardWebServices.SaveCreditCard(paymentToStoreInVault);

            // Only successful stores are logged here. Callers check the status codes themselves.
            if (response.Succeeded)
            {
                Log.InfoFormat("Stored in Credit Card Vault:  {0}", MaskCardNumber(paymentToStoreInVault.CardDetails.CardNumber));
                Log.InfoFormat("Valid Until:  {0}", response.ManagedUntil);
            }

            return response;
        }

        private CreditCardVaultResponse RemoveCreditCardFromVault(Guid sessionId, Guid deviceId, CreditCardFile file)
        {
            //We do not store the session id in the file but we need it for removal so add it back in now.
            var newFile = file.Copy();
            // The full payer id is rebuilt as prefix, then '#', then the owner id, matching the
            // format used when the card was stored.
            newFile.PayerId = String.Format("{0}#{1}", file.PayerId, file.OwnerId);


            var paymentToDeleteFromVault = new Payment
            {
                PaymentId = Guid.NewGuid(),
                SessionId = sessionId,
                CheckId = Guid.Empty,
                PaymentType = PaymentType.CreditCard,
                TransactionStatus = TransactionState.Pending,
                TransactionType = TransactionType.PreAuthorization,
                DeviceId = deviceId,
                Amount = 0,
                TipAmount = 0,
                CardDetails = new PaymentCard
                {
                    CreditCardFileInfo = newFile,
                    EnteredHow = EntryType.CardFile
                }
            };

            SetCommonRequestAttributes(paymentToDeleteFromVault);

            var response = _creditCardWebServices.DeleteCreditCard(paymentToDeleteFromVault);

            // The card number on this request is never set, so the masked log value comes from an
            // empty card.
            if (response.Succeeded)
            {
                Log.InfoFormat("Removed from Credit Card Vault:  {0}", MaskCardNumber(paymentToDeleteFromVault.CardDetails.CardNumber));
            }

            return response;
        }

        /// <summary>
        /// Sets TransactionType to PreAuthorization. The device-sale branch then changes it to
        /// Sale.
        /// </summary>
        private async Task<CreditCardResponse> AuthorizeCreditCardPaymentAsync(Payment payment, bool isPreAuthorization = false)
        {
            if (payment.PaymentType != PaymentType.CreditCard)
            {
                throw new FaultException<RenrotecInvalidPaymentTypeException>(new RenrotecInvalidPaymentTypeException(string.Format(CommonResource.expected_payment_type, PaymentType.CreditCard.ToString())), CommonResource.faultreason_InvalidPaymentType);
            }

            if (payment.PaymentId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_not_identified), CommonResource.faultreason_InvalidPayment);
            }

            if (payment.CardDetails == null)
            {
                throw new Exception("Error: CardDetails was null");
            }

            SetCommonRequestAttributes(payment);
            payment.TransactionType = TransactionType.PreAuthorization;

            CreditCardPaymentResponse response = new CreditCardPaymentResponse();

            switch (payment.CardDetails.EnteredHow)
            {
                case EntryType.KeyEntry:
                case EntryType.SwipedCard:
                case EntryType.SnapSwipe:
                    {
                        Log.DebugFormat("Credit Card Authorize from Swiped Card: PaymentId = {0}, PaymentNumber = {1}, Amount = {2}, Tip = {3}", payment.PaymentId, payment.PaymentNumber, payment.Amount, payment.TipAmount);

                        // Only a payment whose status is not pending is checked with the gateway
                        // first. A pending payment always causes a new authorization request.
                        var tempResponse = (payment.PaymentStatus != AuthorizationStatus.PaymentPending) 
                            ? _creditCardWebServices.QueryPaymentStatus(payment, CreditCardTransactionType.PreAuthorization) 
                            : null;

                        if (tempResponse == null)
                        {
                            response = await _creditCardWebServices.AuthorizeAsync(payment);
                            // The isPreAuthorization flag is passed only for a fresh
                            // authorization. A reused query result is post-processed as an
                            // ordinary payment.
                            PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this, isPreAuthorization);
                        }
                        else
                        {
                            response = tempResponse;
                            PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this);
                        } 
                        break;
                    }

                case EntryType.SnapInsert:
                case EntryType.CardInserted:
                    {
                        var paymentDevice = GetPaymentDeviceOrThrow(payment.DeviceId);
                        Log.DebugFormat("Credit Card Authorize from Device: PaymentId = {0}, PaymentNumber = {1}, Amount = {2}, Tip = {3}", payment.PaymentId, payment.PaymentNumber, payment.Amount, payment.TipAmount);

                        if (paymentDevice.SupportsEMV)
                        {
                            await Task.Yield();

                            // A pre-auth, or the AuthCapture workflow, on a per-terminal-batch
                            // device authorizes now so it can be captured later. Otherwise the EMV
                            // device runs a full sale instead.
                            if ((_emvWorkflow == EMVWorkflow.AuthCapture || isPreAuthorization)
                                && PerTerminalBatchPaymentDeviceId(paymentDevice.PaymentDeviceId)) //delayed capture preauth
                            {
                                response = _creditCardDeviceEMV.Authorize(payment, paymentDevice);
                            }
                            else
                            {
                                // A pre-auth that cannot be held on the device is rejected, rather
                                // than being turned into a sale.
                                if (isPreAuthorization)
                                {
                                    throw new NotSupportedException(string.Format("PreAuth is not allowed for this device.  From SessionId = {0},  EnteredHow Value = {1}", payment.SessionId, payment.CardDetails.EnteredHow));
                                }

                                // The transaction type is changed to Sale, so the result is
                                // recorded as a completed sale rather than an authorization.
                                payment.TransactionType = TransactionType.Sale;
                                response = _creditCardDeviceEMV.Sale(payment, paymentDevice, ServerSystemSetting.IsTippingEnabled);
                            }
                        }
                        else
                        {
                            await Task.Yield();

                            response = _creditCardDevice.Authorize(payment, paymentDevice);
                        }
                        // The device id is written onto the result, so later voids and refunds can
                        // find the terminal again.
                        response.PaymentInfo.PaymentDeviceId = paymentDevice.PaymentDeviceId;
                        PaymentPostProcessing.ProcessCreditCardPaymentResult(response, _sessionManager, this, isPreAuthorization);
                        break;
                    }
                default:
                    {
                        // Key entry is accepted only for authorizations. Sales have no key-entry
                        // case.
                        throw new NotSupportedException(string.Format("Card Entry Type is not Supported.  From SessionId = {0},  EnteredHow Value = {1}", payment.SessionId, payment.CardDetails.EnteredHow));
                    }
            }
            return response;
        }

        /// <summary>
        /// Inserted cards go back to a terminal. All other entry types are refunded through the web
        /// service.
        /// </summary>
        private async Task<CreditCardResponse> ProcessCreditCardRefundAsync(Payment payment)
        {
            SetCommonRequestAttributes(payment);
            payment.TransactionType = TransactionType.Refund;
            payment.TransactionStatus = TransactionState.Pending;

            Log.DebugFormat("Credit Card Refund: PaymentId = {0}, PaymentNumber = {1}, Reference Code = {2}, Sequence: {3}", payment.PaymentId, payment.PaymentNumber, payment.ReferenceCode, payment.SequenceNumber);

            if (payment.CardDetails.EnteredHow == EntryType.CardInserted || payment.CardDetails.EnteredHow == EntryType.SnapInsert)
            {
                // A refund with a parent goes to the parent's device. A refund without one uses
                // the device attached to the request.
                var paymentDevice = payment.ParentPayment == null
                    ? GetPaymentDeviceOrThrow(payment.DeviceId)
                    : GetPaymentDeviceById(payment.ParentPayment.PaymentDeviceId);

                var result = paymentDevice.SupportsEMV
                    ? _creditCardDeviceEMV.Refund(payment, paymentDevice)
                    : _creditCardDevice.Refund(payment, paymentDevice);

                // The refund records the device that actually handled it, which may be the
                // parent's device.
                result.PaymentInfo.PaymentDeviceId = paymentDevice.PaymentDeviceId;
                return result;
            }
            
            return await _creditCardWebServices.RefundAsync(payment);   
        }

        /// <summary>
        /// This voids a sale that has not been settled.
        /// </summary>
        private async Task<CreditCardResponse> ProcessCreditCardSaleVoidAsync(Payment payment)
        {
            SetCommonRequestAttributes(payment);
            payment.TransactionType = TransactionType.SaleVoid;
            payment.SequenceNumber = payment.SequenceNumber == 0 ? 1 : payment.SequenceNumber;
            payment.TransactionStatus = TransactionState.Pending;

            Log.DebugFormat("Credit Card Void Sale: PaymentId = {0}, PaymentNumber = {1}, Reference Code = {2}, Sequence: {3}", payment.PaymentId, payment.PaymentNumber, payment.ReferenceCode, payment.SequenceNumber);

            if (payment.CardDetails.EnteredHow == EntryType.CardInserted || payment.CardDetails.EnteredHow == EntryType.SnapInsert)
            {
                // The EMV void is used only when the request's own device supports EMV. In every
                // other case the void goes through the web service.
                if (PaymentWasProcessedUsingEMV(payment))
                {
                    await Task.Yield();

                    var paymentDevice = GetPaymentDeviceById(payment.ParentPayment.PaymentDeviceId);

                    var response = _creditCardDeviceEMV.VoidSale(payment, paymentDevice);
                    // The void records the parent's device, because that is the terminal that
                    // holds the original sale.
                    response.PaymentInfo.PaymentDeviceId = payment.ParentPayment.PaymentDeviceId;
                    return response;
                }

                //if false, we should be able to fall through with no issue and process as normal.
            }

            return await _creditCardWebServices.VoidSaleAsync(payment);
        }

        /// <summary>
        /// This is the void used for a sale that has already been settled or captured.
        /// </summary>
        private async Task<CreditCardResponse> ProcessCreditCardCaptureSaleVoidAsync(Payment payment)
        {
            SetCommonRequestAttributes(payment);
            payment.TransactionType = TransactionType.SaleVoid;
            // Captured EMV voids go to the parent's terminal only for a per-terminal-batch device.
            // In every other case the web service handles them.
            payment.SequenceNumber = payment.SequenceNumber == 0 ? 1 : payment.SequenceNumber;
            payment.TransactionStatus = TransactionState.Pending;

            Log.DebugFormat("Credit Card Void Captured Sale: PaymentId = {0}, PaymentNumber = {1}, Reference Code = {2}, Sequence: {3}", payment.PaymentId, payment.PaymentNumber, payment.ReferenceCode, payment.SequenceNumber);

            if (payment.CardDetails.EnteredHow == EntryType.CardInserted || payment.CardDetails.EnteredHow == EntryType.SnapInsert)
            {
                if (PerTerminalBatchPaymentDeviceId(payment.ParentPayment.PaymentDeviceId))
                {
                    var reconcileResponse = _creditCardDeviceEMV.VoidSale(payment, GetPaymentDeviceById(payment.ParentPayment.PaymentDeviceId));
                    reconcileResponse.PaymentInfo.PaymentDeviceId = payment.ParentPayment.PaymentDeviceId;
                    return reconcileResponse;
                } 
            }

            return await _creditCardWebServices.VoidSaleAsync(payment);
        }

        /// <summary>
        /// This voids a refund. It uses the EMV device only when the request's device supports EMV.
        /// </summary>
        private async Task<CreditCardResponse> ProcessCreditCardRefundVoidAsync(Payment payment)
        {
            SetCommonRequestAttributes(payment);
            payment.TransactionType = TransactionType.SaleVoid;
            payment.SequenceNumber = payment.SequenceNumber == 0 ? 1 : payment.SequenceNumber;
            payment.TransactionStatus = TransactionState.Pending;

            Log.DebugFormat("Credit Card Void Sale: PaymentId = {0}, PaymentNumber = {1}, Reference Code = {2}, Sequence: {3}", payment.PaymentId, payment.PaymentNumber, payment.ReferenceCode, payment.SequenceNumber);

            if (payment.CardDetails.EnteredHow == EntryType.CardInserted || payment.CardDetails.EnteredHow == EntryType.SnapInsert)
            {
                if (PaymentWasProcessedUsingEMV(payment))
                {
                    var paymentDevice = GetPaymentDeviceById(payment.ParentPayment.PaymentDeviceId);
                    var response = _creditCardDeviceEMV.VoidRefund(payment, paymentDevice);
                    response.PaymentInfo.PaymentDeviceId = payment.ParentPayment.PaymentDeviceId;
                    return response;
                }
            }

            return await _creditCardWebServices.VoidRefundAsync(payment);
        }

        // When final capture, the request amount should be zero. 
        private async Task<CreditCardResponse> ProcessCreditCardAdjustmentAsync(Payment request)
        {
            if (request.ParentPaymentId == null || request.ParentPaymentId == Guid.Empty || request.ParentPayment == null)
            {
                throw new NullReferenceException("Parent Payment");
            }

            // This check runs before the request is stamped or its type is changed, so an amount
            // that is out of range never reaches the gateway or the device.
            ValidateParentPaymentHasSufficientBalanceRemainingToRefund(request.ParentPayment, request);

            SetCommonRequestAttributes(request);

            // Adjustment to zero must be final capture,
            if (request.Amount < 0)
            {
                // if combined adjustment amount is zero, use 26 Refund. RSG has restriction on adjusting amount to zero.
                if (Math.Abs(request.Amount) - (request.ParentPayment?.Amount ?? 0) == 0)
                {
                    request.TransactionType = TransactionType.Refund;
                }
                else if (PerTerminalBatchPaymentDeviceId(request.ParentPayment.PaymentDeviceId))
                {
                    throw new NotSupportedException("Cannot perform adjustment on a transaction captured/processed on PAX device.");
                }
            }
            // A sequence number of zero is sent as 1. Any number the caller has already set is
            // kept.
            request.SequenceNumber = request.SequenceNumber == 0 ? 1 : request.SequenceNumber;
            request.TransactionStatus = TransactionState.Pending;
            
            Log.DebugFormat("Credit Card Adjustment: PaymentId = {0}, PaymentNumber = {1}, Reference Code = {2}, Sequence: {3}", request.PaymentId, request.PaymentNumber, request.ReferenceCode, request.SequenceNumber);

            var result = new CreditCardPaymentResponse();
            // Routing is decided by how the parent card was entered and which device handled it,
            // not by the request's own entry type.
            if ((request.ParentPayment.CardDetails.EnteredHow == EntryType.CardInserted || request.ParentPayment.CardDetails.EnteredHow == EntryType.SnapInsert)
                && PerTerminalBatchPaymentDeviceId(request.ParentPayment.PaymentDeviceId))
            {
                var paymentDevice = GetPaymentDeviceById(request.ParentPayment.PaymentDeviceId);
                result = _creditCardDeviceEMV.AdjustCharge(request, paymentDevice);
                result.PaymentInfo.PaymentDeviceId = request.ParentPayment.PaymentDeviceId;
            }
            else
            {
                result = await _creditCardWebServices.AdjustChargeAsync(request);
            }

            // AmountAdjusted and TipAmountAdjusted are updated only when the request was turned
            // into a Refund above and the result was approved. A plain adjustment is folded into
            // the parent's Amount by AdjustPaymentAsync instead.
            if (request.TransactionType == TransactionType.Refund && result != null && result.PaymentInfo?.PaymentStatus == AuthorizationStatus.PaymentApproved)
            {
                request.ParentPayment.AmountAdjusted += request.Amount;
                request.ParentPayment.TipAmountAdjusted += request.TipAmount;
            }

            return result;
        }

        /// <summary>
        /// Amount and tip are checked separately, so neither can go below zero, and then together,
        /// so their sum cannot reach exactly zero. For example, with 10.00 remaining plus 2.00 of
        /// tip, a request of -10.00 and -2.00 passes the first two checks but fails the third,
        /// because 12.00 - 12.00 = 0.
        /// </summary>
        private void ValidateParentPaymentHasSufficientBalanceRemainingToRefund(Payment parentPayment, Payment request)
        {
            var parentCreditAmount = parentPayment.AmountRemainingAfterRefunds + parentPayment.TipAmountRemainingAfterRefunds;
            var requestAmount = request.Amount + request.TipAmount;

            // The individual checks allow a result of exactly zero. For example, 10.00 remaining
            // and -10.00 requested leaves 0, which does not throw here.
            if (parentPayment.AmountRemainingAfterRefunds + request.Amount < 0)
            {
                throw new Exception(string.Format("Invalid adjustment amount, cannot remove {0} from payment balance {1}", request.Amount, parentPayment.AmountRemainingAfterRefunds));
            }
            if (parentPayment.TipAmountRemainingAfterRefunds + request.TipAmount < 0)
            {
                throw new Exception(string.Format("Invalid adjustment amount, cannot remove {0} from tip balance {1}", request.TipAmount, parentPayment.TipAmountRemainingAfterRefunds));
            }
            if (parentCreditAmount + requestAmount == 0)
            {
                throw new Exception("Invalid adjustment amount, cannot adjust charge to 0 balance, void the original payment instead.");
            }
        }

        /// <summary>
        /// Returns the voided payment's info, or null when nothing was voided.
        /// </summary>
        private async Task<Payment> ProcessVoidCreditCardPreAuthorizationAsync(Payment payment)
        {
            Payment billableObject = null;

            // Pre-authorizations made on a per-terminal-batch device are voided on that same
            // device, with no status query first.
            if (PerTerminalBatchPaymentDeviceId(payment.ParentPayment.PaymentDeviceId))
            {
                SetCommonRequestAttributes(payment);
                payment.TransactionType = TransactionType.SaleVoid;
                payment.TransactionStatus = TransactionState.Pending;
                payment.SequenceNumber = (payment.SequenceNumber == 0) ? 1 : payment.SequenceNumber;

                var paymentDevice = GetPaymentDeviceById(payment.ParentPayment.PaymentDeviceId);
                
                var reconcileResponse = _creditCardDeviceEMV.VoidSale(payment, paymentDevice);
                reconcileResponse.PaymentInfo.PaymentDeviceId = payment.ParentPayment.PaymentDeviceId;

                // reconcileResponse is dereferenced on the line above, so this null check cannot
                // prevent an exception there.
                if (reconcileResponse != null)
                {
                    billableObject = reconcileResponse.PaymentInfo;
                }
            }
            else
            {
                //peak behind the curtain to see if we can avoid the round trip
                var queryStatus = _creditCardWebServices.QueryPreAuthStatus(payment);

                if (queryStatus.Succeeded && queryStatus.PaymentState == CreditCardStatusResponse.TransactionState.Authorized)
                {
                    SetCommonRequestAttributes(payment);
                    payment.TransactionType = TransactionType.SaleVoid;
                    payment.TransactionStatus = TransactionState.Pending;
                    payment.SequenceNumber = (payment.SequenceNumber == 0) ? 1 : payment.SequenceNumber;
                    
                    // A null result leaves the returned payment as null.
                    var result = await _creditCardWebServices.VoidAuthorizationAsync(payment);

                    if (result != null)
                    {
                        billableObject = result.PaymentInfo;
                    }
                }
            }

            return billableObject;
        }

        /// <summary>
        /// Builds the check-changed tree. Every payment in the list becomes one child under the
        /// change container.
        /// </summary>
        private static RenrotecMessage CreateOrderChangedMessage(ICollection<Payment> payments, Guid deviceId, Guid locationId, string changeType)
        {
            // The source node carries the sending device id as an attribute.
            MessageInfo info = new MessageInfo { Name = "Source", Value = string.Empty };

            info.MessageAttrbutes.Add(new MessageInfoAttrib
            {
                Name = "DeviceId",
                Value = deviceId.ToString()
            });

            var ca = new MessageContainer { Name = changeType };

            // A null or empty list still produces a message, one that has an empty change
            // container.
            if (payments != null && payments.Count > 0)
            {
                foreach (var payment in payments)
                {
                    var paymentInfo = new MessageInfo { Name = payment.GetType().Name };

                    // Each payment is serialized to JSON as UTF-8 and placed in its own child
                    // node, named after its runtime type.
                    paymentInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "Object", Value = JsonSerializationUtility.SerializeObject(Encoding.UTF8, payment) });

                    ca.Children.Add(paymentInfo);
                }
            }

            info.Containers.Add(ca);

            // The payload is built for the PaymentScope topic with the highest priority.
            var payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.PaymentScope, RenrotecEvent.CheckContentsChanged, MessagePriorityType.Highest, info, true);

            return new RenrotecMessage
            {
                SourceId = deviceId,
                LocationId = locationId,
                Event = RenrotecEvent.CheckContentsChanged,
                Priority = MessagePriorityType.Highest,
                Payload = payload,
                MessageScope = MessageScopeType.Self | MessageScopeType.Room | MessageScopeType.Layout | MessageScopeType.Controller | MessageScopeType.Server
            };
        }

        /// <summary>
        /// Customer displays receive the payment list serialized as JSON, not the message tree.
        /// </summary>
        private static RenrotecMessage CreateOrderChangedMessageForCustomerDisplay(ICollection<Payment> payments, Guid deviceId, Guid locationId, string changeType)
        {
            var message =  new RenrotecMessage
            {
                SourceId = deviceId,
                LocationId = locationId,
                Event = RenrotecEvent.CheckContentsChanged,
                Priority = MessagePriorityType.Highest,
                MessageScope = MessageScopeType.None,
                Payload = JsonSerializationUtility.SerializeObject(Encoding.UTF8, payments)
            };

            return message;
        }

        /// <summary>
        /// Decides whether a payment must go back to an in-store terminal rather than the gateway.
        /// It is true only when two things hold: the id resolves to a configured payment device,
        /// and the EMV device in use is a PaxCreditCardDevice. A null id, an unknown id, or any
        /// other EMV device type sends the caller down the web-service path.
        /// </summary>
        private bool PerTerminalBatchPaymentDeviceId(Guid? paymentDeviceId)
        {
            var paymentDal = _deviceDal();
            var paymentDevice = paymentDal.GetPaymentDeviceById(paymentDeviceId);

            // The device lookup accepts a null id and then reports that no device was found.
            var isPaymentDeviceId = paymentDevice != null;
            var isPaxDeviceInstance = _creditCardDeviceEMV is PaxCreditCardDevice;

            return isPaymentDeviceId && isPaxDeviceInstance;
        }

        /// <summary>
        /// The flag switches the lookup to the offline-recovered copy when one exists.
        /// </summary>
        private static Payment GetCheckPayment(Check check, Guid paymentId, bool returnRecoverdPayment = false)
        {
            if (check == null)
            {
                throw new ArgumentException("check cannot be null");
            }

            if (paymentId == Guid.Empty)
            {
                throw new ArgumentException("payment id cannot be an empty guid");
            }

            var payment = check.GetPaymentById(paymentId);
            if (payment == null)
            {
                return null;
            }
            // When asked, the offline-recovered copy is returned in place of the original payment
            // on the check.
            if (returnRecoverdPayment && (payment.OfflineRecoveredPayment != null))
            {
                return payment.OfflineRecoveredPayment;
            }
            return payment;
        }

        /// <summary>
        /// Used only for logging card numbers.
        /// </summary>
        private static string MaskCardNumber(string cardNumber)
        {
            // Values that are null, empty or four characters or shorter are returned unmasked. For
            // example, a 16-digit number becomes 12 '*' characters followed by its last four
            // digits.
            if (string.IsNullOrEmpty(cardNumber) || cardNumber.Length <= 4)
            {
                return cardNumber;
            }

            return new string('*', cardNumber.Length - 4) + cardNumber.Substring(cardNumber.Length - 4);
        }

        /// <summary>
        /// Every outgoing request is reset to Pending and stamped with the current business date
        /// and local time. This overwrites any TransactionStatus the caller had set.
        /// </summary>
        private static void SetCommonRequestAttributes(Payment payment)
        {
            payment.TransactionStatus = TransactionState.Pending;
            payment.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            payment.TransactionTimestamp = DateTime.Now;
        }

        /// <summary>
        /// A null device lookup becomes false through GetValueOrDefault.
        /// </summary>
        private bool PaymentDeviceSupportsEMV(Guid deviceId)
        {
            // An unknown device is treated as not supporting EMV.
            return (_deviceDal().GetPaymentDevice(deviceId)?.SupportsEMV).GetValueOrDefault(false);
        }

        /// <summary>
        /// This is decided from the request's entry type and its own device, not from the parent's.
        /// </summary>
        private bool PaymentWasProcessedUsingEMV(Payment payment)
        {
            return (payment.CardDetails.EnteredHow == EntryType.CardInserted || payment.CardDetails.EnteredHow == EntryType.SnapInsert) && PaymentDeviceSupportsEMV(payment.DeviceId);
        }

        /// <summary>
        /// All publishing goes through PaymentMessaging.
        /// </summary>
        private void PublishMessage(RenrotecTopic topic, RenrotecMessage message)
        {
            PaymentMessaging.PublishMessage(topic, message);
        }

        /// <summary>
        /// This looks the device up by the request's device id. GetPaymentDeviceById looks it up by
        /// the payment-device id stored on a payment. Both methods throw when nothing is found.
        /// </summary>
        private IPaymentDevice GetPaymentDeviceOrThrow(Guid deviceId)
        {
            var deviceDal = _deviceDal();
            var paymentDevice = deviceDal.GetPaymentDevice(deviceId);

            if (paymentDevice == null)
            {
                throw new InvalidOperationException("No payment device is configured.");
            }

            return paymentDevice;
        }

        /// <summary>
        /// The id may be null, in which case the lookup finds nothing and the method throws.
        /// </summary>
        private IPaymentDevice GetPaymentDeviceById(Guid? paymentDeviceId)
        {
            var deviceDal = _deviceDal();
            var device = deviceDal.GetPaymentDeviceById(paymentDeviceId);

            if (device == null)
            {
                throw new InvalidOperationException("No payment device is configured.");
            }

            return device;
        }

        /// <summary>
        /// This enum is not referenced anywhere in this class.
        /// </summary>
        private enum DeviceType
        {
            VerifoneVX805 = 0,
            VerifoneVX805wEMV = 1,
        }
    }
}
