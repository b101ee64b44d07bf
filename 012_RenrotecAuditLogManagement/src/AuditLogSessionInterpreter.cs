/*
 * Turns one serialized service-call audit record into an AuditLogSession made of per-check headers
 * and readable detail rows. ParseData deserializes the JSON and hands it to PrepareData, then
 * fills device and location names from each header's session. PrepareData takes the operation name
 * from the event type's DeviceInformationAttribute and walks the call's input parameters by
 * position, so each position's switch picks out what that operation passes there. A single working
 * header, a shared gratuity detail and the device and location names carry state from earlier
 * positions to later ones. After the loop, check adjustment operations are read from the call's
 * result, and the gratuity and tax helpers append rows computed from the check as it currently
 * stands in the session store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.AuditLogManagement.DTO;
using Renrotec.CacheManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Audit;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Taxes;
using Renrotec.Common;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.SessionManagement;
using NodaTime;
using log4net;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using DestinationType = Renrotec.DAL.DTO.Payments.ReceiptDestinationType;

namespace Renrotec.AuditLogManagement
{
    /// <summary>
    /// Holds no instance fields: all working state lives in locals of PrepareData, and the only
    /// shared members are the static logger and cache reference.
    /// </summary>
    public class AuditLogSessionInterpreter : IAuditLogSessionInterpreter
    {
        /// <summary>
        /// Logger named after this class; in this file only ParseData writes to it, at debug level,
        /// when interpreting a record throws.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #region CacheManager

        /// <summary>
        /// Cache singleton captured once when the class is initialised; only the tax helper reads
        /// through this field, while the rest of the file calls CacheManager.Instance directly.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #endregion

        /// <summary>
        /// Returns a session carrying eventId and every header PrepareData produced, which is an
        /// empty list when the operation matches no case or its parameters end too early. Any
        /// exception, such as an event type name missing from LogActionType or text that is not a
        /// GUID, is caught here and gives a new AuditLogSession with none of its properties set by
        /// this method, so the caller receives no error.
        /// </summary>
        public AuditLogSession ParseData(Guid eventId, string data)
        {
            try
            {
                // JavaScriptSerializer turns nested JSON objects into Dictionary<string, object>
                // and arrays into plain collections, which is why PrepareData tests values with is
                // IEnumerable and casts to dictionaries instead of reading typed DTOs.
                var deserialized = new JavaScriptSerializer().Deserialize<AuditWcfProperties>(data);

                var auditLogSessionHeaders = new List<AuditLogSessionHeader>();

                // PrepareData appends into this list instead of returning one, adding a header
                // only at the point where an operation's rows are complete.
                PrepareData(deserialized, auditLogSessionHeaders);

                // Headers with an empty session id keep whatever device and location names
                // PrepareData put on their details.
                foreach (var auditLogSessionHeader in auditLogSessionHeaders)
                    if (auditLogSessionHeader.SessionId != Guid.Empty)
                    {
                        // Uses the wide session search (active, parked, pre-order, then all
                        // sessions), so headers whose session is no longer active can still get
                        // names.
                        var userSession = FindSessionBySessionId(auditLogSessionHeader.SessionId);
                        // When no session is found the details keep their values from PrepareData.
                        // When one is found, both names are written over every detail, including
                        // the device and location the table operations set from the call's
                        // parameters, and a name missing from the cache is written as null.
                        if (userSession != null)
                        {
                            //When committed at the Server, some of the values do not exist in the UserSession. Retrieve them in the cache instead.
                            var deviceName = CacheManager.Instance.CALSAVOJson.CacheData.Devices
                                .Where(d => d.DeviceId == userSession.DeviceId)
                                .FirstOrDefault()?.Name;
                            var locationDescription = CacheManager.Instance.Locations.Where(l => l.LocationId == userSession.LocationId)
                                .FirstOrDefault()?.Description;

                            foreach (var auditLogSessionDetail in auditLogSessionHeader.AuditLogSessionDetails)
                            {
                                auditLogSessionDetail.DeviceName = deviceName;
                                auditLogSessionDetail.LocationDescription = locationDescription;
                            }
                        }
                    }

                return new AuditLogSession
                {
                    EventId = eventId,
                    AuditLogSessionHeaders = auditLogSessionHeaders
                };
            }
            catch (Exception e)
            {
                // Only the exception message is logged, at debug level, without the payload.
                Log.DebugFormat("Unable to deserialize part of the log: {0}", e.Message);
                return new AuditLogSession();
            }
        }

        /// <summary>
        /// Fills auditLogSessionHeaders for one call. Each input parameter is handled by its
        /// 1-based position in count, so every case below depends on the order in which the service
        /// method declares its parameters. A header is added to the list only by the case that
        /// finishes an operation's rows, which for several operations is a later position than
        /// where the session or check was read; a call with fewer parameters than that produces
        /// nothing.
        /// </summary>
        private void PrepareData(AuditWcfProperties data, List<AuditLogSessionHeader> auditLogSessionHeaders)
        {
            // Declared up front and typed as object because the gift card case passes them as out
            // arguments to a dynamic receiver.
            object giftCardTransaction;
            object displayName;
            object price;

            // The working header shared by all positions: position 1 usually sets its session,
            // later positions add the check and details, and the switch after the loop may still
            // add to it. Some cases replace it with a fresh header instead of using it.
            var auditLogSessionHeader = new AuditLogSessionHeader();
            auditLogSessionHeader.AuditLogSessionDetails = new List<AuditLogSessionDetail>();
            // Detail built across positions for the check gratuity operations: position 4 sets
            // user, action and text, and for AddCheckGratuity position 5 adds the amount before it
            // is attached to the header.
            var auditLogSessionDetail = new AuditLogSessionDetail();

            // Carried from earlier positions into the table case at position 4: MoveTable sets
            // deviceName at position 2, and the three table operations set locationDescription at
            // position 3. For SeatTable and UpdateNumberInParty the device name stays empty.
            var deviceName = "";
            var locationDescription = "";

            // 1-based position of the current input parameter, incremented at the end of each pass
            // of the loop.
            var count = 1;
            // Appending an empty string turns the loosely typed value into text for the Guid
            // constructor; the same idiom is used throughout for values taken from the
            // deserialized dictionaries.
            var siteId = new Guid(data.SiteId + "");

            // Every header gets the current business date from application settings at midnight,
            // as a DateTime with unspecified kind, not a date taken from the event.
            var currentBusinessDate = ApplicationSettings.GetCurrentBusinessDate();
            var businessDateTime = currentBusinessDate.AtMidnight();
            var businessDate = businessDateTime.ToDateTimeUnspecified();

            // Enum.Parse throws for an event type name that is not a LogActionType member, which
            // ParseData catches. The attribute's Description holds the service operation name
            // matched against the nameof(IService...) cases below, and its Value is the action
            // text written on most details.
            var deviceInformationAttribute = ((LogActionType)Enum.Parse(typeof(LogActionType), data.EventType))
                .GetAttribute<DeviceInformationAttribute>();

            // Falls back to Guest when no cached user has the event's user id; the id itself is
            // still written on every detail.
            var userName = CacheManager.Instance.Users.Where(u => u.UserId == new Guid(data.UserId + ""))
                .FirstOrDefault()?.UserName ?? "Guest";

            // Parameters are visited in their serialized order; a position with no matching case
            // for this operation is simply passed over.
            foreach (var item in data.WcfEvent.InputParameters)
            {
                if (count == 1)
                {
                    // Position 1 normally carries the session id; operations whose first argument
                    // is something else have their own cases.
                    switch (deviceInformationAttribute.Description)
                    {
                        // Position 1 of ReopenUserSession is passed over because its session id is
                        // read at position 2.
                        case nameof(IService.ReopenUserSession):
                            break;
                        case nameof(IService.ApplyPayment):
                        case nameof(IService.AuthorizePayment):
                        case nameof(IService.CapturePayment):
                        case nameof(IService.AdjustPayment):
                        case nameof(IService.RefundPayment):
                        case nameof(IService.VoidPayment):
                            // Payment operations take the payment object first. When it is not a
                            // collection nothing is set, not even site or session, and no header
                            // is added for the call.
                            if (item.Value is IEnumerable)
                            {
                                var temp = (Dictionary<string, object>)item.Value;
                                temp.TryGetValue(nameof(Payment.SessionId), out var sessionId);
                                temp.TryGetValue(nameof(Payment.CheckId), out var checkId);
                                temp.TryGetValue(nameof(Check.CheckNumber), out var checkNumber);
                                temp.TryGetValue(nameof(Payment.PaymentType), out var paymentType);
                                temp.TryGetValue(nameof(Payment.Amount), out var value);
                                temp.TryGetValue(nameof(Payment.TipAmount), out var tipAmount);
                                temp.TryGetValue(nameof(Payment.PaymentOptionId), out var paymentOptionId);
                                temp.TryGetValue(nameof(Payment.CardNumberDisplay), out var lastFourDigits);
                                temp.TryGetValue(nameof(Payment.GiftCardNumber),
                                    out var giftCardNumber);
                                temp.TryGetValue(nameof(Payment.ParentPaymentId), out var parentPaymentId);

                                // Reason is read by a literal key instead of a Payment member
                                // name; when present it is itself a dictionary whose Description
                                // is appended to the text.
                                temp.TryGetValue("Reason", out var reason);

                                auditLogSessionHeader.SiteId = siteId;
                                auditLogSessionHeader.BusinessDate = businessDate;

                                // Session, check id and check number come straight from the
                                // payment object, without consulting the session store.
                                if (sessionId != null) auditLogSessionHeader.SessionId = new Guid(sessionId + "");

                                if (checkId != null)
                                    auditLogSessionHeader.CheckId = new Guid(checkId + "");

                                if (checkNumber != null)
                                    auditLogSessionHeader.CheckNumber = Convert.ToInt64(checkNumber);

                                var paymentTypeDescription = "";

                                int paymentTypeInt = 0;

                                // int.TryParse writes 0 when the text is not a number, and only
                                // the payment types listed below produce a description; any other
                                // type leaves it empty.
                                if (paymentType != null)
                                {
                                   int.TryParse(paymentType + "", out paymentTypeInt);

                                    switch (paymentTypeInt)
                                    {
                                        case (int)PaymentType.CreditCard:

                                            // Uses the last four characters of the display card
                                            // number, so a display value ending in 1234 gives
                                            // Credit Card - 1234. A shorter or missing value falls
                                            // back to the parent payment.
                                            if (lastFourDigits != null && lastFourDigits.ToString().Length >= 4)
                                            {
                                                paymentTypeDescription = string.Format("Credit Card - {0}",
                                                    (lastFourDigits + "").Substring((lastFourDigits + "").Length - 4,
                                                        4));
                                            }
                                            else
                                            {
                                                // The parent payment named by ParentPaymentId is
                                                // looked up in the session and its reference checks;
                                                // if its CardNumberDisplay also has fewer than four
                                                // characters the description stays empty.
                                                var paymentTempInformation =
                                                    GetPaymentFromUserSessionIncludingReferenceChecks(
                                                        auditLogSessionHeader.SessionId, new Guid(parentPaymentId + ""));

                                                if (paymentTempInformation != null &&
                                                    paymentTempInformation.CardNumberDisplay != null &&
                                                    (paymentTempInformation.CardNumberDisplay ?? "").Length >= 4)
                                                {
                                                    paymentTypeDescription = string.Format("Credit Card - {0}",
                                                        (paymentTempInformation.CardNumberDisplay ?? "").Substring(
                                                            (paymentTempInformation.CardNumberDisplay ?? "").Length - 4,
                                                            4));
                                                }

                                            }

                                            break;

                                        case (int)PaymentType.GiftCard:
                                            // Same last-four rule as for credit cards, using
                                            // GiftCardNumber, with the same parent payment
                                            // fallback.
                                            if (giftCardNumber != null && giftCardNumber.ToString().Length >= 4)
                                            {
                                                paymentTypeDescription = string.Format("Gift Card - {0}",
                                                    (giftCardNumber + "").Substring((giftCardNumber + "").Length - 4, 4));
                                            }
                                            else
                                            {
                                                var paymentTempInformation =
                                                    GetPaymentFromUserSessionIncludingReferenceChecks(
                                                        auditLogSessionHeader.SessionId, new Guid(parentPaymentId + ""));

                                                if (paymentTempInformation != null &&
                                                    paymentTempInformation.GiftCardNumber != null &&
                                                    (paymentTempInformation.GiftCardNumber ?? "").Length >= 4)
                                                {
                                                    paymentTypeDescription = string.Format("Gift Card - {0}",
                                                        (paymentTempInformation.GiftCardNumber ?? "").Substring(
                                                            (paymentTempInformation.GiftCardNumber ?? "").Length - 4,
                                                            4));
                                                }
                                            }

                                            break;
                                        case (int)PaymentType.Alternate:
                                            // Alternate payments show the cached payment option
                                            // for PaymentOptionId through its ToString; an id not
                                            // in the cache leaves the description empty.
                                            if (paymentOptionId != null &&
                                                CacheManager.Instance.PaymentOptions.ContainsKey(new Guid(paymentOptionId + ""))
                                            )
                                                paymentTypeDescription = string.Format("Alternate - {0}",
                                                    CacheManager.Instance.PaymentOptions[
                                                        new Guid(paymentOptionId + "")]);
                                            break;
                                        case (int)PaymentType.Cash:
                                        case (int)PaymentType.Check:
                                            // Cash and Check use the enum member name as the whole
                                            // description.
                                            paymentTypeDescription = ((PaymentType)paymentTypeInt).ToString();
                                            break;
                                    }
                                }

                                decimal amount = 0;

                                // TryParse writes 0 when the text does not parse, so a missing or
                                // unreadable amount or tip is logged as 0.
                                if (value != null) decimal.TryParse(value + "", out amount);

                                decimal tip = 0;

                                if (tipAmount != null) decimal.TryParse(tipAmount + "", out tip);

                                object tempMsg;
                                var tempMsgString = "";

                                // For example, a credit card payment ending 1234 with reason
                                // description X gives Credit Card - 1234, X.
                                if (reason != null)
                                {
                                    ((Dictionary<string, object>)reason).TryGetValue(nameof(DAL.DTO.AdjustmentReason.Description),
                                        out tempMsg);
                                    if (tempMsg != null)
                                        tempMsgString = string.Format(", {0}",
                                            tempMsg);
                                }

                                var information = string.Format(paymentTypeDescription, new object[0]) + tempMsgString;

                                // A payment counts as succeeded unless the call's result says
                                // otherwise.
                                var isSucceeded = true;

                                // The result is read only when it deserialized to a collection; a
                                // result without a Succeeded entry keeps the payment as succeeded.
                                if (data.WcfEvent.Result.Value is IEnumerable)
                                {
                                    var result = (Dictionary<string, object>)data.WcfEvent.Result.Value;
                                    result.TryGetValue("StatusMsg", out var statusMsg);
                                    result.TryGetValue("Succeeded", out var isSucceededValue);

                                    // bool.TryParse writes false when the text is not True or
                                    // False in any letter case, so a Succeeded value that does not
                                    // parse marks the payment as failed.
                                    if (isSucceededValue != null) bool.TryParse(isSucceededValue + "", out isSucceeded);

                                    if (!isSucceeded)
                                    {
                                        // StatusMsg is cut to AuditLogErrorMessageLength
                                        // characters and followed by two dots: with a limit of 20,
                                        // a 30-character message keeps its first 20 characters. A
                                        // missing message becomes empty text.
                                        if ((statusMsg + "").Length > ApplicationSettings.AuditLogErrorMessageLength)
                                        {
                                            statusMsg = ((statusMsg + "").Substring(0,
                                                                 ApplicationSettings.AuditLogErrorMessageLength) +
                                                             "..");
                                        }

                                        // Failed payments read FAILED, then the description, a bar
                                        // and the message.
                                        information = "FAILED " + information + " | " + statusMsg;
                                    }
                                }

                                var auditLogSessionHeaderDetail = new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = deviceInformationAttribute.Value,
                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = information
                                };

                                // Amount and Amount2 are set only for succeeded payments; failed
                                // ones keep the detail's default values.
                                if (isSucceeded)
                                {
                                    auditLogSessionHeaderDetail.Amount = amount;
                                    auditLogSessionHeaderDetail.Amount2 = tip;
                                }

                                auditLogSessionHeader.AuditLogSessionDetails.Add(auditLogSessionHeaderDetail);
                                // Each payment call yields one header holding a single detail.
                                auditLogSessionHeaders.Add(auditLogSessionHeader);
                            }

                            break;
                        case nameof(IService.RequestPrintedOrderReceiptForAllChecksOnSessionSentTime):
                            // The first argument is the session id, found with the wide session
                            // search; when no session is found no header is added.
                            var userSession = FindSessionBySessionId(new Guid(item.Value + ""));

                            if (userSession == null)
                                break;

                            // Builds one header per non-refund check, each with a single Printed
                            // detail. The working header is replaced on every pass, so after the
                            // loop it refers to the last check's header.
                            foreach (var check in userSession.Checks.Where(c =>
                                c.TransactionType != CheckTransactionType.Refund))
                            {
                                auditLogSessionHeader = new AuditLogSessionHeader();
                                auditLogSessionHeader.AuditLogSessionDetails = new List<AuditLogSessionDetail>();
                                auditLogSessionHeader.SiteId = siteId;
                                auditLogSessionHeader.BusinessDate = businessDate;
                                auditLogSessionHeader.SessionId = new Guid(item.Value + "");
                                auditLogSessionHeader.CheckId = check.CheckId;
                                auditLogSessionHeader.CheckNumber = check.CheckNumber;

                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = deviceInformationAttribute.Value,
                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = "Printed"
                                });

                                auditLogSessionHeaders.Add(auditLogSessionHeader);
                            }

                            break;
                        // Starts a fresh header without a details list; position 3 looks up the
                        // check, creates the list and adds the header only when that check is
                        // found.
                        case nameof(IService.RequestPrintedOrderReceipt):
                            auditLogSessionHeader = new AuditLogSessionHeader();
                            auditLogSessionHeader.SiteId = siteId;
                            auditLogSessionHeader.BusinessDate = businessDate;
                            auditLogSessionHeader.SessionId = new Guid(item.Value + "");
                            break;
                        // AgeVerified is complete at position 1: one header without a check,
                        // holding a single detail with no Information.
                        case nameof(IService.AgeVerified):
                            auditLogSessionHeader = new AuditLogSessionHeader();
                            auditLogSessionHeader.AuditLogSessionDetails = new List<AuditLogSessionDetail>();
                            auditLogSessionHeader.SiteId = siteId;
                            auditLogSessionHeader.BusinessDate = businessDate;
                            auditLogSessionHeader.SessionId = new Guid(item.Value + "");

                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = deviceInformationAttribute.Value,
                                DateTimeStamp = DateTime.Now.ToString("o")
                            });

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;
                        // For every other operation position 1 is taken as the session id, and the
                        // working header keeps the details list created at the top. A first
                        // argument that is not a GUID throws here, and ParseData then drops the
                        // whole record.
                        default:
                            auditLogSessionHeader.SessionId = new Guid(item.Value + "");
                            auditLogSessionHeader.SiteId = siteId;
                            auditLogSessionHeader.BusinessDate = businessDate;
                            break;
                    }
                }

                if (count == 2)
                    switch (deviceInformationAttribute.Description)
                    {
                        // Position 2 of the check gratuity operations is the check id; the check
                        // number is read from the active session and left unset when the check is
                        // not found. The detail itself is built at position 4.
                        case nameof(IService.AddCheckGratuity):
                        case nameof(IService.RemoveCheckGratuity):
                            auditLogSessionHeader.CheckId = new Guid(item.Value + "");
                            var gratuityCheck = GetCheck(auditLogSessionHeader.SessionId,
                                new Guid(auditLogSessionHeader.CheckId + ""));

                            if (gratuityCheck == null) break;

                            auditLogSessionHeader.CheckNumber = gratuityCheck.CheckNumber;

                            break;
                        // AddComboItems passes a single combo dictionary at position 2 and its
                        // component list at position 4; the row added here waits for position 4 to
                        // add the header.
                        case nameof(IService.AddComboItems):
                            if (!(item.Value is IEnumerable)) break;

                            var addComboItemsDictionary = (Dictionary<string, object>)item.Value;

                            addComboItemsDictionary.TryGetValue(nameof(OrderItem.DisplayName), out var comboItemDisplayName);
                            addComboItemsDictionary.TryGetValue(nameof(OrderItem.ExtendedPrice), out var comboItemPrice);
                            addComboItemsDictionary.TryGetValue(nameof(OrderItem.Quantity), out var comboItemQuantity);
                            addComboItemsDictionary.TryGetValue(nameof(OrderItem.SeatNumber), out var comboItemSeatNumber);

                            // Price falls back to 0 and quantity to 1 when missing, but a quantity
                            // that fails to parse becomes 0 because TryParse writes 0 on failure.
                            decimal comboItemExtendedPrice = 0;
                            if (comboItemPrice != null) decimal.TryParse(comboItemPrice + "", out comboItemExtendedPrice);

                            decimal comboItemQuantityDecimal = 1;
                            if (comboItemQuantity != null) decimal.TryParse(comboItemQuantity + "", out comboItemQuantityDecimal);

                            // Information reads quantity, name and seat: quantity 2, name Burger
                            // and seat 3 give 2 - Burger (S3), and 1.5 prints as 1.5 through the
                            // 0.## format.
                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = "Combo Added to Check",
                                DateTimeStamp = DateTime.Now.ToString("o"),
                                Information = string.Format("{0} - {1} {2}",
                                    comboItemQuantityDecimal.ToString("0.##"), comboItemDisplayName,

                                    comboItemSeatNumber != null ? "(S" + comboItemSeatNumber + ")" : ""),
                                Amount = comboItemExtendedPrice
                            });

                            break;

                        // ReopenUserSession takes its session id here and uses
                        // GetUserSessionFromToday instead of the wide search; like the print-all
                        // case it makes one header per non-refund check, each with one detail
                        // lacking Information.
                        case nameof(IService.ReopenUserSession):
                            var userSession = SessionManager.CreateInstance()
                                .GetUserSessionFromToday(new Guid(item.Value + ""));

                            if (userSession == null)
                                break;

                            foreach (var check in userSession.Checks.Where(c =>
                                c.TransactionType != CheckTransactionType.Refund))
                            {
                                auditLogSessionHeader = new AuditLogSessionHeader();
                                auditLogSessionHeader.AuditLogSessionDetails = new List<AuditLogSessionDetail>();
                                auditLogSessionHeader.SiteId = siteId;
                                auditLogSessionHeader.BusinessDate = businessDate;
                                auditLogSessionHeader.SessionId = new Guid(item.Value + "");
                                auditLogSessionHeader.CheckId = check.CheckId;
                                auditLogSessionHeader.CheckNumber = check.CheckNumber;

                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = deviceInformationAttribute.Value,
                                    DateTimeStamp = DateTime.Now.ToString("o")
                                });

                                auditLogSessionHeaders.Add(auditLogSessionHeader);
                            }

                            break;

                        // NoSale uses the session id from position 1 and adds its single detail
                        // only when GetUserSessionFromToday finds that session; the header carries
                        // no check.
                        case nameof(IService.NoSale):
                            var noSaleUserSession = SessionManager.CreateInstance()
                                .GetUserSessionFromToday(auditLogSessionHeader.SessionId);

                            if (noSaleUserSession == null)
                                break;

                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = deviceInformationAttribute.Value,
                                DateTimeStamp = DateTime.Now.ToString("o")
                            });

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // MoveTable's second argument is a device id; its cached name is kept in
                        // deviceName for the detail at position 4, and is null when GetAllItems
                        // yields null or no device matches.
                        case nameof(IService.MoveTable):
                            var device = CacheManager.Instance.CALSAVOJson.CacheData.Devices.GetAllItems()
                                ?.FirstOrDefault(d => d.DeviceId == new Guid(item.Value + ""))?.Name;

                            deviceName = device;
                            break;
                    }

                if (count == 3)
                    switch (deviceInformationAttribute.Description)
                    {
                        // AddCheck and SubmitCheck receive the check object at position 3. When it
                        // lacks a check number, the number is read from the active session using
                        // the payload's check id.
                        case nameof(IService.AddCheck):
                        case nameof(IService.SubmitCheck):
                            if (!(item.Value is IEnumerable)) break;

                            var tempDictionary = (Dictionary<string, object>)item.Value;
                            tempDictionary.TryGetValue(nameof(Check.CheckId), out var responseCheckId);
                            tempDictionary.TryGetValue(nameof(Check.CheckNumber), out var responseCheckNumber);

                            if (responseCheckId != null)
                                auditLogSessionHeader.CheckId = new Guid(responseCheckId + "");
                            if (responseCheckNumber != null)
                                auditLogSessionHeader.CheckNumber = Convert.ToInt64(responseCheckNumber);
                            else
                            {
                                var payloadCheck =
                                    GetCheck(auditLogSessionHeader.SessionId, new Guid(responseCheckId + ""));
                                if (payloadCheck != null) auditLogSessionHeader.CheckNumber = payloadCheck.CheckNumber;
                            }

                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = deviceInformationAttribute.Value,
                                DateTimeStamp = DateTime.Now.ToString("o")
                            });

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // ResetLocationSession is complete at position 3 with a single detail and
                        // no check.
                        case nameof(IService.ResetLocationSession):
                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = deviceInformationAttribute.Value,
                                DateTimeStamp = DateTime.Now.ToString("o")
                            });

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // One detail per item dictionary, with the same price, quantity and seat
                        // rules as the combo row; the header is added even when the list is empty.
                        case nameof(IService.AddItems):
                        case nameof(IService.AddItems2):

                            if (!(item.Value is IEnumerable)) break;

                            foreach (var item2 in ((IEnumerable)item.Value).Cast<Dictionary<string, object>>().ToList())
                            {
                                item2.TryGetValue(nameof(OrderItem.DisplayName), out var displayNameValue);
                                item2.TryGetValue(nameof(OrderItem.ExtendedPrice), out var amountValue);
                                item2.TryGetValue(nameof(OrderItem.Quantity), out var quantityValue);
                                item2.TryGetValue(nameof(OrderItem.SeatNumber), out var seatNumberValue);

                                decimal extendedPrice = 0;
                                if (amountValue != null) decimal.TryParse(amountValue + "", out extendedPrice);

                                decimal quantity = 1;
                                if (quantityValue != null) decimal.TryParse(quantityValue + "", out quantity);

                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = deviceInformationAttribute.Value,
                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = string.Format("{0} - {1} {2}", quantity.ToString("0.##"),
                                        displayNameValue,
                                        seatNumberValue != null ? "(S" + seatNumberValue + ")" : ""),
                                    Amount = extendedPrice
                                });
                            }

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // RemoveItems rows record only who acted and the action: one detail per
                        // element of the list, with no item text or amount.
                        case nameof(IService.RemoveItems):
                        case nameof(IService.RemoveItems2):

                            if (!(item.Value is IEnumerable)) break;

                            foreach (var item2 in ((IEnumerable)item.Value).Cast<object>().ToList())
                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = deviceInformationAttribute.Value,
                                    DateTimeStamp = DateTime.Now.ToString("o")
                                });

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // Position 3 of these operations is the check id; the check is read from
                        // the active session and nothing is set when it is missing. Their item
                        // rows come at position 4, where the header is added, except for the two
                        // submit variants, which add it at position 9.
                        case nameof(IService.AddItemsToCheckAndSubmit):
                        case nameof(IService.AddItemsToCheckAndSubmit3):
                        case nameof(IService.AddRefundItemsToCheck):
                        case nameof(IService.AddGiftCardItemToCheckAndReload):
                        case nameof(IService.AddGiftCardItemsToCheckAndActivate):
                            var check = GetCheck(auditLogSessionHeader.SessionId, new Guid(item.Value + ""));

                            if (check == null) break;

                            auditLogSessionHeader.CheckId = check.CheckId;
                            auditLogSessionHeader.CheckNumber = check.CheckNumber;

                            break;

                        // The receipt payload names the check; the header's check is set only when
                        // that check is found in the active session.
                        case nameof(IService.RequestPrintedPaymentReceipt):
                            if (!(item.Value is IEnumerable)) break;

                            var requestPrintedPaymentReceiptDictionary = (Dictionary<string, object>)item.Value;

                            requestPrintedPaymentReceiptDictionary.TryGetValue(nameof(Receipt.CheckId), out var requestPrintedPaymentReceiptCheckId);
                            requestPrintedPaymentReceiptDictionary.TryGetValue(nameof(Receipt.DestinationType), out var requestPrintedPaymentReceiptDestinationType);
                            requestPrintedPaymentReceiptDictionary.TryGetValue(nameof(Receipt.EmailAddress), out var requestPrintedPaymentReceiptEmailAddress);

                            if (requestPrintedPaymentReceiptCheckId != null)
                            {
                                var payloadCheck =
                                    GetCheck(auditLogSessionHeader.SessionId, new Guid(requestPrintedPaymentReceiptCheckId + ""));

                                if (payloadCheck != null)
                                {
                                    auditLogSessionHeader.CheckId = payloadCheck.CheckId;
                                    auditLogSessionHeader.CheckNumber = payloadCheck.CheckNumber;
                                }
                            }

                            // Information depends on the destination type: Email lists the
                            // addresses, Printer gives Printed, any other number gives No Receipt.
                            // Without a destination type the text stays empty.
                            int requestPrintedPaymentReceiptDestinationTypeInt = 0;
                            var requestPrintedPaymentReceiptDestinationTypeString = "";

                            if (requestPrintedPaymentReceiptDestinationType != null)
                            {
                                int.TryParse(requestPrintedPaymentReceiptDestinationType + "", out requestPrintedPaymentReceiptDestinationTypeInt);

                                switch (requestPrintedPaymentReceiptDestinationTypeInt)
                                {
                                    case (int)DestinationType.Email:

                                        if (!(requestPrintedPaymentReceiptEmailAddress is IEnumerable)) break;

                                        // Addresses are joined with a comma and space and the
                                        // trailing separator is dropped, so addresses A and B give
                                        // Email: A, B. A value that is not a collection leaves the
                                        // text empty.
                                        var addresses =
                                            ((IEnumerable)requestPrintedPaymentReceiptEmailAddress).Cast<object>().ToList();

                                        var emailAddress = "";

                                        foreach (var address in addresses) emailAddress += address + ", ";

                                        requestPrintedPaymentReceiptDestinationTypeString = string.Format("Email: {0}", (emailAddress.Substring(0, emailAddress.Length - 2) ?? ""));

                                        break;

                                    case (int)DestinationType.Printer:
                                        requestPrintedPaymentReceiptDestinationTypeString = "Printed";
                                        break;

                                    default:
                                        requestPrintedPaymentReceiptDestinationTypeString = "No Receipt";
                                        break;
                                }
                            }

                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = deviceInformationAttribute.Value,
                                DateTimeStamp = DateTime.Now.ToString("o"),
                                Information = string.Format(requestPrintedPaymentReceiptDestinationTypeString, new object[0])
                            });

                            auditLogSessionHeaders.Add(auditLogSessionHeader);
                            break;

                        // Item adjustment operations pass a list of adjustment dictionaries. Each
                        // becomes one row whose item name, seat, quantity and price come from the
                        // session's current order item instead of the payload, and the list is
                        // followed by gratuity and tax rows for the check.
                        case nameof(IService.AddOrderItemAdjustmentsWithRecalculation):
                        case nameof(IService.RemoveOrderItemAdjustmentsRecalculation):

                            if (!(item.Value is IEnumerable)) break;

                            var temp = ((IEnumerable)item.Value).Cast<object>().ToList();

                            var isFirst = true;

                            foreach (Dictionary<string, object> temp2 in temp)
                            {
                                object adjustmentReasonId;

                                string orderItemName = "";
                                string seatNumber = "";
                                decimal qty = 1;
                                decimal extendedPriceTemp = 0;
                                string giftCardText = "";

                                temp2.TryGetValue(nameof(OrderItem.OrderItemId), out var orderItemIdValue);
                                temp2.TryGetValue(nameof(OrderAdjustment.AdjustmentReasonId), out adjustmentReasonId);
                                temp2.TryGetValue(nameof(OrderAdjustment.ExtendedAppliedAdjustmentAmount),
                                    out var extendedValue);
                                temp2.TryGetValue(nameof(OrderItem.GiftCardTransaction),
                                    out var giftCardTransactionValue);

                                decimal tempExtendedValue = 0;
                                if (extendedValue != null) decimal.TryParse(extendedValue + "", out tempExtendedValue);

                                string adjustmentType = "";
                                string adjustmentDescription = "";

                                // The cached reason gives the adjustment type name for the action
                                // and the description for the text; both stay empty for an unknown
                                // reason id.
                                if (adjustmentReasonId != null)
                                {
                                    var adjustmentReason = CacheManager
                                        .Instance.AdjustmentReasons.Where(ar =>
                                            ar.AdjustmentReasonId == new Guid(adjustmentReasonId + ""))
                                        .FirstOrDefault();

                                    if (adjustmentReason != null)
                                    {
                                        adjustmentType = adjustmentReason.AdjustmentType.ToString();
                                        adjustmentDescription = adjustmentReason.Description;
                                    }
                                }

                                // The item details come from the session's current order items. If
                                // the item is not found, the name is null and quantity and price
                                // fall back to 1 and 0, and no gift card text is made.
                                if (orderItemIdValue != null)
                                {
                                    var orderItem =
                                        GetOrderItem(auditLogSessionHeader.SessionId,
                                            new Guid(orderItemIdValue + ""));

                                    orderItemName = orderItem?.DisplayName;
                                    seatNumber = orderItem?.SeatNumber + "";
                                    qty = orderItem?.Quantity ?? 1;
                                    extendedPriceTemp = orderItem?.ExtendedPrice ?? 0;

                                    var tempCardNumber = "";

                                    // Gift card items get text with the last four card digits:
                                    // name Gift, a card ending 1234, seat 2 and reason X give Gift
                                    // - 1234 (S2) - X. A card number shorter than four characters
                                    // leaves the digits out.
                                    if (orderItem?.GiftCardTransaction != null)
                                    {
                                        var cardNumber = orderItem.GiftCardTransaction.GiftCardInfo?.CardNumber;

                                        if (cardNumber != null && cardNumber.Length >= 4)
                                            tempCardNumber = cardNumber.Substring(cardNumber.Length - 4, 4);

                                        giftCardText = string.Format("{0} - {1}{2}{3}", orderItemName, tempCardNumber,
                                            seatNumber != "" ? " (S" + seatNumber + ")" : "",
                                            (adjustmentDescription ?? "") != "" ? " - " + adjustmentDescription : "");
                                    }
                                }

                                // Only the first adjustment sets the header's check from its
                                // CheckId; later entries' CheckId values are not read.
                                if (isFirst)
                                {
                                    temp2.TryGetValue(nameof(Check.CheckId), out var tempCheckId);

                                    if (tempCheckId != null)
                                    {
                                        auditLogSessionHeader.CheckId = new Guid(tempCheckId + "");

                                        var tempCheck = GetCheck(auditLogSessionHeader.SessionId,
                                            new Guid(tempCheckId + ""));

                                        if (tempCheck != null)
                                            auditLogSessionHeader.CheckNumber = tempCheck.CheckNumber;
                                    }
                                }

                                isFirst = false;

                                // Action reads Item followed by the reason's adjustment type, or
                                // Item with a trailing space when the reason is unknown.
                                var temp3 = string.Format("Item {0}", adjustmentType);

                                // When the adjustment amount is positive, Amount is its negation
                                // and Amount2 the item's extended price, so 2.50 off a 10.00 item
                                // gives -2.50 and 10.00. Otherwise the pair swaps, so -1.00 gives
                                // 10.00 and 1.00.
                                var tempAmount1 = tempExtendedValue > 0
                                    ? tempExtendedValue * -1
                                    : extendedPriceTemp;
                                var tempAmount2 = tempExtendedValue > 0
                                    ? extendedPriceTemp
                                    : tempExtendedValue * -1;

                                // Removal rows ignore the adjustment amount: Amount is 0 and
                                // Amount2 the item's extended price.
                                if (deviceInformationAttribute.Description ==
                                    nameof(IService.RemoveOrderItemAdjustmentsRecalculation))
                                {
                                    temp3 = "Item Adjustment Removed";
                                    tempAmount1 = 0;
                                    tempAmount2 = extendedPriceTemp;
                                }

                                // Text for other items: quantity 1, name Burger, seat 3 and reason
                                // X give 1 - Burger  (S3) - X, with two spaces because both the
                                // format and the seat part add one.
                                if (giftCardText == "")
                                    giftCardText = string.Format("{0} - {1} {2}{3}", qty.ToString("0.##"),
                                        orderItemName,
                                        seatNumber != "" ? " (S" + seatNumber + ")" : "",
                                        (adjustmentDescription ?? "") != "" ? " - " + adjustmentDescription : "");

                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = temp3,
                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = giftCardText,
                                    Amount = tempAmount1,
                                    Amount2 = tempAmount2
                                });
                            }

                            // Gratuity rows always come before tax rows, and both reflect the
                            // check as stored in the session when this record is parsed, not the
                            // values at the time of the call.
                            AddGratuityUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);
                            AddTaxUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // Completes the header started at position 1: the check must be a
                        // non-refund check of the session found by the wide search, otherwise no
                        // header is added.
                        case nameof(IService.RequestPrintedOrderReceipt):
                            var receiptSession = FindSessionBySessionId(auditLogSessionHeader.SessionId);

                            if (receiptSession == null) break;

                            var receiptCheck = receiptSession.Checks.Where(c =>
                                    c.TransactionType != CheckTransactionType.Refund &&
                                    c.CheckId == new Guid(item.Value + ""))
                                .FirstOrDefault();

                            if (receiptCheck == null) break;

                            auditLogSessionHeader.AuditLogSessionDetails = new List<AuditLogSessionDetail>();
                            auditLogSessionHeader.CheckId = receiptCheck.CheckId;
                            auditLogSessionHeader.CheckNumber = receiptCheck.CheckNumber;

                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = deviceInformationAttribute.Value,
                                DateTimeStamp = DateTime.Now.ToString("o"),
                                Information = "Printed"
                            });

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // The table operations' third argument is a location id; its cached
                        // description is kept for the detail at position 4, or null when it is not
                        // cached.
                        case nameof(IService.SeatTable):
                        case nameof(IService.MoveTable):
                        case nameof(IService.UpdateNumberInParty):
                            locationDescription =
                                CacheManager.Instance
                                    .Locations
                                    .Where(l => l.LocationId == new Guid(item.Value + ""))
                                    .FirstOrDefault()?.Description;

                            break;
                    }

                if (count == 4)
                    switch (deviceInformationAttribute.Description)
                    {
                        // The submit variants pass the new order item ids here. A placeholder row
                        // with Action button is added first and relabelled at position 9; then
                        // each item gets a row built from the session's order item.
                        case nameof(IService.AddItemsToCheckAndSubmit):
                        case nameof(IService.AddItemsToCheckAndSubmit3):

                            if (!(item.Value is IEnumerable)) break;

                            var values = ((IEnumerable)item.Value).Cast<object>().ToList();

                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = "button",
                                DateTimeStamp = DateTime.Now.ToString("o")
                            });

                            foreach (var value in values)
                            {
                                var orderItem = GetOrderItem(auditLogSessionHeader.SessionId, new Guid(value + ""));

                                // Combo parents and combo child items are both labelled Combo
                                // Added to Check. An item not found in the session gives a row
                                // whose text is only the separator and whose amount is null.
                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = orderItem?.MenuItemType == DAL.DTO.MenuItemType.ComboMenuItem
                                        ? "Combo Added to Check"
                                        : orderItem?.IsChildItem == true
                                            ? "Combo Added to Check"
                                            : deviceInformationAttribute.Value,

                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = string.Format("{0} - {1}{2}",
                                        orderItem != null ? orderItem.Quantity.ToString("0.##") : null,
                                        orderItem?.DisplayName,
                                        orderItem?.SeatNumber != null ? " (S" + orderItem?.SeatNumber + ")" : ""),
                                    Amount = orderItem?.ExtendedPrice
                                });
                            }

                            break;

                        // Refund items get one row per order item id, then gratuity and tax rows,
                        // and the header is added here.
                        case nameof(IService.AddRefundItemsToCheck):

                            if (!(item.Value is IEnumerable)) break;

                            foreach (var value in ((IEnumerable)item.Value).Cast<object>().ToList())
                            {
                                var orderItem = GetOrderItem(auditLogSessionHeader.SessionId, new Guid(value + ""));

                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = deviceInformationAttribute.Value,
                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = string.Format("{0} - {1} {2}",
                                        orderItem != null ? orderItem.Quantity.ToString("0.##") : null,
                                        orderItem?.DisplayName,
                                        orderItem?.SeatNumber != null ? "(S" + orderItem?.SeatNumber + ")" : ""),
                                    Amount = orderItem?.ExtendedPrice
                                });
                            }

                            AddGratuityUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);
                            AddTaxUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // Fills the shared detail with the check number and gratuity name, so
                        // check 1042 with gratuity Service gives 1042 - Service.
                        // RemoveCheckGratuity adds it now; AddCheckGratuity waits for the amount
                        // at position 5.
                        case nameof(IService.AddCheckGratuity):
                        case nameof(IService.RemoveCheckGratuity):
                            var gratuityId = new Guid(item.Value + "");

                            auditLogSessionDetail.UserId = new Guid(data.UserId + "");
                            auditLogSessionDetail.UserName = userName;
                            auditLogSessionDetail.Action = deviceInformationAttribute.Value;
                            auditLogSessionDetail.DateTimeStamp = DateTime.Now.ToString("o");
                            auditLogSessionDetail.Information = string.Format("{0} - {1}",
                                auditLogSessionHeader.CheckNumber,
                                CacheManager.Instance.GratuityDefinitions.Where(g => g.GratuityId == gratuityId)
                                    .FirstOrDefault()?.Name);

                            if (deviceInformationAttribute.Description !=
                                nameof(IService.RemoveCheckGratuity)) break;

                            auditLogSessionHeader.AuditLogSessionDetails.Add(auditLogSessionDetail);

                            AddGratuityUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);
                            AddTaxUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // Component rows of the combo, one per dictionary, with the same rules as
                        // the position 2 row; the header, including that earlier row, is added
                        // here.
                        case nameof(IService.AddComboItems):
                            if (!(item.Value is IEnumerable)) break;

                            var tempComboItems = ((IEnumerable)item.Value).Cast<object>().ToList();

                            foreach (var tempComboItem in tempComboItems)
                            {
                                var tempTempDictionary = (Dictionary<string, object>)tempComboItem;

                                tempTempDictionary.TryGetValue(nameof(OrderItem.DisplayName), out var displayNameValue);
                                tempTempDictionary.TryGetValue(nameof(OrderItem.ExtendedPrice), out var amountValue);
                                tempTempDictionary.TryGetValue(nameof(OrderItem.Quantity), out var quantityValue);
                                tempTempDictionary.TryGetValue(nameof(OrderItem.SeatNumber), out var seatNumberValue);

                                decimal extendedPrice = 0;
                                if (amountValue != null) decimal.TryParse(amountValue + "", out extendedPrice);

                                decimal quantity = 1;
                                if (quantityValue != null) decimal.TryParse(quantityValue + "", out quantity);

                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = "Combo Added to Check",
                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = string.Format("{0} - {1} {2}", quantity.ToString("0.##"),
                                        displayNameValue,
                                        seatNumberValue != null ? "(S" + seatNumberValue + ")" : ""),
                                    Amount = extendedPrice
                                });
                            }

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // Position 4 is the guest count. MoveTable always uses 0, so its row
                        // carries the device and location names and no text; a non-zero count
                        // instead gives text such as 4 Guest(s) with empty names. A count that
                        // fails to parse also counts as 0.
                        case nameof(IService.SeatTable):
                        case nameof(IService.MoveTable):
                        case nameof(IService.UpdateNumberInParty):
                            var guestsInt2 = 0;
                            int.TryParse(item.Value + "", out guestsInt2);

                            if (deviceInformationAttribute.Description == nameof(IService.MoveTable))
                            {
                                guestsInt2 = 0;
                            }

                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = deviceInformationAttribute.Value,
                                DateTimeStamp = DateTime.Now.ToString("o"),
                                DeviceName = guestsInt2 == 0 ? deviceName : "",
                                LocationDescription = guestsInt2 == 0 ? locationDescription : "",
                                Information = string.Format("{0}",
                                    guestsInt2 == 0 ? "" : string.Format("{0} Guest(s)", guestsInt2))
                            });

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;

                        // Reload passes one item dictionary, Activate a list whose first element
                        // is used; the dynamic variable lets both share the TryGetValue calls
                        // below.
                        case nameof(IService.AddGiftCardItemToCheckAndReload):
                        case nameof(IService.AddGiftCardItemsToCheckAndActivate):
                            if (!(item.Value is IEnumerable)) break;

                            dynamic parameter;

                            if (deviceInformationAttribute.Description ==
                                nameof(IService.AddGiftCardItemToCheckAndReload))
                                parameter = (Dictionary<string, object>)item.Value;
                            else
                                parameter = (Dictionary<string, object>)((IEnumerable)item.Value).Cast<object>().ToList()?.FirstOrDefault();

                            var giftCardText = "";
                            decimal extendedGift = 0;
                            object seatGift = "";

                            parameter.TryGetValue(nameof(OrderItem.GiftCardTransaction), out giftCardTransaction);
                            parameter.TryGetValue(nameof(OrderItem.DisplayName), out displayName);
                            parameter.TryGetValue(nameof(OrderItem.Price), out price);
                            // seatGift becomes null when SeatNumber is absent, which drops the
                            // seat part from the text.
                            parameter.TryGetValue(nameof(OrderItem.SeatNumber), out seatGift);

                            if (price != null) decimal.TryParse(price + "", out extendedGift);

                            // The last four digits come from GiftCardTransaction, then
                            // GiftCardInfo, then CardNumber in the payload. The text reads like
                            // Gift - 1234 (S2), and Amount is the item's Price, not its extended
                            // price.
                            if (giftCardTransaction != null)
                            {
                                ((Dictionary<string, object>)giftCardTransaction).TryGetValue(
                                    nameof(DAL.DTO.DataCards.GiftCards.GiftCardTransaction.GiftCardInfo),
                                    out var check33);

                                if (check33 != null)
                                {
                                    ((Dictionary<string, object>)check33)
                                        .TryGetValue("CardNumber",
                                            out var giftCardNumber);

                                    if (giftCardNumber != null && giftCardNumber.ToString().Length >= 4)
                                        giftCardText += (giftCardNumber + "").Substring(
                                            (giftCardNumber + "").Length - 4, 4);
                                }
                            }

                            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                            {
                                UserId = new Guid(data.UserId + ""),
                                UserName = userName,
                                Action = deviceInformationAttribute.Value,
                                DateTimeStamp = DateTime.Now.ToString("o"),
                                Information = string.Format("{0} - {1}{2}", displayName, giftCardText,
                                    seatGift != null ? " (S" + seatGift + ")" : ""),
                                Amount = extendedGift
                            });

                            AddGratuityUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);
                            AddTaxUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);

                            auditLogSessionHeaders.Add(auditLogSessionHeader);
                            break;
                    }

                if (count == 5)
                    switch (deviceInformationAttribute.Description)
                    {
                        // Position 5 of AddCheckGratuity is the amount, 0 when it fails to parse;
                        // it completes the shared detail from position 4, which is then added
                        // together with the gratuity and tax rows.
                        case nameof(IService.AddCheckGratuity):
                            decimal gratuityAmount = 0;
                            decimal.TryParse(item.Value + "", out gratuityAmount);

                            auditLogSessionDetail.Amount = gratuityAmount;
                            auditLogSessionHeader.AuditLogSessionDetails.Add(auditLogSessionDetail);

                            AddGratuityUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);
                            AddTaxUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;
                    }

                if (count == 9)
                    switch (deviceInformationAttribute.Description)
                    {
                        // Position 9 of the submit variants is a number converted to
                        // AddItemsToCheckAction; that member's attribute Value replaces button on
                        // the placeholder row. The header is added only here, so a call with fewer
                        // than nine parameters produces no rows.
                        case nameof(IService.AddItemsToCheckAndSubmit):
                        case nameof(IService.AddItemsToCheckAndSubmit3):
                            var numberInParty = 0;
                            int.TryParse(item.Value + "", out numberInParty);

                            foreach (var log in auditLogSessionHeader.AuditLogSessionDetails.Where(d =>
                                d.Action == "button"))
                            {
                                var itemsToCheckAction =
                                    (AddItemsToCheckAction)Enum.Parse(typeof(AddItemsToCheckAction),
                                        numberInParty + "");

                                log.Action = itemsToCheckAction.GetAttribute<DeviceInformationAttribute>().Value;
                            }

                            AddGratuityUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);
                            AddTaxUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);

                            auditLogSessionHeaders.Add(auditLogSessionHeader);

                            break;
                    }

                count += 1;
            }


            // After all parameters, check-level adjustment operations are read from the call's
            // result, using the working header whose session came from position 1.
            switch (deviceInformationAttribute.Description)
            {
                // The result holds a CheckId and an Adjustments list; each adjustment adds a row
                // whose action is Check followed by the reason's type, and gratuity and tax rows
                // follow each one.
                case nameof(IService.AddCheckAdjustment2):
                    if (data.WcfEvent.Result.Value is IEnumerable)
                    {
                        var temp = (Dictionary<string, object>)data.WcfEvent.Result.Value;
                        temp.TryGetValue("Adjustments", out var array);
                        temp.TryGetValue("CheckId", out var checkIdObject);

                        // The check id comes from the result, while the check number is read from
                        // the active session.
                        if (checkIdObject != null)
                        {
                            auditLogSessionHeader.CheckId = new Guid(checkIdObject + "");

                            var tempCheck = GetCheck(auditLogSessionHeader.SessionId, new Guid(checkIdObject + ""));

                            if (tempCheck != null)
                                auditLogSessionHeader.CheckNumber = tempCheck.CheckNumber;
                        }

                        // Without an Adjustments list only the check is set and no header is
                        // added.
                        if (array != null)
                            foreach (var series in ((IEnumerable)array).Cast<object>().ToList())
                            {
                                object tempAdjustmentReasonId;
                                var temp1 = (Dictionary<string, object>)series;

                                var adjustmentReasonInfo = "";
                                var adjustmentTypeInfo = "";
                                var description = "";

                                temp1.TryGetValue(nameof(OrderAdjustment.AdjustmentReasonId),
                                    out tempAdjustmentReasonId);
                                temp1.TryGetValue(nameof(OrderAdjustment.AdjustmentAmount), out var adjustmentAmount);
                                temp1.TryGetValue(nameof(OrderAdjustment.IsPercentage), out var isPercentage);
                                decimal adjustmentAmountDecimal = 0;

                                if (adjustmentAmount != null)
                                    decimal.TryParse(adjustmentAmount + "", out adjustmentAmountDecimal);

                                if (tempAdjustmentReasonId != null)
                                {
                                    var adjustmentReason = CacheManager
                                        .Instance.AdjustmentReasons.Where(ar =>
                                            ar.AdjustmentReasonId == new Guid(tempAdjustmentReasonId + ""))
                                        .FirstOrDefault();

                                    if (adjustmentReason != null)
                                    {
                                        adjustmentTypeInfo = adjustmentReason.AdjustmentType.ToString();
                                        adjustmentReasonInfo = adjustmentReason.Description;
                                    }
                                }

                                var isPercentageBool = false;

                                if (isPercentage != null)
                                    bool.TryParse(isPercentage + "", out isPercentageBool);

                                var action = string.Format("Check {0}", adjustmentTypeInfo);
                                decimal? actualAmount = null;

                                if (description == "")
                                {
                                    // Percentage adjustments show text like 10% Reason with no
                                    // amount; fixed ones show the reason alone and the negated
                                    // amount, so 5 gives -5.
                                    if (isPercentageBool)
                                    {
                                        description = string.Format("{0}% {1}", adjustmentAmountDecimal,
                                            adjustmentReasonInfo);
                                        actualAmount = null;
                                    }
                                    else
                                    {
                                        description = string.Format("{0}", adjustmentReasonInfo);
                                        actualAmount = adjustmentAmountDecimal * -1;
                                    }
                                }

                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = new Guid(data.UserId + ""),
                                    UserName = userName,
                                    Action = action,
                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = description,
                                    Amount = actualAmount
                                });

                                AddGratuityUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);
                                AddTaxUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);

                                auditLogSessionHeaders.Add(auditLogSessionHeader);
                            }
                    }

                    break;
                // Removal logs a single row without text or amount, then gratuity and tax rows,
                // whatever the Adjustments list holds, as long as the result is a collection.
                case nameof(IService.RemoveCheckAdjustment):
                    if (data.WcfEvent.Result.Value is IEnumerable)
                    {
                        var temp = (Dictionary<string, object>)data.WcfEvent.Result.Value;
                        temp.TryGetValue("Adjustments", out var removeCheckAdjustmentArray);
                        temp.TryGetValue("CheckId", out var removeCheckAdjustmentCheckIdObject);

                        if (removeCheckAdjustmentCheckIdObject != null)
                        {
                            auditLogSessionHeader.CheckId = new Guid(removeCheckAdjustmentCheckIdObject + "");

                            var tempCheck = GetCheck(auditLogSessionHeader.SessionId, new Guid(removeCheckAdjustmentCheckIdObject + ""));

                            if (tempCheck != null)
                                auditLogSessionHeader.CheckNumber = tempCheck.CheckNumber;
                        }

                        auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                        {
                            UserId = new Guid(data.UserId + ""),
                            UserName = userName,
                            Action = "Check Adjustment Removed",
                            DateTimeStamp = DateTime.Now.ToString("o")
                        });

                        AddGratuityUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);
                        AddTaxUpdatedLog(auditLogSessionHeader, new Guid(data.UserId + ""), userName);

                        auditLogSessionHeaders.Add(auditLogSessionHeader);
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns the first item with the id among the session's current order items, or null.
        /// </summary>
        private static OrderItem GetOrderItem(Guid sessionId, Guid orderItemId)
        {
            return SessionManager.CreateInstance()
                .RetrieveOrderItems(sessionId)
                .Where(x => x.OrderItemId == orderItemId)
                .FirstOrDefault();
        }

        /// <summary>
        /// Looks only at the session GetUserSession returns, unlike FindSessionBySessionId, which
        /// also searches parked, pre-order and all sessions; returns null when either the session
        /// or the check is missing.
        /// </summary>
        private static Check GetCheck(Guid sessionId, Guid checkId)
        {
            var session = SessionManager.CreateInstance().GetUserSession(sessionId);

            if (session == null)
                return null;

            var payloadCheck = session.GetCheckById(checkId);

            if (payloadCheck == null) return null;

            return payloadCheck;
        }

        /// <summary>
        /// Tries the active session, then parked, then pre-order, then a scan of
        /// GetAllSessions(true), returning the first hit or null; when an id is held in more than
        /// one store, the earlier source wins.
        /// </summary>
        private static UserSession FindSessionBySessionId(Guid sessionId)
        {
            UserSession userSession;
            var manager = SessionManager.CreateInstance();

            userSession = manager.GetUserSession(sessionId);

            if (userSession == null)
                userSession = manager.GetParkedUserSession(sessionId);

            if (userSession == null)
                userSession = manager.GetPreOrderSessionBySessionId(sessionId);

            if (userSession == null)
                userSession = manager.GetAllSessions(true)?.Where(s => s.SessionId == sessionId).FirstOrDefault();

            return userSession;
        }

        /// <summary>
        /// Searches the session's own payments first, then the read-only payment lists of all its
        /// reference checks, and returns null when neither holds the id.
        /// </summary>
        private static Payment GetPaymentFromUserSessionIncludingReferenceChecks(Guid sessionId, Guid paymentId)
        {
            var userSession = FindSessionBySessionId(sessionId);

            var payment = userSession.RetrievePayment(paymentId);

            if (payment != null)
                return payment;

            payment = userSession.ReferenceChecks.SelectMany(c => c.GetReadOnlyPaymentList())
                .Where(p => p.PaymentId == paymentId).FirstOrDefault();

            if (payment != null) return payment;

            return null;
        }

        /// <summary>
        /// Appends one Tax Updated row per tax with a positive owed total and then a Total Tax row,
        /// all read from the check in the active session. Nothing is added when the header has no
        /// check or the check is not found.
        /// </summary>
        private void AddTaxUpdatedLog(AuditLogSessionHeader auditLogSessionHeader, Guid userId, string userName)
        {
            var sessionId = auditLogSessionHeader.SessionId;

            if (auditLogSessionHeader.CheckId != null)
            {
                var check = GetCheck(auditLogSessionHeader.SessionId,
                    (Guid)auditLogSessionHeader.CheckId);

                if (check == null) return;

                // Tax ids are gathered from check taxes and gratuity taxes, merged into one list
                // and made distinct, so a tax that applies to both gets a single row.
                var tempDistinctIncludedTaxes = check.Taxes?.Select(ct => ct.TaxId).Distinct().ToList();

                var tempDistinctIncludedGratuityTaxes = check.CheckGratuities
                    ?.SelectMany(cg => cg.CheckGratuityTaxes).Select(t => t.TaxId).Distinct().ToList();

                var tempDistinctTaxesAll = tempDistinctIncludedTaxes;
                tempDistinctTaxesAll.AddRange(tempDistinctIncludedGratuityTaxes);

                var taxesList = tempDistinctTaxesAll.Distinct();

                if ((check != null) && taxesList != null && taxesList.Any())
                {
                    foreach (var taxId in taxesList)
                    {
                        // For each tax, check tax Owed and gratuity tax Owed are summed: 1.20 and
                        // 0.30 give a row of 1.50, named from the cached tax's DisplayName. A
                        // total of 0 or less gets no row.
                        var nonTipTaxOwed = check.Taxes.Where(ct => ct.TaxId == taxId).Sum(ct => ct.Owed);
                        var tipTaxOwed = check.CheckGratuities.SelectMany(cg => cg.CheckGratuityTaxes)
                            .Where(t => t.TaxId == taxId).Sum(cg => cg.Owed);

                        {
                            if (nonTipTaxOwed + tipTaxOwed > 0)
                            {
                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = userId,
                                    UserName = userName,
                                    Action = "Tax Updated",
                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = _cacheManager.CALSAVOJson.CacheData.Taxes
                                        .Where(t => t.TaxId == taxId).FirstOrDefault()
                                        ?.DisplayName,
                                    Amount = nonTipTaxOwed + tipTaxOwed
                                });
                            }
                        }
                    }

                    // The total row is added even when it is 0 and sums every tax regardless of
                    // the per-tax filter: taxes owing 1.50 and 0 give 1.50.
                    var totalOwed = check.Taxes.Sum(ct => ct.Owed);
                    var totalOwedTip = check.CheckGratuities.SelectMany(oi => oi.CheckGratuityTaxes).Sum(oi => oi.Owed);

                    {
                        auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                        {
                            UserId = userId,
                            UserName = userName,
                            Action = "Tax Updated",
                            DateTimeStamp = DateTime.Now.ToString("o"),
                            Information = "Total Tax",
                            Amount = totalOwed + totalOwedTip
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Appends Gratuity Updated rows for the check in the active session: one per gratuity with
        /// a positive amount, then Total Gratuity. Nothing is added without a check id, a found
        /// check or any gratuities.
        /// </summary>
        private void AddGratuityUpdatedLog(AuditLogSessionHeader auditLogSessionHeader, Guid userId,
            string userName)
        {
            var sessionId = auditLogSessionHeader.SessionId;

            if (auditLogSessionHeader.CheckId != null)
            {
                var check = GetCheck(auditLogSessionHeader.SessionId,
                    (Guid)auditLogSessionHeader.CheckId);

                if ((check != null) && check.CheckGratuities.Any())
                {
                    var distinctGratuities = check.CheckGratuities.Distinct().ToList();

                    if ((distinctGratuities != null) && distinctGratuities.Any())
                    {
                        foreach (var gratuity in distinctGratuities)
                        {
                            // Amounts are summed over all gratuities sharing the CheckGratuityId,
                            // so a single gratuity named Service of 5.40 gives one row of 5.40.
                            var gratuityAmount = check.CheckGratuities.Where(cg =>
                                cg.CheckGratuityId == gratuity.CheckGratuityId).Sum(cg => cg.GratuityAmount);

                            if (gratuityAmount > 0)
                                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                                {
                                    UserId = userId,
                                    UserName = userName,
                                    Action = "Gratuity Updated",
                                    DateTimeStamp = DateTime.Now.ToString("o"),
                                    Information = gratuity.Name,
                                    Amount = gratuityAmount
                                });
                        }

                        // The total row always follows, even when every amount is 0: gratuities of
                        // 5.40 and 2.00 give 7.40.
                        var totalGratuityAmount =
                            check.CheckGratuities.Sum(cg => cg.GratuityAmount);

                        auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                        {
                            UserId = userId,
                            UserName = userName,
                            Action = "Gratuity Updated",
                            DateTimeStamp = DateTime.Now.ToString("o"),
                            Information = "Total Gratuity",
                            Amount = check.CheckGratuities.Sum(cg => cg.GratuityAmount)
                        });
                    }
                }
            }
        }
    }
}
