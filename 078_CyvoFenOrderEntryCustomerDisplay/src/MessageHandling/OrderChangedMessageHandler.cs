/*
 * Maps order-change messages to display calls. The first element under Payload/Source names the
 * change, every descendant of it is read as a JSON OrderItem, and the adjustments carried on those
 * items are gathered into one list. For ItemsAdded, the session for the message's SessionId
 * supplies the stored item. The other cases pass the deserialized items straight to the display.
 * Unrecognized change names do nothing.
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
    public class OrderChangedMessageHandler : IMessageHandler
    {
        private readonly ISessionManager _sessionManager;

        public OrderChangedMessageHandler(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        public void DeserializePayloadAndDisplay(RenrotecMessage message, ICustomerDisplay display)
        {
            var session = _sessionManager.GetUserSession(message.SessionId);
            var xdoc = XDocument.Load(new StringReader(message.Payload));
            var xtransaction = xdoc.XPathSelectElement("RenrotecMessage/Payload/Source")?.Elements()?.FirstOrDefault();
            var xitems = xtransaction?.Descendants();
            var orderItems = GetOrderItems(xitems);
            var orderItemAdjustments = GetOrderItemAdjustments(orderItems);
            switch(xtransaction?.Name?.LocalName)
            {
                case "ItemsAdded":
                    // Looks up the first payload item in the open order by OrderItemId, so the
                    // display gets the session's copy of it.
                    var orderItem = session?.Order?.OrderItems?.FirstOrDefault(o => o.OrderItemId == orderItems?.FirstOrDefault()?.OrderItemId);
                    // Returns without showing when the item was found and is either a CheckDefault
                    // menu item, or is not a Sales order type on a non-Delphi display. For
                    // example, a non-Sales item is skipped on other displays but shown on a Delphi
                    // display. An item missing from the order still reaches ShowAddedItem as null.
                    if (orderItem != null &&
                        (!(display.GetType()?.Name?.StartsWith("Delphi") ?? false) && orderItem.OrderType != OrderType.Sales ||
                        orderItem.MenuItemType == MenuItemType.CheckDefault))
                    {
                        return;
                    }
                    display.ShowAddedItem(session, orderItem);
                    break;
                case "OrderUpdate":
                    display.ShowUpdatedItems(session, orderItems);
                    break;
                case "ItemAdjustmentAdded":
                    display.ShowAdjustmentsApplied(session, orderItems, orderItemAdjustments);
                    break;
                case "ItemAdjustmentRemoved":
                    display.ShowAdjustmentsRemoved(session, orderItems, orderItemAdjustments);
                    break;
                // Both names lead to the same removal display.
                case "ItemsRemoved":
                case "OrderItemsRemoved":
                    display.ShowRemovedItems(session, orderItems);
                    break;
            }
        }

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

        /// <summary>
        /// Flattens each item's adjustments into one list in item order, skipping null items.
        /// </summary>
        private IEnumerable<OrderAdjustment> GetOrderItemAdjustments(IEnumerable<OrderItem> orderItems)
        {
            var adjustments = new List<OrderAdjustment>();

            foreach (var orderItem in orderItems)
            {
                if (orderItem != null && orderItem.OrderItemAdjustments.Any())
                {
                    adjustments.AddRange(orderItem.OrderItemAdjustments);
                }
            }

            return adjustments;
        }
    }
}
