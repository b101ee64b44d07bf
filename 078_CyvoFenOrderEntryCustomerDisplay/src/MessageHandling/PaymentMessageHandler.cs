/*
 * Shows an approved payment on displays whose class name does not start with Delphi. It reads the
 * PaymentId attribute of the first Payload element, looks that payment up in the session, and
 * passes it with its check to the display.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.SessionManagement;

using CyvoFen.OrderEntry.CustomerDisplay.Epson;

using Decimal = System.Decimal;

namespace CyvoFen.OrderEntry.CustomerDisplay.MessageHandling
{
    public class PaymentMessageHandler : IMessageHandler
    {
        private readonly ISessionManager _sessionManager;

        public PaymentMessageHandler(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        public void DeserializePayloadAndDisplay(RenrotecMessage message, ICustomerDisplay display)
        {
            var session = _sessionManager.GetUserSession(message.SessionId);
            var xdoc = XDocument.Load(new StringReader(message.Payload));

            var xpayload = xdoc.Descendants(XName.Get("Payload"))?.FirstOrDefault();
            var xPaymentResult = xpayload?.Elements()?.FirstOrDefault();
            // The attribute must hold a GUID string. The Guid constructor throws when it is
            // missing or malformed.
            var paymentId = new Guid(xpayload?.Attribute(XName.Get("PaymentId"))?.Value);


            // A result element whose name does not start with Gift stops here unless its text is
            // exactly Approved. Gift results and a missing result element go on to display.
            if(xPaymentResult != null && xPaymentResult.Name?.LocalName?.StartsWith("Gift") == false && xPaymentResult?.Value != "Approved")
            {
                return;
            }

            var payment = session?.GetPayment(paymentId);

            if(display.GetType()?.Name?.StartsWith("Delphi") == false)
            {
                display.ShowPayment(session, session?.GetCheckById(payment?.CheckId ?? Guid.Empty), payment);
            }
        }
    }
}
