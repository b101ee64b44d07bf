/*
 * Handles payment-related service calls on the partial PaymentService: removing pending payments
 * under a per-check lock, printing and emailing online order receipts, sending SDS receipt
 * messages, starting customer display payment, and sending text-to-pay and text-to-join SMS
 * messages. Several public methods first resolve a UserSession and validate it, then pass the work
 * to a manager such as PrintEngineManager, CreditCardManager, the SDS manager or a text messaging
 * manager. RequestOrderReceipt_Online calls RequestEmailReceipt_Online when email addresses are
 * supplied. Failures reach callers mostly as FaultException wrappers around Renrotec exceptions,
 * so the service layer can pass them on as typed faults.
 */
namespace Renrotec.WebServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel;
    using Renrotec.AlertManagement;
    using Renrotec.CacheManagement;
    using Renrotec.CacheManagement.CALSAVOJsonDAL;
    using Renrotec.Common;
    using Renrotec.Common.Events;
    using Renrotec.Common.Exceptions;
    using Renrotec.Common.Topic;
    using Renrotec.Common.WCF;
    using Renrotec.SessionManagement;
    using Renrotec.Common.Exceptions.Resources;
    using Renrotec.Common.Messages;
    using Renrotec.Common.Session;
    using Renrotec.Common.Utilities;
    using Renrotec.DAL;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.DAL.DTO.DataCards.GiftCards;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.DAL.Mapper.ApplicationMessage;
    using Renrotec.DAL.Mapper.Configuration;
    using Renrotec.Common.Infrastructure;
    using Renrotec.PaymentManagement;
    using Renrotec.PrintEngine.PrintManagement;
    using Renrotec.ServiceAgent;
    using Renrotec.ServiceAgent.TorveTec;
    using Renrotec.WebServices.Performance;
    using Renrotec.WebServices.WCF;
    using Area = Renrotec.DAL.Area;
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using Location = Renrotec.DAL.DTO.Configuration.Location;
    using MELVAVEL.DTOAdapter;   

    public partial class PaymentService : IPaymentService
    {
        /// <summary>
        /// Logger named after the declaring type, resolved once through reflection and used by the
        /// methods in this file.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns false for a null or empty list. Otherwise it returns the result of the last
        /// removal attempt and stops at the first failure. Example: with three payments where the
        /// second removal fails, the result is false and only the first payment is published as
        /// removed.
        /// </summary>
        public bool RemovePendingPayment(List<Payment> payments)
        {
            if (payments == null)
            {
                Log.Warn("RemovePendingPayment Called: Null Parameter.  Returning false.");
                return false;
            } 
            
            if (payments.Count == 0)
            {
                Log.Warn("RemovePendingPayment Called: List is empty.  Returning false.");
                return false;
            }
                
            Log.DebugFormat("RemovePendingPayment Called: Object Count = {0}", payments.Count);
            bool result = false;
            // The first payment supplies the check to lock, the session used to validate every
            // payment, and the device and location used when publishing, for the whole batch.
            var paymentObject = payments.FirstOrDefault();
            if (paymentObject != null)
            {
                // Throws a check-lock fault right away when the check is already locked, instead
                // of waiting for the lock.
                if (TimedLock.IsLocked(paymentObject.CheckId))
                {
                    Log.ErrorFormat("Unable to remove pending payment. Check is locked. CheckId={0}.", paymentObject.CheckId);
                    throw new FaultException<RenrotecCheckLockException>(
                        new RenrotecCheckLockException(CommonResource.check_payment_lock),
                        CommonResource.faultreason_CheckHasLock);
                }
				var session = _sessionManager.GetUserSession(paymentObject.SessionId);

	            var locationId = session.LocationId;
	            var deviceId = paymentObject.DeviceId;
               
                List<Payment> removedPayments=new List<Payment>();                
                // The lock is held across validation, removal and publishing, with spans of 5 and
                // 120 seconds. The using block releases it even when validation throws.
                using (TimedLock.Lock(paymentObject.CheckId, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(120), LockOriginator.OrderEntry, null))
                {
                    Log.DebugFormat("Lock obtained {0}", paymentObject.CheckId);

                    foreach (var payment in payments)
                    {
                        // A validation failure throws out of the loop, so the publish call below
                        // is skipped for this batch.
                        ValidateWithThrow_UserCanActOnPayment(session, payment);
                        
                        Log.DebugFormat("RemovePendingPayment For: SessionId = {0}, PaymentId = {1}, Type={2}. Amount={3}, Tip={4}",
                                        payment.SessionId, payment.PaymentId, payment.PaymentType, payment.Amount, payment.TipAmount);
                        result = _sessionManager.RemoveSessionPendingPayment(payment.SessionId, payment.DeviceId, payment);
                        
                        // Stops at the first failed removal so that removedPayments holds only
                        // payments that were really removed.
                        if (!result)
                            break;

                        removedPayments.Add(payment);
                    }

                    // Runs even when removedPayments is empty, which happens when the first
                    // removal fails.
                    CreditCardManager.CreateInstance().PublishPendingPaymentRemovals(removedPayments, deviceId, locationId);
                }
                Log.DebugFormat("Lock released {0}.", paymentObject.CheckId);
            }
            return result;
        }

        /// <summary>
        /// Prints the online order receipt for the check of the first applied payment, or for
        /// Guid.Empty when the session has no applied payments. It then emails the receipt when
        /// addresses are given and returns the print engine's result either way.
        /// </summary>
        public string RequestOrderReceipt_Online(Guid sessionId, bool includeBalanceDue, string toAddresses)
        {
            Log.DebugFormat("RequestOrderReceipt_Online called: sessionId = {0}, includeBalanceDue = {1}, toAddresses = {2}", sessionId, includeBalanceDue, toAddresses);

            Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);

            var userSession = _sessionManager.GetUserSession(sessionId);
            // Flattens applied payments across all checks, so with several checks the check id
            // comes from whichever check's payment is listed first.
            var appliedPayments = (from c in userSession.Checks from p in c.AppliedPayments select p);
            Guid checkId = Guid.Empty;
            if (appliedPayments != null && appliedPayments.Count() > 0) 
                checkId = appliedPayments.FirstOrDefault().CheckId;
            var result = PrintEngineManager.Instance.PrintOnlineOrderReceipt(sessionId, checkId, true, includeBalanceDue);

            if (!string.IsNullOrWhiteSpace(toAddresses))
            {
                // The email path needs a device id, so a server device is registered here. The
                // order receipt is always included in the email.
                var serverDeviceId = RenrotecServices.SessionMgr.RegisterServerDevice();
                RequestEmailReceipt_Online(sessionId, serverDeviceId, true, toAddresses);
            }

            return result;
        }

        public void RequestEmailReceipt_Online(Guid sessionId, Guid deviceId, bool includeOrderReceipt, string toAddresses)
        {
            Log.DebugFormat("RequestEmailReceipt_Online called: sessionId = {0}, deviceId = {1}, toAddresses = {2}", sessionId, deviceId, toAddresses);

            // Only the device is validated here. The session is looked up below in three places.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            //Session may be in the middle of checkout process and thus not in parked or active list.
            var userSession = _sessionManager.GetUserSession(sessionId)
                              ?? _sessionManager.GetParkedUserSession(sessionId)
                              ?? _sessionManager.GetPreOrderSessionBySessionId(sessionId);
            // Takes the first check's id, or Guid.Empty when Checks is null. An empty Checks list
            // also gives Guid.Empty through FirstOrDefault.
            var checkId = (userSession.Checks != null ? userSession.Checks.Select(x => x.CheckId).FirstOrDefault() : Guid.Empty);
            // Splitting on commas turns "a,b" into two entries. Spaces after a comma stay part of
            // the next entry.
            var receipt = new Receipt
            {
                CheckId = checkId,
                DestinationType = ReceiptDestinationType.Printer,
                EmailAddress = toAddresses.Split(',').ToList()
            };

            CreateEmailJob(userSession, deviceId, receipt, true, Guid.Empty);
        }

        /// <summary>
        /// Searches the session's own payments first, then the read-only payment lists of its
        /// reference checks. It throws an invalid-parent-payment fault when neither search finds
        /// the id.
        /// </summary>
        private static Payment GetPaymentFromUserSessionIncludingReferenceChecks(UserSession userSession,
                                                                       Guid paymentId)
        {
            var result = userSession.RetrievePayment(paymentId);
            if (result != null)
            {
                return result;
            }

            result =
                userSession.ReferenceChecks.SelectMany(c => c.GetReadOnlyPaymentList()).FirstOrDefault(p => p.PaymentId == paymentId);
            if (result != null)
            {
                return result;
            }

            throw new FaultException<RenrotecInvalidPaymentException>(
                new RenrotecInvalidPaymentException(CommonResource.payment_parent_object_not_found), CommonResource.faultreason_InvalidParentPayment);
        }
        /// <summary>
        /// True when any refund check holds a voided payment whose parent is paymentId. Payments on
        /// non-refund checks are ignored.
        /// </summary>
        private bool PaymentIsVoidAndOnRefundCheck(UserSession us, Guid paymentId)
        {
            List<Payment> payments = new List<Payment>();
            foreach (Check check in us.Checks.Where(o => o.TransactionType == CheckTransactionType.Refund))
            {
                payments.AddRange(check.AppliedPayments.Where(payment => payment.ParentPaymentId == paymentId));
            }
            return payments.Any(o => o.TransactionType == TransactionType.Void);
        }

        /// <summary>
        /// Builds a GiftCard from a gift-type PaymentCard. A swipe copies the swipe info and manual
        /// entry copies the card number. Any other card type or entry type throws
        /// NotSupportedException.
        /// </summary>
        private static GiftCard ToGiftCard(PaymentCard paymentCard)
        {
            if (paymentCard.PayCardType != CardType.GiftCard) throw new NotSupportedException("PayCardType should be CardType.GiftCard");

            GiftCard result = new GiftCard { EnteredHow = paymentCard.EnteredHow };

            switch (paymentCard.EnteredHow)
            {
                case EntryType.Swipe:
                    result.CardSwipeInfo = paymentCard.CardSwipeInfo.Copy();
                    break;

                case EntryType.Manual:
                    result.CardNumber = paymentCard.CardNumber;
                    break;

                default:
                    throw new NotSupportedException(paymentCard.ToString());
            }

            return result;
        }

        /// <summary>
        /// Publishes a printed-receipt message for the given checks, then sends an SDS message for
        /// the location's table. Errors in the SDS step are logged and rethrown. Otherwise it
        /// returns true.
        /// </summary>
        internal static bool RequestPrintedReceiptSDS(ApplicationMessageCode code, Guid sessionId, Guid deviceId, Guid locationId, List<Guid> checkIds, decimal sessionSubTotal)
        {
            string messageContainerName = string.Empty;
            // Only SDS_CreditCardTransaction maps to the gift card receipt container. Every other
            // code uses the generic receipt container.
            switch (code)
            {
                case ApplicationMessageCode.SDS_CreditCardTransaction:
                    messageContainerName = "RequestGiftCardReceipt";
                    break;
                default:
                    messageContainerName = "RequestReceipt";
                    break;
            }

            // Looks up the location in the cache. Its table number and the area external code for
            // its id go into the SDS message.
            Location location =Renrotec.CacheManagement.CacheManager.Instance.Locations.FirstOrDefault(l=>l.LocationId==locationId);

            // Publishing happens before the try block, so a publish failure is not logged by the
            // catch below.
            PrintEngineManager.Instance.PublishPrintedReceiptMessage(sessionId, deviceId, messageContainerName, checkIds);

            try
            {
                var msgDal = new ApplicationMessageDal();
                // A stored message for the code is sent with the session subtotal. Without one,
                // the code's name is used as both title and text.
                var msg = msgDal.SelectByApplicationByMessageCode(code);
                var areaExternalCode = new LocationDal().GetAreaExternalCodeForLocation(location.LocationId);
                //if we don't already have the message, generate the basic one
                if (msg != null)
                    Renrotec.SDSEngine.SDSManagement.Manager.Send(msg, location.TableNumber, sessionSubTotal, areaExternalCode);
                else
                    Renrotec.SDSEngine.SDSManagement.Manager.Send(code.ToString(), code.ToString(), location.TableNumber, areaExternalCode); //we use the code as the default message text, 
                
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("SendSDSMessage Error: deviceId = {0}, locationId = {1}, code = {2}. {3}", deviceId, location.LocationId, code, ex.ToString());
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

            return true;
        }       

        /// <summary>
        /// Prefers the session found by GetUserSessionFromToday and falls back to GetUserSession,
        /// then applies the full validation.
        /// </summary>
        private void ValidateWithThrow_UserCanActOnPayment(Payment payment)
        {
            var session = _sessionManager.GetUserSessionFromToday(payment.SessionId) ?? _sessionManager.GetUserSession(payment.SessionId);
            this.ValidateWithThrow_UserCanActOnPayment(session, payment); 
        }

        /// <summary>
        /// Checks run in order: the session exists, the payment's check is not a reference-only
        /// check, the check exists in the session unless CheckId is empty, and the user may act on
        /// the session. Last comes the training rule.
        /// </summary>
        private void ValidateWithThrow_UserCanActOnPayment(UserSession session, Payment payment)
        {
            Log.DebugFormat("Validating paymentId {0}, sessionId {1}, checkId {2}", payment.PaymentId, payment.SessionId, payment.CheckId);

            if (session == null)
                throw new FaultException<RenrotecInvalidSessionException>(
                    new RenrotecInvalidSessionException(string.Format("Session was not found for session:{0}",
                                                                  payment.SessionId)),
                    CommonResource.faultreason_InvalidSession);

            var referenceCheck = session.GetReferenceCheckById(payment.CheckId);
            // A reference-only check always throws. A business date earlier than the current
            // business date selects the previous-day message instead of the general reference-only
            // one.
            if (referenceCheck != null && referenceCheck.ForReferenceOnly)
            {
                if (referenceCheck.BusinessDate.HasValue && referenceCheck.BusinessDate.Value < Renrotec.Common.Utils.ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis())
                    throw RenrotecExceptionWrapper.Throw(
                                new RenrotecInvalidCheckOperationException(
                                    CommonResource.check_payment_previous_day_immutable));
                throw RenrotecExceptionWrapper.Throw(
                    new RenrotecInvalidCheckOperationException(CommonResource.check_for_reference_only_immutable));
            }

            var check = session.GetCheckById(payment.CheckId);
            // A payment with an empty CheckId passes this check even though no check is found for
            // it.
            if ((payment.CheckId != Guid.Empty) && (check == null))
            {
                throw new FaultException<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, payment.CheckId)), CommonResource.faultreason_InvalidCheck);
            }
            
            OrderEntryInstanceContext.ValidateUserCanActOnSession(session);
            // For a training session the payment is marked as training, which changes the caller's
            // object, instead of being validated as trainable.
            if (session.IsTraining)
            {
                payment.IsTraining = true;
            }
            else
            {
                OrderEntryInstanceContext.ValidateUserCanActOnITrainable(payment);
            }
        }

        /// <summary>
        /// Publishes one CdpStarted session-updated message for each customer display linked to the
        /// device. It returns true even when no displays are linked.
        /// </summary>
        public bool InitiateCustomerDisplayPayment(Guid deviceId)
        {
            List<Guid> customerDisplayDeviceIds = _sessionManager.GetCustomerDisplayDeviceIds(deviceId);
            foreach (var cdDeviceId in customerDisplayDeviceIds)
            {
                RenrotecMessage message = _sessionManager.CreateSessionUpdatedMessageForCustomerDisplay(cdDeviceId, Guid.Empty, Guid.Empty, RenrotecEvent.CdpStarted, "", 0M, 0M);
                _sessionManager.PublishMessage(RenrotecTopic.UserSessionChanged, message);
            }
            return true;
        }

        /// <summary>
        /// SendTextToPay retrieves the check to be paid and texts the customer a link to pay that check.
        /// </summary>
        public bool SendTextToPay(Guid deviceId, Guid sessionId, Guid checkId, string phoneNumber)
        {
            Log.DebugFormat("SendTextToPay Called: DeviceId={0}, SessionId={1}, CheckId={2}, Phone Number={3}", deviceId, sessionId, checkId, phoneNumber);
            var userSession = RenrotecServices.SessionMgr.GetUserSession(sessionId);
            // Each failure below raises its own fault type, in order: session and device, check,
            // location, area, then the area's text-to-pay flag.
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(userSession, deviceId, true);
            var check = userSession.GetCheckById(checkId);
            if (check == null || ObjUtils.IsEmpty(check.CheckId))
                throw new FaultException<RenrotecInvalidCheckException>(
                    new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, checkId)),
                    CommonResource.faultreason_InvalidCheck);

            // The location comes from the check's source location, and the area comes from that
            // location.
            Location location = _cacheManager.CALSAVOJson.CacheData.Locations.GetItemByLocationId(check.SourceLocationId);
            if (location == null)
                throw new FaultException<RenrotecInvalidLocationException>(
                    new RenrotecInvalidLocationException(string.Format(CommonResource.faultreason_InvalidLocation,
                                                                   check.SourceLocationId)),
                    CommonResource.faultreason_InvalidLocation);
            Area area = _cacheManager.CALSAVOJson.CacheData.Areas.GetItemByAreaId(location.AreaId);
            if (area == null)
                throw new FaultException<RenrotecInvalidAreaException>(
                    new RenrotecInvalidAreaException(string.Format(CommonResource.faultreason_InvalidArea, location.AreaId)),
                    CommonResource.faultreason_InvalidArea);
            if (!area.IsTextToPayEnabled)
                throw new FaultException<RenrotecFeatureNotEnabledForAreaException>(
                    new RenrotecFeatureNotEnabledForAreaException(
                        string.Format(CommonResource.this_feature_is_not_enabled_for_area, location.AreaId)),
                    CommonResource.this_feature_is_not_enabled_for_area);
            // The message prefix comes from the Receipt/TextToPayMessage setting. When the setting
            // is missing or empty, the text sent is a space followed by the pay link.
            string textMessage = "";
            var textToPayMessageSetting = Common.Utils.SystemSettings.Instance.GetSetting("Receipt",
                                                                                          "TextToPayMessage");
            if (textToPayMessageSetting != null)
                if (!string.IsNullOrEmpty(textToPayMessageSetting.Value))
                    textMessage = textToPayMessageSetting.Value;

            // A new manager is built for each call and must be initialized before sending. The
            // method returns the manager's send result.
            var textMessageManager =
                new TextMessagingManagement.TextMessagingManager(
                    TextMessagingManagement.SMSProviderFactory.GetSMSService(
                        TextMessagingManagement.SMSProviderFactory.SMSProvider.Twilio));
            textMessageManager.Initialize();
            return textMessageManager.SendTextMessage(
                new TextMessagingManagement.Model.SendMessageRequest(phoneNumber,
                                                                     string.Format("{0} {1}", textMessage,
                                                                                   check.NSPayLink)));
        }

        public bool SendTextToJoin(Guid deviceId, string phoneNumber)
        {
            Log.DebugFormat("SendTextToJoin Called: DeviceId={0}, Phone Number={1}", deviceId, phoneNumber);
            // Uses only the first staff-facing site setting. When it is missing, both the message
            // and the URL become empty.
            var staffFacingSiteSetting = _cacheManager.CALSAVOJson.CacheData.StaffFacingSiteSettings.FirstOrDefault();
            string textToJoinURL = staffFacingSiteSetting?.TextToJoinURL;
            string textMessage = staffFacingSiteSetting?.TextToJoinMessage;
            var textMessageManager =
                new TextMessagingManagement.TextMessagingManager(
                    TextMessagingManagement.SMSProviderFactory.GetSMSService(
                        TextMessagingManagement.SMSProviderFactory.SMSProvider.Twilio));
            textMessageManager.Initialize();
            // Example: message "Join" and URL "U" give "Join U.". With no setting the text is "
            // .".
            return textMessageManager.SendTextMessage(
                new TextMessagingManagement.Model.SendMessageRequest(phoneNumber,
                                                                     string.Format("{0} {1}.", textMessage??"", textToJoinURL??"")));
        }
    }
}
