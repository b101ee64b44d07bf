using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading.Tasks;
using Renrotec.Common.Exceptions;
using Renrotec.DAL.DTO.Management;
using Renrotec.DAL.DTO.Payments;
using Renrotec.WebServices;
using Renrotec.WebServices.Data;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Every operation is a JSON POST with a wrapped body, so the JSON request is one object whose
    /// member names are the C# parameter names. Renaming a parameter changes the wire contract and
    /// breaks existing clients, even when the C# signature still compiles.
    /// </summary>
    [ServiceContract]
    public interface IPaymentService
    {
        /// <summary>
        /// Each FaultContract lists an exception type this operation may return to clients as a
        /// typed SOAP fault. Other exceptions reach clients only as generic faults, so a new thrown
        /// type needs its own attribute here.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        IList<PaymentReason> GetPaymentReasonsList(Guid deviceId);

        /// <summary>
        /// The DateTime is deserialized from the JSON date format. How its kind and offset come
        /// through depends on how the client serializes it, not on this contract.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<PostedPayment> GetPaymentsByType(Guid sessionId, Guid deviceId, DateTime date, PaymentType type);

        /// <summary>
        /// This takes no date, unlike GetDailyPayments, so the server decides which business day is
        /// current.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<PostedPayment> GetCurrentDailyPayments(Guid sessionId, Guid deviceId);

        /// <summary>
        /// businessDate picks the business day and is not a timestamp range. Payments are matched
        /// by that day, not by clock time.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<PostedPayment> GetDailyPayments(Guid sessionId, Guid deviceId, DateTime businessDate);

        /// <summary>
        /// The checks are scoped by session and device.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        ICollection<Check> RequestChecks(Guid sessionId, Guid deviceId);

        /// <summary>
        /// This takes only a location id, so this operation is not scoped to a session or device.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        ICollection<Check> RequestChecksByLocation(Guid locationId);

        /// <summary>
        /// A single Check is returned rather than a collection.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Check RequestMasterCheck(Guid sessionId, Guid deviceId);

        /// <summary>
        /// This returns a plain bool, so the contract itself carries no reason for a false result.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool CashPaymentRequest(Guid sessionId, Guid deviceId);

        /// <summary>
        /// Opens the drawer.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="locationId">The location identifier.</param>
        /// <returns>Returns true if the cashdrawer opens for this location</returns>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool OpenCashDrawerAtLocation(Guid sessionId, Guid deviceId, Guid locationId);

        /// <summary>
        /// WCF hosts a Task-returning operation asynchronously, but clients see the same request
        /// and response shape as a synchronous bool operation. The printer faults listed suggest
        /// this path prints.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [FaultContract(typeof(RenrotecMissingPrinterConfigurationException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<bool> NoSale(Guid sessionId, Guid deviceId);

        /// <summary>
        /// In this operation deviceId comes before sessionId, which is the reverse of most other
        /// operations here. With wrapped JSON the members are matched by name, so the order matters
        /// only to C# callers and proxies.
        /// </summary>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecInvalidSessionException))]
        [FaultContract(typeof(RenrotecInvalidCheckException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool IsCheckLocked(Guid deviceId, Guid sessionId, Guid checkId);

        /// <summary>
        /// The parameters are in the usual sessionId, deviceId order here, unlike IsCheckLocked
        /// just above. Keep this in mind when calling through a generated proxy by position.
        /// </summary>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecInvalidSessionException))]
        [FaultContract(typeof(RenrotecInvalidCheckException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        ReleaseNSPayLockResponse ReleaseNSPayLock(Guid sessionId, Guid deviceId, Guid checkId);

        /// <summary>
        /// Gets the type of the orginator causing the lockout.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="sessionId">The session id.</param>
        /// <param name="lockId">The current lock id.</param>
        /// <returns></returns>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecInvalidSessionException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Common.Infrastructure.LockOriginator? GetLockOriginator(Guid deviceId, Guid sessionId, Guid lockId);

        /// <summary>
        /// Applies the specified payment.
        /// </summary>
        /// <param name="paid">The paid.</param>
        [FaultContract(typeof(RenrotecMissingPrinterConfigurationException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<ApplyPaymentResponse> ApplyPayment(Renrotec.DAL.DTO.Payments.Payment paid);

        /// <summary>
        /// Applies the online payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <returns></returns>
        [FaultContract(typeof(RenrotecMissingPrinterConfigurationException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool ApplyPayment_Online(OnlinePayment payment);

        /// <summary>
        /// Updates the Tip amount for the authorized payment.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <param name="paymentId">The payment identifier.</param>
        /// <param name="tipAmount">The tip amount.</param>
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool UpdateTipAmountForAuthorizedPayment(Guid sessionId, Guid deviceId, Guid checkId, Guid paymentId, decimal tipAmount);


        /// <summary>
        /// Updates the charge amount for the authorized payment.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="checkId">The check id.</param>
        /// <param name="paymentId">The payment id.</param>
        /// <param name="chargeAmount">The charge amount.</param>
        /// <returns></returns>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool UpdateChargeAmountForAuthorizedPayment(Guid sessionId, Guid deviceId, Guid checkId, Guid paymentId, decimal chargeAmount);

        /// <summary>
        /// Updates the tip amount and charge amount for authorized payment.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="checkId">The check id.</param>
        /// <param name="paymentId">The payment id.</param>
        /// <param name="tipAmount">The tip amount.</param>
        /// <param name="chargeAmount">The charge amount.</param>
        /// <returns></returns>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool UpdateTipAndChargeAmountForAuthorizedPayment(Guid sessionId, Guid deviceId, Guid checkId, Guid paymentId, decimal tipAmount, decimal chargeAmount);
   
        #region Text Messaging

        /// <summary>
        /// Sends the text to pay.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <param name="phoneNumber">The phone number.</param>
        /// <returns>Returns true if the device was properly notified, false otherwise</returns>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [FaultContract(typeof(RenrotecFeatureNotEnabledForAreaException))]
        [FaultContract(typeof(RenrotecInvalidAreaException))]
        [FaultContract(typeof(RenrotecInvalidCheckException))]
        [FaultContract(typeof(RenrotecInvalidSessionException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool SendTextToPay(Guid deviceId, Guid sessionId, Guid checkId, string phoneNumber);

        /// <summary>
        /// Sends the text to join.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="phoneNumber">The phone number.</param>
        /// <returns>
        /// Returns true if the device was properly notified, false otherwise
        /// </returns>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool SendTextToJoin(Guid deviceId, string phoneNumber);

        #endregion

        /// <summary>
        /// Initializes the payment device.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        [FaultContract(typeof(RenrotecInvalidDeviceException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void InitializePaymentDevice(Guid deviceId);

        /// <summary>
        /// Authorizes the payment.
        /// </summary>
        /// <param name="creditCardPayment">The payment.</param>
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<AuthorizePaymentResponse> AuthorizePayment(Renrotec.DAL.DTO.Payments.Payment creditCardPayment);

        /// <summary>
        /// Sends a payment for pre-authorization
        /// </summary>
        /// <param name="creditCardPayment">The payment.</param>    
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<PreAuthorizePaymentResponse> PreAuthorizePayment(Renrotec.DAL.DTO.Payments.Payment creditCardPayment);

        
        /// <summary>
        /// Captures the payment.
        /// </summary>
        /// <param name="request">The request.</param>
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<CapturePaymentResponse> CapturePayment(Renrotec.DAL.DTO.Payments.Payment request);

		
		/// <summary>
		/// Refunds the payment.
		/// </summary>
		/// <param name="request">The request.</param>
		[FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<RefundPaymentResponse> RefundPayment(Renrotec.DAL.DTO.Payments.Payment request);

        /// <summary>
        /// Adjusts the payment.
        /// </summary>
        /// <param name="request">The request.</param>
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<AdjustPaymentResponse> AdjustPayment(Renrotec.DAL.DTO.Payments.Payment request);

        /// <summary>
        /// Voids the payment.
        /// </summary>
        /// <param name="request">The request.</param>   
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Task<VoidPaymentResponse> VoidPayment(Renrotec.DAL.DTO.Payments.Payment request);

        /// <summary>
        /// This returns a plain bool, and failures with a typed cause arrive as the faults listed.
        /// </summary>
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool UpdateSignature(Renrotec.DAL.DTO.Payments.Payment request);
        
        /// <summary>
        /// Requests the printed receipt.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <param name="includeSuspenseItems">if set to <c>true</c> [include suspense items].</param>
        /// <param name="includeBalanceDue">if set to <c>true</c> [include balance due].</param>
        /// <param name="includePaymentAmount">The include payment amount flag.</param>
        /// <param name="paymentAmount">The payment amount.</param>
        /// <param name="languageId">The unique identifier of the language to print.</param>
        /// <param name="showSentForPrepOn">if set to <c>true</c> [show sent for prep on].</param>
        /// <returns>true if the order receipt was printed.</returns>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedOrderReceipt(Guid sessionId, Guid deviceId, Guid checkId, bool includeSuspenseItems, bool includeBalanceDue, bool? includePaymentAmount, decimal? paymentAmount, Guid languageId, bool showSentForPrepOn=false);

        /// <summary>
        /// Requests the printed order receipt for all checks on session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="includeSuspenseItems">if set to <c>true</c> [include suspense items].</param>
        /// <param name="includeBalanceDue">if set to <c>true</c> [include balance due].</param>
        /// <param name="includePaymentAmount">The include payment amount flag.</param>
        /// <param name="paymentAmount">The payment amount.</param>
        /// <param name="languageId">The unique identifier of the language to print.</param>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void RequestPrintedOrderReceiptForAllChecksOnSession(Guid sessionId, Guid deviceId, bool includeSuspenseItems,
            bool includeBalanceDue, bool? includePaymentAmount, decimal? paymentAmount, Guid languageId);

        /// <summary>
        /// Each key in the dictionary is a check id and its value is that check's showSentForPrepOn
        /// flag. The JSON data contract serializer sends a Dictionary as an array of Key/Value
        /// objects, not as a JSON object, so clients must post it in that form.
        /// </summary>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void RequestPrintedOrderReceiptForAllChecksOnSessionSentTime(Guid sessionId, Guid deviceId, bool includeSuspenseItems,
           bool includeBalanceDue, bool? includePaymentAmount, decimal? paymentAmount, Guid languageId, Dictionary<Guid, bool> checksAndShowSentForPrepOnFlag);

        /// <summary>
        /// Requests the suspense list receipt for session.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="languageId">The unique identifier of the language to print.</param>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedOrderReceiptForSuspenseListReceipt(Guid sessionId, Guid deviceId, Guid languageId);

        /// <summary>
        /// Requests the printed Check Payments.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="receipt">The payment receipt.</param>
        /// <param name="includeOrderReceipt">if set to <c>true</c> [include order receipt].</param>
        /// <param name="userId">The user unique identifier for the auto gratuity.</param>
        /// <param name="languageId">The unique identifier of the language to print.</param>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedPaymentReceipt(Guid sessionId, Guid deviceId, Renrotec.DAL.DTO.Payments.Receipt receipt,
            bool includeOrderReceipt, Guid? userId, Guid languageId);

        /// <summary>
        /// Requests the printed Check Payments.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="receipts">The receipt list.</param>
        /// <param name="includeOrderReceipt">if set to <c>true</c> [include order receipt].</param>
        /// <param name="userId">The user unique identifier for the auto gratuity.</param>
        /// <param name="languageId">The unique identifier of the language to print.</param>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedPaymentsReceipts(Guid sessionId, Guid deviceId, List<Renrotec.DAL.DTO.Payments.Receipt> receipts,
            bool includeOrderReceipt, Guid? userId, Guid languageId);

        /// <summary>
        /// Requests the printed authorization receipt.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="receipt">The authorization receipt.</param>
        /// <param name="languageId">The unique identifier of the language to print.</param>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedAuthorizationReceipts(Guid sessionId, Guid deviceId, Renrotec.DAL.DTO.Payments.Receipt receipt, Guid languageId);

        /// <summary>
        /// Receipt here is whichever Receipt type the using directives resolve to. Other operations
        /// spell out Renrotec.DAL.DTO.Payments.Receipt in full.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [FaultContract(typeof(RenrotecMissingPrinterConfigurationException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool SubmitReceipt(Guid sessionId, Guid deviceId, Receipt receipt);

        /// <summary>
        /// Requests the printed gift card receipt.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="giftcardTransaction">The giftcard transaction.</param>
        /// <param name="languageId">The unique identifier of the language to print.</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedGiftCardReceipt(Guid sessionId, Guid deviceId, DAL.DTO.DataCards.GiftCards.GiftCardTransaction giftcardTransaction,
            Guid languageId);

        /// <summary>
        /// This has no FaultContract attributes, so any failure reaches clients only as an untyped
        /// fault. The same is true of the other gift card and ticket receipt operations.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedGiftCardReceipts(Guid sessionId, Guid deviceId, List<DAL.DTO.DataCards.GiftCards.GiftCardTransaction> giftcardTransactions,
           Guid languageId);

        /// <summary>
        /// Only the check id is given. The gift card transactions to print are looked up on the
        /// server, not sent by the client as they are in the overloads above.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedGiftCardReceiptsByCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid languageId);

        /// <summary>
        /// No check or payment id is passed, so the session and device alone decide what is
        /// printed.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedCreditCardOnFileReceipt(Guid sessionId, Guid deviceId, Guid languageId);

        /// <summary>
        /// Requests the printed ticket receipt for session
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="languageId">The unique identifier of the language to print.</param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RequestPrintedTicketReceiptsForSession(Guid sessionId, Guid deviceId, Guid languageId);

        /// <summary>
        /// The payments are sent as one list in a single call, and the single bool result does not
        /// say which entry failed.
        /// </summary>
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool AddPendingPayment(List<DAL.DTO.Payments.Payment> payments);

        /// <summary>
        /// The payments are passed as a list, like AddPendingPayment, and get one bool result for
        /// the whole list.
        /// </summary>
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool UpdatePendingPayment(List<DAL.DTO.Payments.Payment> payments);

        /// <summary>
        /// Removal takes full Payment objects, not ids.
        /// </summary>
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool RemovePendingPayment(List<DAL.DTO.Payments.Payment> payments);
        
        /// <summary>
        /// Requests the order receipt online.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="includeBalanceDue">if set to <c>true</c> [include balance due].</param>
        /// <param name="toAddresses">The addresses to send the receipt to.</param>
        /// <returns></returns>
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        string RequestOrderReceipt_Online(Guid sessionId, bool includeBalanceDue, string toAddresses);

        /// <summary>
        /// Requests the payment receipt online.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="includeOrderReceipt">if set to <c>true</c> [include order receipt].</param>
        /// <param name="toAddresses">The addresses to send the receipt to.</param>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void RequestEmailReceipt_Online(Guid sessionId, Guid deviceId, bool includeOrderReceipt, string toAddresses);


        /// <summary>
        /// Although this only reads payments, its contract also lists the printer configuration and
        /// print faults.
        /// </summary>
        [FaultContract(typeof(RenrotecMissingPrinterConfigurationException))]
        [FaultContract(typeof(RenrotecInvalidLocationException))]
        [FaultContract(typeof(RenrotecPrintException))]
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<DAL.DTO.Payments.Payment> GetPaymentListOfSession(Guid deviceId, Guid sessionId);

        /// <summary>
        /// Only the device id is passed. There is no session or check, so what is paid must be
        /// known to the server from the device.
        /// </summary>
        [FaultContract(typeof(RenrotecDeviceNotAttachedException))]
        [FaultContract(typeof(RenrotecMissingCreditCardDataException))]
        [FaultContract(typeof(RenrotecInvalidPaymentException))]
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        bool InitiateCustomerDisplayPayment(Guid deviceId);
    }
}
