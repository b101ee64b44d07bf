/*
 * Runs deposit payments (sales, voids and refunds) through a deposit controller, records the
 * outcome in the user session and publishes a payment message about it. DepositManager keeps one
 * shared instance, created on first request and replaced when system settings change if one
 * already exists. ProcessPayment checks and stamps the request, picks a debit or credit by
 * transaction type, strips card details from the result, publishes it through
 * DepositPaymentMessageFactory and then updates the session copy. The check lock is released in a
 * finally block on every path, whether the call succeeds or throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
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
using log4net;
using PaymentType = Renrotec.DAL.DTO.Payments.PaymentType;
using Vault = Renrotec.DAL.DTO.Vault;

namespace Renrotec.PaymentManagement
{
    /// <summary>
    /// Shared entry point for deposit payments; callers obtain it through CreateInstance rather
    /// than a constructor.
    /// </summary>
    public class DepositManager
    {

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Obtained once per instance from the controller factory, and left unset when the factory
        /// returns null.
        /// </summary>
        private readonly IDepositController processor;
        private static readonly object access = new object();
        private static DepositManager instance;

        /// <summary>
        /// Runs once before the type is first used, so the settings handler is attached before any
        /// instance exists.
        /// </summary>
        static DepositManager()
        {
            SystemSettings.Instance.ValuesChanged += SystemSettings_ValuesChanged;
        }

        private static void SystemSettings_ValuesChanged(object sender, EventArgs e)
        {
            lock (access)
            {
                // Only an existing instance is rebuilt; if none has been created yet, the next
                // CreateInstance call builds one with the current settings. Callers already
                // holding the old reference keep its controller.
                if (instance != null)
                {
                    Log.InfoFormat("SystemSettings Change Handler:  Refreshing DepositManager Instance");
                    instance = new DepositManager();
                }
            }
        }

        /// <summary>
        /// Lazily builds the shared instance on the first call and returns the same object
        /// afterwards, until a settings change replaces it.
        /// </summary>
        public static DepositManager CreateInstance()
        {
            lock (typeof(DepositManager))
            {
                if (instance == null)
                {
                    instance = new DepositManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Private, so the only instances are those made by CreateInstance and the settings
        /// handler.
        /// </summary>
        private DepositManager()
        {
            IDepositControllerFactory depositControllerFactory = DepositControllerFactory.CreateInstance();
            if (depositControllerFactory != null)
            {
                processor = depositControllerFactory.GetDepositController();
            }
        }

        /// <summary>
        /// Voids take the same path as every other deposit payment; the payment's TransactionType,
        /// not this entry point, decides between debit and credit.
        /// </summary>
        public DepositVaultResponse ProcessVoidPayment(Renrotec.DAL.DTO.Payments.Payment payment)
        {
            return ProcessPayment(payment);
        }
        
        public DepositVaultResponse ProcessPayment(Renrotec.DAL.DTO.Payments.Payment payment)
        {
            try
            {
                // Validation comes first, so a wrong payment type is rejected before the payment
                // object is modified.
                if (payment.PaymentType != PaymentType.Deposit)
                {
                    throw new ArgumentException("Payment Type is incorrect.  Expected:  DepositApplied");
                }
                // Overwrites the status, business date and timestamp on the caller's own payment
                // object.
                SetCommonRequestAttributes(payment);

                Log.DebugFormat("Deposit Applied Sale: CheckId = {0}, PaymentId = {1}, PaymentNumber = {2}, Amount = {3}, Tip = {4}", payment.CheckId, payment.PaymentId, payment.PaymentNumber, payment.Amount, payment.TipAmount);

                SessionManager sessionManager = SessionManager.CreateInstance();
                UserSession session = sessionManager.GetUserSession(payment.SessionId);
               
                DepositVaultResponse response;
                if (payment.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.Sale)
                {
                    response = processor.Debit(payment,session);
                }
                else if (payment.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.Void || payment.TransactionType == Renrotec.DAL.DTO.Payments.TransactionType.Refund)
                {
                    // A payment with no parent id is looked up as Guid.Empty; if the lookup
                    // returns null, a fault is raised before the controller is called.
                    var parent = session.RetrievePayment(payment.ParentPaymentId ?? Guid.Empty);
                    if (parent == null)
                    {
                        throw new FaultException<RenrotecInvalidPaymentException>(new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_not_found), CommonResource.faultreason_InvalidParentPayment);
                    }
                    
                    response = processor.Credit(payment, session);
                    // The credit is added to the session whatever its status, so declined voids
                    // and refunds are recorded as well.
                    sessionManager.AddPayment(payment.SessionId, payment.DeviceId, payment);

                    // Only an authorized credit marks the parent as voided, by setting the flag on
                    // the object that RetrievePayment returned.
                    if (response.PaymentInfo.PaymentStatus == AuthorizationStatus.Authorized)
                    {
                        parent.Voided = true;
                    }
                }
                else
                {
                    // Any transaction type other than Sale, Void or Refund ends here and goes
                    // through the catch below.
                    throw new Exception(string.Format("Transaction type: {0} not support", payment.TransactionType));
                }

                if (response != null && response.PaymentInfo != null)
                {
                    // ensure only the base payment information goes to the table
                    var paymentInfo = response.PaymentInfo;
                    // Copies the controller's response message onto the payment record so that it
                    // is kept with the session copy.
                    paymentInfo.AuthorizationMessage = response.Message;
                    paymentInfo.CardDetails = null;
                    // Publishing happens before the session update. PublishDepositPaymentEvent
                    // throws for any response type other than Preauth, and in that case the
                    // session payment is not updated.
                    PublishDepositPaymentEvent(response);
                    SessionManager.CreateInstance().UpdateSessionPayment(paymentInfo.SessionId, paymentInfo.DeviceId, paymentInfo);
                    return response;
                }
                else
                {
                    throw new Exception("Null response from deposit processor");
                }
            }
            catch (Exception ex)
            {
                // Logs the error, then rethrows with "throw;", which keeps the original exception
                // and stack trace for the caller.
                Log.Error(ex);
                throw;
            }
            finally
            {
                // Frees the lock on the payment's check on both success and failure; acquiring it
                // is not done here.
                ObjectLockManager.Instance.ReleaseObjectLock(payment.CheckId);
            }
        }
        
        #region Helpers

        private static void SetCommonRequestAttributes(Renrotec.DAL.DTO.Payments.Payment payment)
        {
            payment.TransactionStatus = TransactionState.Unknown;
            // Uses the application's current business date rather than the calendar date, while
            // the timestamp below is the local wall-clock time.
            payment.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            payment.TransactionTimestamp = DateTime.Now;
        }
        #endregion
        #region Messaging

        /// <summary>
        /// Like PublishDepositPaymentEvent, but also attaches the sender's session; only Preauth is
        /// accepted, and any other type throws NotSupportedException.
        /// </summary>
        private void PublishDepositTransactionEvent(Vault.TransactionType type, DepositVaultResponse response)
        {
            RenrotecMessage message = null;
            switch (type)
            {
                case Vault.TransactionType.Preauth:
                    message = DepositPaymentMessageFactory.CreateDepositAppliedPaymentMessage(response);
                    break;
                default:
                    throw new NotSupportedException("PublishDepositTransactionEvent method does not support transaction type: " + type);
            }

            if (message != null)
            {
                var session = SessionManager.CreateInstance().GetUserSession(response.PaymentInfo.SessionId);
                if (session != null)
                {
                    // Attaches a clone, so later changes to the live session do not alter the
                    // message.
                    message.UserSessionData = (UserSession)session.Clone();
                }
                PublishMessage(RenrotecTopic.Payment, message);
            }
        }

        /// <summary>
        /// Builds and sends the message picked by the response's own type; only Preauth is handled,
        /// and any other type throws NotSupportedException.
        /// </summary>
        private void PublishDepositPaymentEvent(DepositVaultResponse response)
        {
            RenrotecMessage message = null;
            switch (response.Type)
            {
                case Vault.TransactionType.Preauth:
                    message = DepositPaymentMessageFactory.CreateDepositAppliedPaymentMessage(response);
                    break;
                default:
                    throw new NotSupportedException("PublishDepositPaymentEvent method does not support transaction type: " + response.Type);
            }
            if (message != null)
            {
                PublishMessage(RenrotecTopic.Payment, message);
            }
        }

        private void PublishMessage(RenrotecTopic topic, RenrotecMessage message)
        {
            PaymentMessaging.PublishMessage(topic, message);
        }
        #endregion
    }

      /// <summary>
      /// Turns a deposit response into a Payment-topic, DepositApplied, high-priority message whose
      /// payload lists the payment's fields.
      /// </summary>
      internal static class DepositPaymentMessageFactory
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
      
        /// <summary>
        /// Builds one MessageInfo named after the event, with the payment status as its value and
        /// ten name/value attributes taken from the response. The list is then wrapped by
        /// PrepareRenrotecMessage.
        /// </summary>
        private static string PrepareMessagePayload(DepositVaultResponse response, RenrotecEvent evt)
        {
            IList<MessageInfo> messageinfoList = new List<MessageInfo>();
            var msginfo = new MessageInfo
            {
                Name = evt.ToString(),
                Value = response.PaymentInfo.PaymentStatus.ToString()
            };

            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "PaymentId", Value = response.PaymentInfo.PaymentId.ToString() });
            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "DeviceId", Value = response.PaymentInfo.DeviceId.ToString() });
            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "ParentPaymentId", Value = response.PaymentInfo.ParentPaymentId.ToString() });
            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "PaymentNumber", Value = response.PaymentInfo.PaymentNumber.ToString() });
            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "PaymentStatus", Value = response.PaymentInfo.PaymentStatus.ToString() });
            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "TransactionStatus", Value = response.PaymentInfo.TransactionStatus.ToString() });
            // Message and ReferenceCode are copied as they are, without ToString, unlike the other
            // attributes.
            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "Message", Value = response.Message });
            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "ReferenceCode", Value = response.ReferenceCode });
            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "Amount", Value = response.Amount.ToString() });
            msginfo.MessageAttrbutes.Add(new MessageInfoAttrib() { Name = "Balance", Value = response.Balance.ToString() });

            messageinfoList.Add(msginfo);

            string payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.Payment, RenrotecEvent.DepositApplied, MessagePriorityType.High, messageinfoList);

            return payload;
        }

        /// <summary>
        /// The device id is used both as the message's constructor argument and as its SourceId,
        /// and the session id is taken from the response's payment info.
        /// </summary>
        public static RenrotecMessage CreateDepositAppliedPaymentMessage(DepositVaultResponse response)
        {
            string payload = PrepareMessagePayload(response, RenrotecEvent.DepositApplied);

            var message = new RenrotecMessage(RenrotecTopic.Payment, RenrotecEvent.DepositApplied, MessagePriorityType.High,
                                                                  response.PaymentInfo.DeviceId)
            {
                SessionId = response.PaymentInfo.SessionId,
                SourceId = response.PaymentInfo.DeviceId,
                Payload = payload
            };
            // The full payload is written to the debug log before the message is returned.
            Log.Debug(payload);
            return message;
        }

       }
}
