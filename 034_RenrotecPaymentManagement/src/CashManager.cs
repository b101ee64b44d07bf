/*
 * Validates and records cash payments against a user session, covering four operations:
 * pre-authorization, applying a sale, refund and void. Each operation accepts only the Cash and
 * CashChange payment types and rejects an empty payment id. All but pre-authorization also require
 * a check id that exists in the session. After validation, an operation stamps status, business
 * date and timestamp onto the incoming Payment, registers or updates it through the injected
 * ISessionManager, and publishes a Payment-topic message. The Payment object itself carries the
 * results: CreateResponse reads it back after the stamps to build each CashPaymentResponse.
 * Publishing clones the session found for the payment's session id into the message.
 */
using System;
using System.ServiceModel;
using log4net;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentProcessor;
using Renrotec.SessionManagement;
using Renrotec.TransactionManagement;

namespace Renrotec.PaymentManagement
{
    /// <summary>
    /// Holds no per-payment state of its own; every operation works on the Payment passed in and on
    /// the session fetched through the session manager.
    /// </summary>
    public class CashManager
    {
        /// <summary>
        /// The only instance state. All session lookups, payment additions and updates in this
        /// class go through it.
        /// </summary>
        private readonly ISessionManager _sessionManager;

        /// <summary>
        /// The manager is stored as given, with no check here.
        /// </summary>
        public CashManager(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        /// <summary>
        /// Resets TransactionStatus to Default and stamps the configured business date and the
        /// local clock time. Every caller overwrites TransactionStatus right afterwards, so Default
        /// is only transient. Callers that stamp the date and time again later replace these values
        /// with slightly later ones.
        /// </summary>
        private static void SetCommonRequestAttributes(Payment payment)
        {
            payment.TransactionStatus = TransactionState.Default;
            payment.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            payment.TransactionTimestamp = DateTime.Now;
        }

        /// <summary>
        /// Pre-authorizes a cash payment. The order is: validate type, then payment id, then
        /// session. The payment is then marked Authorized, given a fresh transaction number and
        /// offered to the session. A successful add turns it into a PreAuthorized Cash payment,
        /// builds the response and publishes it. A duplicate raises a fault instead, so the method
        /// never returns null.
        /// </summary>
        public CashPaymentResponse PreAuthorizePayment(Payment request)
        {
            CashPaymentResponse result = null;

            // CashChange passes this check as well as Cash, but the fault text always names Cash
            // as the expected type.
            if (request.PaymentType != PaymentType.Cash && request.PaymentType != PaymentType.CashChange)
            {
                throw new FaultException<RenrotecInvalidPaymentTypeException>(
                        new RenrotecInvalidPaymentTypeException(string.Format(CommonResource.expected_payment_type, PaymentType.Cash)),
                        CommonResource.faultreason_InvalidPaymentType);
            }

            if (request.PaymentId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPaymentException>(
                        new RenrotecInvalidPaymentException(CommonResource.payment_not_identified),
                        CommonResource.faultreason_InvalidPayment);
            }

            // The session is looked up by the id on the request. When it is not found, the fault
            // message identifies the device rather than the session.
            var session = _sessionManager.GetUserSession(request.SessionId);
            if (session == null)
            {
                throw new FaultException<RenrotecInvalidUserSessionException>(
                        new RenrotecInvalidUserSessionException(string.Format(CommonResource.user_session_not_found_for_device, request.DeviceId)),
                        CommonResource.faultreason_InvalidUserSession);
            }

            SetCommonRequestAttributes(request);

            // These values are in place when AddAuthorization is called; the success branch below
            // then moves the status on to PreAuthorized.
            request.TransactionStatus = TransactionState.Authorized;                                       // Set the status to approved
            request.TransactionType = TransactionType.Authorize;                                            // Tag the request as authorize
            request.PaymentStatus = AuthorizationStatus.Approved;
            // A new TransactionManager is created for each call just to generate the payment
            // number.
            request.PaymentNumber = new TransactionManager().GenerateTransactionNumber(); // Get transaction ID

            // A false result is treated as a duplicate: the session already holds an authorization
            // for this payment.
            if (session.AddAuthorization(request))
            {
                // Marks cash as the pre-authorized method for the session and clears the card
                // flag, so only one method is flagged at a time.
                session.PaymentCashPreAuthorized = true;
                session.PaymentCardPreAuthorized = false;

                request.ApprovalCode = "CASH";
                request.AuthorizationMessage = "Approved";
                request.TransactionStatus = TransactionState.PreAuthorized;
                request.PaymentStatus = AuthorizationStatus.Approved;
                request.TransactionType = TransactionType.Authorize;
                // A CashChange request leaves pre-authorization recorded as Cash.
                request.PaymentType = PaymentType.Cash;

                request.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                request.TransactionTimestamp = DateTime.Now;

                // Built after the final stamps, so ApprovedAmount is Amount plus TipAmount as they
                // stand now, and Succeeded is true because PaymentStatus is Approved.
                result = CreateResponse(request);

                // Publish the PreAuth Response
                PublishCashPaymentResponseEvent(result, RenrotecEvent.CashPreAuthRespRcvd);
            }
            else
            {
                // Logged before the fault so the duplicate shows up in the service log as well as
                // reaching the caller.
                Log.Error("Duplication authorization record.  Session already contains the payment authorization request.");
                throw new FaultException<RenrotecInvalidPaymentException>(
                        new RenrotecInvalidPaymentException(string.Format(CommonResource.payment_DuplicatePayment, request.PaymentId)),
                        CommonResource.faultreason_InvalidPayment);
            }

            return result;
        }

        /// <summary>
        /// Applies a cash sale to a check in the session. Unlike the other operations it leaves
        /// TransactionType and PaymentNumber as the caller sent them. It publishes the response
        /// first and then updates the session payment. Any exception is logged and rethrown
        /// unchanged, and the lock keyed by the check id is released on every path.
        /// </summary>
        public CashPaymentResponse ApplyCashPayment(Payment request)
        {
            try
            {
                if (request.PaymentType != PaymentType.Cash && request.PaymentType != PaymentType.CashChange)
                {
                    throw new FaultException<RenrotecInvalidPaymentTypeException>(
                            new RenrotecInvalidPaymentTypeException(string.Format(CommonResource.expected_payment_type, PaymentType.Cash)),
                            CommonResource.faultreason_InvalidPaymentType);
                }

                if (request.PaymentId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(
                            new RenrotecInvalidPaymentException(CommonResource.payment_not_identified),
                            CommonResource.faultreason_InvalidPayment);
                }

                // An empty check id is rejected before the session lookup; the message is
                // formatted with that empty id.
                if (request.CheckId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                            new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, request.CheckId)),
                            CommonResource.faultreason_InvalidCheck);
                }

