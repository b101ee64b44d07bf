/*
 * Handles the "checks/addpaymentreceipt" request, which sends a receipt for one payment on a check
 * and records it on that payment. Handle checks that a check ID is present, loads the check
 * through its session and finds the payment. The receipt is then emailed or printed depending on
 * its destination type. A successful print also triggers RequestPrintedReceiptSDS, which publishes
 * a printed-receipt message and sends a message for the check's location. The receipt is stored on
 * the payment, and the payment is written back to the session, even for destination types that
 * have no case in the switch.
 */
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Mapper.ApplicationMessage;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SDSEngine.SDSManagement;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckAddPaymentReceiptHandler : IWebOrderHandler<WebOrderingAddPaymentReceiptResponse>
    {
        private const string HandlerType = "checks/addpaymentreceipt";
        private readonly ISessionManager _sessionManager;
        private readonly IPrintEngineManager _printEngineManager;
        private readonly ICacheManager _cacheManager;

        public CheckAddPaymentReceiptHandler(ISessionManager sessionManager, IPrintEngineManager printEngineManager, ICacheManager cacheManager)
        {
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _printEngineManager = printEngineManager.ThrowIfNull(nameof(printEngineManager));
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
        }

        /// <summary>
        /// Logging and auditing are both off for receipt requests.
        /// </summary>
        public bool IsLoggable
        {
            get { return false; }
        }

        public bool AuditLogEnabled
        {
            get { return false; }
        }
        public string Type
        {
            get { return HandlerType; }
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingAddPaymentReceiptResponse Handle(JToken token)
        {
            // get request data
            WebOrderingAddPaymentReceiptRequest addReceiptRequest = token?.ToObject<WebOrderingAddPaymentReceiptRequest>();

            // A missing request body and an empty check ID are rejected the same way, before any
            // session lookup.
            if (addReceiptRequest == null || addReceiptRequest.Receipt.CheckId == Guid.Empty)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_check);
            }

            // get check
            UserSession userSession = _sessionManager.GetAndValidateCheckSession(addReceiptRequest.Receipt.CheckId);
            
            var check = userSession.GetCheckById(addReceiptRequest.Receipt.CheckId);
            
            // find payment
            Payment payment = check.GetPaymentById(addReceiptRequest.Receipt.PaymentId);
            // The payment must belong to the requested check; an unknown PaymentId stops the
            // request before anything is sent.
            if (payment == null)
            {
                throw new InvalidOperationException(CommonResource.webordering_payments_null_or_empty);
            }

            switch (addReceiptRequest.Receipt.DestinationType)
            {
                case ReceiptDestinationType.Email:
                    // validate
                    if (!(addReceiptRequest.Receipt.EmailAddress?.Any() ?? false))
                    {
                        throw new InvalidOperationException(CommonResource.faultreason_EmailAddressRequired);
                    }

                    // email receipt
                    _printEngineManager.EmailReceipt(userSession, userSession.DeviceId, addReceiptRequest.Receipt, true, Guid.Empty);
                    break;

                case ReceiptDestinationType.Printer:
                    // The follow-up message is sent only when the print engine reports that
                    // printing succeeded.
                    if (_printEngineManager.PrintPaymentReceipt(userSession, userSession.DeviceId,
                        addReceiptRequest.Receipt, true, Guid.Empty))
                    {
                        RequestPrintedReceiptSDS(ApplicationMessageCode.ReceiptPrint, userSession.SessionId,
                            userSession.DeviceId, userSession.LocationId, check.CheckId, check.SubTotal);
                    }
                    break;
            }


            // This runs after delivery, so if emailing or printing throws, the receipt is not
            // recorded on the payment.
            payment.ReceiptInfo = addReceiptRequest.Receipt;
            userSession.UpdatePayment(payment);

            return new WebOrderingAddPaymentReceiptResponse()
            {
                Receipt = addReceiptRequest.Receipt,
                Succeeded = true
            };
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return this.Handle(token);
        }


        public WOAPIResponse Handle()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Called here only with ReceiptPrint, so functionType stays "RequestReceipt". The
        /// printed-receipt message is published outside the try block, so it goes out even when the
        /// location is not in the cache, and its exceptions are not rewrapped.
        /// </summary>
        private void RequestPrintedReceiptSDS(ApplicationMessageCode code, Guid sessionId, Guid deviceId, Guid locationId, Guid checkId,decimal checkSubTotal)
        {
            var functionType = "RequestReceipt";
            if (code == ApplicationMessageCode.GiftCardReceiptPrint)
            {
                functionType = "RequestGiftCardReceipt";
            }
            var location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == locationId);
            _printEngineManager.PublishPrintedReceiptMessage(sessionId, deviceId, functionType,
                new List<Guid>() { checkId });

            try
            {
                var applicationMessage = new ApplicationMessageDal().SelectByApplicationByMessageCode(code);

                // With no cached location, nothing is sent, because the table number and area code
                // both come from the location.
                if (location != null)
                {
                    var areaExternalCode = new LocationDal().GetAreaExternalCodeForLocation(location.LocationId);

                    // Uses the configured application message with the check subtotal when one
                    // exists for the code. Otherwise it falls back to sending the code's name as
                    // both text values.
                    if (applicationMessage != null)
                    {
                        Manager.Send(applicationMessage, location.TableNumber, checkSubTotal,areaExternalCode);
                    }
                    else
                    {
                        Manager.Send(code.ToString(), code.ToString(), location.TableNumber, areaExternalCode);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is rethrown as InvalidOperationException carrying only the original
                // message.
                throw new InvalidOperationException(e.Message);
            }
        }
    }
}
