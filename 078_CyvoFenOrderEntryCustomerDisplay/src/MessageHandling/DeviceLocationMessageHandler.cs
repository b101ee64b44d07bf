/*
 * Handles attach, detach and order start/end messages, acting only for displays whose class name
 * starts with Delphi. Other displays ignore these messages. It parses the payload XML, reads every
 * descendant of the first element under Payload/Source as a JSON OrderItem, and loads the session
 * named by the message's SessionId. Attached shows the session's latest item, not an item taken
 * from the payload.
 */
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Messages;
using Renrotec.Common.Utilities;
using Renrotec.Common.Session;
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.SessionManagement;

namespace CyvoFen.OrderEntry.CustomerDisplay.MessageHandling
{
    public class DeviceLocationMessageHandler : IMessageHandler
    {
        private readonly ISessionManager _sessionManager;

        public DeviceLocationMessageHandler(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        public void DeserializePayloadAndDisplay(RenrotecMessage message, ICustomerDisplay display)
        {
            var xdoc = XDocument.Load(new StringReader(message.Payload));
            // The path is relative to the document root, so it selects the RenrotecMessage root
            // element itself.
            var xparent = xdoc.XPathSelectElement("RenrotecMessage/Payload/Source");
            var xtransaction = xparent?.Elements()?.FirstOrDefault();
            // Descendants includes nested elements at every depth, and GetOrderItems parses each
            // one's text as JSON.
            var xitems = xtransaction?.Descendants();
            GetOrderItems(xitems);
            var session = _sessionManager.GetUserSession(message.SessionId);

            
            // Prefers the last item of the open order. With no order, or an order without items,
            // it falls back to the master check's last item, and yields null when neither has one.
            var orderItem = session?.Order?.OrderItems?.LastOrDefault() ?? session?.MasterCheck?.OrderItems?.LastOrDefault();
            // A missing transaction, or any name other than the four cases, does nothing.
            switch(xtransaction?.Name?.LocalName)
            {
                case "Attached":
                    if(display.GetType()?.Name?.StartsWith("Delphi") ?? false)
                    {
                        display.ShowAddedItem(session, orderItem);
                    }
                    break;
                case "Detached":
                    if(display.GetType()?.Name?.StartsWith("Delphi") ?? false)
                    {
                        display.ClearScreen();
                    }
                    break;
                case "StartOrder":
                    if(display.GetType()?.Name?.StartsWith("Delphi") ?? false)
                    {
                        display.StartNewOrder();
                    }
                    break;
                case "EndOrder":
                    if(display.GetType()?.Name?.StartsWith("Delphi") ?? false)
                    {
                        display.EndOrder();
                    }
                    break;
            }
        }

 
        /// <summary>
        /// Has no element-name filter, so every element passed in must hold JSON text for an
        /// OrderItem.
        /// </summary>
        private IEnumerable<OrderItem> GetOrderItems(IEnumerable<XElement> xorderItems)
        {
            var orderItems = new List<OrderItem>();

            foreach (var xorderItem in xorderItems)
            {
                var orderItem = JsonSerializationUtility.DeserializeObject<OrderItem>(System.Text.Encoding.UTF8,
                    xorderItem.Value);
                orderItems.Add(orderItem);
            }
            return orderItems;
        }
    }
}