                var session = _sessionManager.GetUserSession(request.SessionId);
                if (session == null)
                {
                    throw new FaultException<RenrotecInvalidUserSessionException>(
                            new RenrotecInvalidUserSessionException(string.Format(CommonResource.user_session_not_found_for_device, request.DeviceId)),
                            CommonResource.faultreason_InvalidUserSession);
                }

                // The check must already belong to the session; a check id from another session
                // fails here.
                if (session.GetCheckById(request.CheckId) == null)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                            new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, request.CheckId)),
                            CommonResource.faultreason_InvalidCheck);
                }

                SetCommonRequestAttributes(request);

                request.TransactionStatus = TransactionState.Authorized;                                // Set the status to approved
                request.PaymentStatus = AuthorizationStatus.Approved;
             
                // PaymentNumber in this log line is whatever the caller supplied, since no number
                // is generated on this path.
                Log.DebugFormat("Cash Sale: PaymentId = {0}, PaymentNumber = {1}, Amount = {2}, Tip = {3}", request.PaymentId, request.PaymentNumber, request.Amount, request.TipAmount);

                // Publish the Sale Response
                PublishCashPaymentResponseEvent(CreateResponse(request), RenrotecEvent.CashSaleRespRcvd);
                // Runs after the event is published, so the session snapshot cloned into the
                // message reflects the session before this update.
                _sessionManager.UpdateSessionPayment(request.SessionId, request.DeviceId, request);

                // This second response is a new object with its own timestamp, separate from the
                // one that was published.
                return CreateResponse(request);
            }
            catch (Exception ex)
            {
                // Every exception is logged here, including the validation faults above; the bare
                // throw keeps the original stack and fault type.
                Log.Error(ex);
                throw;
            }
            finally
            {
                // Runs even when validation fails early, including for an empty check id, so the
                // release is attempted for whatever CheckId the request holds.
                ObjectLockManager.Instance.ReleaseObjectLock(request.CheckId);
            }
        }

        /// <summary>
        /// Records a cash refund. The session lookup and AddPayment use the sessionId and deviceId
        /// parameters, while the final UpdateSessionPayment uses the ids on the request. The
        /// amounts are taken as sent; no sign is changed here.
        /// </summary>
        public CashPaymentResponse RefundPayment(Guid sessionId, Guid deviceId, Payment request)
        {
            try
            {
                if (request.PaymentType != PaymentType.Cash
                    && request.PaymentType != PaymentType.CashChange)
                {
                    throw new FaultException<RenrotecInvalidPaymentTypeException>(
                            new RenrotecInvalidPaymentTypeException(string.Format(CommonResource.expected_payment_type,
                                PaymentType.Cash)),
                            CommonResource.faultreason_InvalidPaymentType);
                }

                if (request.PaymentId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(
                            new RenrotecInvalidPaymentException(CommonResource.payment_not_identified),
                            CommonResource.faultreason_InvalidPayment);
                }

                if (request.CheckId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                            new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, request.CheckId)),
                            CommonResource.faultreason_InvalidCheck);
                }

                var session = _sessionManager.GetUserSession(sessionId);
                if (session == null)
                {
                    throw new FaultException<RenrotecInvalidUserSessionException>(
                            new RenrotecInvalidUserSessionException(string.Format(CommonResource.user_session_not_found_for_device, deviceId)),
                            CommonResource.faultreason_InvalidUserSession);
                }

                if (session.GetCheckById(request.CheckId) == null)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                            new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, request.CheckId)),
                            CommonResource.faultreason_InvalidCheck);
                }

                SetCommonRequestAttributes(request);

                // This must come after SetCommonRequestAttributes, which resets TransactionStatus;
                // that helper does not touch TransactionType.
                request.TransactionType = TransactionType.Refund;                           // Tag the request as refund 
                request.TransactionStatus = TransactionState.Authorized;
                request.PaymentStatus = AuthorizationStatus.Approved;
                request.PaymentStatus = AuthorizationStatus.Approved;
                // The approval code is the enum name of the payment type, for example "Cash" or
                // "CashChange".
                request.ApprovalCode = request.PaymentType.ToString();
                request.AuthorizationMessage = "Approved";
                request.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                request.TransactionTimestamp = DateTime.Now;

                // A false result from AddPayment is treated as a duplicate refund. The fault
                // raised here uses the duplicate-payment reason, unlike the pre-authorization
                // path.
                if (_sessionManager.AddPayment(sessionId, deviceId, request))
                {
                    PublishCashPaymentResponseEvent(CreateResponse(request), RenrotecEvent.CashRefundRespRcvd);
                }
                else
                {
                    Log.Error("Duplication refund record.  Session already contains the refund request.");
                    throw new FaultException<RenrotecInvalidPaymentException>(
                            new RenrotecInvalidPaymentException(string.Format(CommonResource.payment_DuplicatePayment, request.PaymentId)),
                            CommonResource.faultReason_DuplicatePayment);
                }

                Log.DebugFormat("Refund: PaymentId = {0}, PaymentNumber = {1}, Amount = {2}, Tip = {3}, Type = {4}", request.PaymentId, request.PaymentNumber, request.Amount, request.TipAmount, request.PaymentType);
                _sessionManager.UpdateSessionPayment(request.SessionId, request.DeviceId, request);
                return CreateResponse(request);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is translated here, into an invalid-request fault built
                // from its message. The FaultExceptions thrown above pass through untouched.
                Log.Error("Refund ArgumentException", ex);
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(ex.Message));
            }
        }

        /// <summary>
        /// Records a void of an earlier payment found by ParentPaymentId. The void amounts mirror
        /// the parent's amounts with a sign chosen by the parent's type. The parent is flagged as
        /// voided, the void is added to the session and published, and the session payment is
        /// updated using the ids on the request.
        /// </summary>
        public CashPaymentResponse VoidPayment(Guid sessionId, Guid deviceId, Payment request)
        {
            try
            {
                if (request.PaymentType != PaymentType.Cash && request.PaymentType != PaymentType.CashChange)
                {
                    throw new FaultException<RenrotecInvalidPaymentTypeException>(
                            new RenrotecInvalidPaymentTypeException(string.Format(CommonResource.expected_payment_type,
                                PaymentType.Cash)),
                            CommonResource.faultreason_InvalidPaymentType);
                }

                if (request.PaymentId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(
                            new RenrotecInvalidPaymentException(CommonResource.payment_not_identified),
                            CommonResource.faultreason_InvalidPayment);
                }

                if (request.CheckId == Guid.Empty)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                            new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, request.CheckId)),
                            CommonResource.faultreason_InvalidCheck);
                }

                var session = _sessionManager.GetUserSession(sessionId);
                if (session == null)
                {
                    throw new FaultException<RenrotecInvalidUserSessionException>(
                            new RenrotecInvalidUserSessionException(string.Format(CommonResource.user_session_not_found_for_device, deviceId)),
                            CommonResource.faultreason_InvalidUserSession);
                }

                if (session.GetCheckById(request.CheckId) == null)
                {
                    throw new FaultException<RenrotecInvalidCheckException>(
                            new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, request.CheckId)),
                            CommonResource.faultreason_InvalidCheck);
                }

                // Need to find the parent record for this void request

                var parent = session.RetrievePayment(request.ParentPaymentId ?? Guid.Empty);
                // When ParentPaymentId is null, the lookup uses Guid.Empty; a missing parent in
                // either case raises a parent-not-found fault.
                if (parent == null)
                {
                    throw new FaultException<RenrotecInvalidPaymentException>(
                            new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_not_found),
                            CommonResource.faultreason_InvalidParentPayment);
                }

                // A parent that is already voided is not reversed again, yet the method still
                // reports success so the caller does not retry. Nothing is registered in the
                // session and nothing is published.
                if (parent.Voided)
                {
                    Log.Error("A payment is being voided where the parent is already voided. This is not allowed. True will be returned but the parent will not be voided again.");
                    return new CashPaymentResponse { Timestamp = DateTime.Now, PaymentInfo = request, Succeeded = true };
                }

                // The type is set here and again after SetCommonRequestAttributes; neither
                // assignment is undone by that helper.
                request.TransactionType = TransactionType.Void;
                request.ParentPayment = parent;
                // The void takes its amounts from the parent, not from the request. Example: a
                // sale parent with Amount 20 and Tip 3 gives a void of -20 and -3, so the response
                // reports -23. A refund parent with Amount -15 gives a void of +15.
                if (parent.TransactionType == TransactionType.Refund)  // don't want to flip the sign on the void if the parent had the sign flipped
                {
                    request.Amount = Math.Abs(parent.Amount);
                    request.TipAmount = Math.Abs(parent.TipAmount);
                }
                else
                {
                    request.Amount = Math.Abs(parent.Amount) * -1;
                    request.TipAmount = Math.Abs(parent.TipAmount) * -1;
                }

                SetCommonRequestAttributes(request);

                request.TransactionType = TransactionType.Void;                           // Tag the request as void 
                request.TransactionStatus = TransactionState.Authorized;
                request.PaymentStatus = AuthorizationStatus.Approved;
                request.PaymentStatus = AuthorizationStatus.Approved;
                request.ApprovalCode = request.PaymentType.ToString();
                request.AuthorizationMessage = "Approved";
                // The parent is flagged before AddPayment, so a duplicate rejection below still
                // leaves the parent marked as voided.
                parent.Voided = true;
                request.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                request.TransactionTimestamp = DateTime.Now;

                // A false result means the session already holds this void, and a
                // duplicate-payment fault is raised.
                if (_sessionManager.AddPayment(sessionId, deviceId, request))
                {
                    PublishCashPaymentResponseEvent(CreateResponse(request), RenrotecEvent.CashVoidRespRcvd);
                }
                else
                {
                    Log.Error("Duplication record.  Session already contains the void request.");
                    throw new FaultException<RenrotecInvalidPaymentException>(
                            new RenrotecInvalidPaymentException(string.Format(CommonResource.payment_DuplicatePayment, request.PaymentId)),
                            CommonResource.faultReason_DuplicatePayment);
                }

                Log.DebugFormat("Void: PaymentId = {0}, PaymentNumber = {1}, Amount = {2}, Tip = {3}, Type = {4}", request.PaymentId, request.PaymentNumber, request.Amount, request.TipAmount, request.PaymentType);
                // As in the refund path, this update uses the request's ids, while the session
                // lookup and AddPayment used the parameters.
                _sessionManager.UpdateSessionPayment(request.SessionId, request.DeviceId, request);
                return CreateResponse(request);
            }
            catch (ArgumentException ex)
            {
                // As in RefundPayment, only ArgumentException is converted into an invalid-request
                // fault; other exceptions propagate unchanged.
                Log.Error("Refund ArgumentException", ex);
                throw new FaultException<RenrotecInvalidPaymentRequestException>(new RenrotecInvalidPaymentRequestException(ex.Message));
            }
            
        }

        /// <summary>
        /// Builds the message and, when the payment's session is found, attaches a clone of that
        /// session so subscribers get a snapshot. When the session is not found, the message is
        /// still published, just without session data.
        /// </summary>
        private void PublishCashPaymentResponseEvent(CashPaymentResponse response, RenrotecEvent evt)
        {
            var message = CreateMessage(response, evt);

            if (message != null)
            {
                var session = _sessionManager.GetUserSession(response.PaymentInfo.SessionId);
                if (session != null)
                {
                    message.UserSessionData = (UserSession)session.Clone();
                }

                PaymentMessaging.PublishMessage(RenrotecTopic.Payment, message);
            }
        }
        
        /// <summary>
        /// Derives the response entirely from the payment. ApprovedAmount is Amount plus TipAmount,
        /// so 20 and 3 give 23, and a void of -20 and -3 gives -23. Message is the PaymentStatus
        /// name, and Succeeded is true only for Approved.
        /// </summary>
        private static CashPaymentResponse CreateResponse(Payment payment)
        {
            var result = new CashPaymentResponse();
            result.PaymentInfo = payment;
            result.ApprovedAmount = payment.Amount + payment.TipAmount;
            result.Message = payment.PaymentStatus.ToString();
            result.Succeeded = payment.PaymentStatus == AuthorizationStatus.Approved;
            result.Timestamp = DateTime.Now;

            return result;
        }

        /// <summary>
        /// Produces one MessageInfo named after the event, with the payment status as its value. It
        /// carries nine attributes: device, payment and parent ids, payment number, transaction
        /// type, payment status, transaction status, message and approved amount. These are handed
        /// to PrepareRenrotecMessage to become the string payload.
        /// </summary>
        private static string PrepareMessagePayload(CashPaymentResponse r, RenrotecEvent evt)
        {
            var iml = new System.Collections.Generic.List<MessageInfo>();
            var messageInfo = new MessageInfo { Name = evt.ToString(), Value = r.PaymentInfo.PaymentStatus.ToString() };

            messageInfo.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "DeviceId", Value = r.PaymentInfo.DeviceId.ToString() });
            var v = new MessageInfoAttrib { Name = "PaymentId", Value = r.PaymentInfo.PaymentId.ToString() };
            messageInfo.MessageAttrbutes.Add(v);
            // ParentPaymentId is nullable, so a payment without a parent yields an empty attribute
            // value.
            var parent = new MessageInfoAttrib { Name = "ParentPaymentId", Value = r.PaymentInfo.ParentPaymentId.ToString() };
            messageInfo.MessageAttrbutes.Add(parent);
            var paymentNumber = new MessageInfoAttrib { Name = "PaymentNumber", Value = r.PaymentInfo.PaymentNumber.ToString(System.Globalization.CultureInfo.InvariantCulture) };
            messageInfo.MessageAttrbutes.Add(paymentNumber);
            var transactionType = new MessageInfoAttrib { Name = "TransactionType", Value = r.PaymentInfo.TransactionType.ToString() };
            messageInfo.MessageAttrbutes.Add(transactionType);
            var paymentStatus = new MessageInfoAttrib { Name = "PaymentStatus", Value = r.PaymentInfo.PaymentStatus.ToString() };
            messageInfo.MessageAttrbutes.Add(paymentStatus);
            var transactionStatus = new MessageInfoAttrib { Name = "TransactionStatus", Value = r.PaymentInfo.TransactionStatus.ToString() };
            messageInfo.MessageAttrbutes.Add(transactionStatus);
            var message = new MessageInfoAttrib { Name = "Message", Value = r.Message };
            messageInfo.MessageAttrbutes.Add(message);
            // The amount and payment number are formatted with the invariant culture, so the
            // decimal separator does not depend on the server's locale.
            var amount = new MessageInfoAttrib { Name = "Amount", Value = r.ApprovedAmount.ToString(System.Globalization.CultureInfo.InvariantCulture) };
            messageInfo.MessageAttrbutes.Add(amount);
            iml.Add(messageInfo);

            return RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.Payment, evt, MessagePriorityType.Medium, iml);
        }

        /// <summary>
        /// Wraps the payload in a Payment-topic message with medium priority, addressed with the
        /// payment's device id. The same device id is used as the source, and the session id is
        /// taken from the payment.
        /// </summary>
        private RenrotecMessage CreateMessage(CashPaymentResponse ar, RenrotecEvent paymentEvent)
        {           
            var payload = PrepareMessagePayload(ar, paymentEvent);
            var message = new RenrotecMessage(RenrotecTopic.Payment, paymentEvent, MessagePriorityType.Medium, ar.PaymentInfo.DeviceId)
                              {
                                  SessionId = ar.PaymentInfo.SessionId,
                                  SourceId = ar.PaymentInfo.DeviceId,
                                  Payload = payload
                              };
            // The full payload is written at debug level for every published cash event.
            Log.Debug(payload);
            return message;
        }

        /// <summary>
        /// Static logger named after this class, shared by all instances and used by both static
        /// and instance methods.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object access = new object();
    }
}
