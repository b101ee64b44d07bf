/*
 * Turns adjustment-related messages into customer display calls. It loads the XML payload and
 * takes the first element under /RenrotecMessage/Payload/Source as the transaction. Its
 * OrderAdjustment and OrderItem children are deserialized from JSON text, and the transaction
 * element's name picks the display method. The session for the message's SessionId supplies
 * current check and item state, which decides whether added items and gratuities are shown.
 * Transaction names not listed in the switch are ignored.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.SessionManagement;

namespace CyvoFen.OrderEntry.CustomerDisplay.MessageHandling
{
    public class AdjustmentMessageHandler : IMessageHandler
    {
        private readonly ISessionManager _sessionManager;

        public AdjustmentMessageHandler(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }
        public void DeserializePayloadAndDisplay(RenrotecMessage message, ICustomerDisplay display)
        {
            var session = _sessionManager.GetUserSession(message.SessionId);
            var xdoc = XDocument.Load(new StringReader(message.Payload));
            // The absolute path requires the root element to be named RenrotecMessage. Only the
            // first element under Source is read as the transaction, and its direct children carry
            // the JSON items.
            var xtransaction = xdoc.XPathSelectElement("/RenrotecMessage/Payload/Source")?.Elements()?.FirstOrDefault();
            var xitems = xtransaction?.Elements();

            var adjustments = DeserializeAdjustments(xitems);
            var orderItems = DeserializeOrderItem(xitems);

            switch(xtransaction?.Name?.LocalName)
            {
                case "ItemAdjustmentAdded":
                    display.ShowAdjustmentsApplied(session, orderItems, adjustments);
                    break;
                case "ItemAdjustmentRemoved":
                    display.ShowAdjustmentsRemoved(session, orderItems, adjustments);
                    break;
                case "CheckItemsAdded":
                    // Matches the last deserialized item to the session's items by OrderItemId, so
                    // the display receives the session's copy rather than the message copy.
                    var orderItem = session?.GetAllOrderItems()?.FirstOrDefault(o => o.OrderItemId == orderItems?.Last().OrderItemId);
                    // Displays whose class name starts with Delphi always get the call, even with
                    // a null item. Other displays get it only when the item was found in the
                    // session and is either not a Sales order type or is a child item.
                    if((display.GetType()?.Name?.StartsWith("Delphi") ?? false) || orderItem != null && orderItem != null && (orderItem.OrderType != OrderType.Sales || orderItem.IsChildItem))
                    {
                        display.ShowAddedItem(session, orderItem);
                    }
                    break;
                case "GratuityUpdated":
                    // The first child element is read as a CheckGratuity. Whether that gratuity
                    // still exists on its check in the session decides between added and removed.
                    var gratuity = DeserializeObject<CheckGratuity>(xitems?.FirstOrDefault());
                    Check check = session?.Checks?.FirstOrDefault(c => c.CheckId == gratuity.CheckId);
                    // A null result compares unequal to true. So when no session check has the
                    // gratuity's CheckId, the gratuity is shown as removed.
                    if (check?.CheckGratuities.Any(g => g.CheckGratuityId == gratuity.CheckGratuityId) == true)
                    { 
                        display.ShowGratuityAdded(session, gratuity);
                    }
                    else
                    {
                        display.ShowGratuityRemoved(session, gratuity);
                    }
                    break;
                case "CheckItemsUpdated":
                    display.ShowPayment(session, null, null);
                    break;
            }
        }

        /// <summary>
        /// The element's text is the JSON body, decoded as UTF-8.
        /// </summary>
        private T DeserializeObject<T>(XElement xitem)
        {
            return JsonSerializationUtility.DeserializeObject<T>(System.Text.Encoding.UTF8,
                xitem.Value);
        }

        /// <summary>
        /// Keeps only children named OrderAdjustment, in document order. Sibling OrderItem elements
        /// are skipped here and picked up by DeserializeOrderItem.
        /// </summary>
        private IEnumerable<OrderAdjustment> DeserializeAdjustments(IEnumerable<XElement> xadjustments)
        {
            var orderItemAdjustments = new List<OrderAdjustment>();

            foreach (var xAdjustment in xadjustments)
            {
                if (xAdjustment.Name.LocalName == "OrderAdjustment")
                {

                    orderItemAdjustments.Add(JsonSerializationUtility.DeserializeObject<OrderAdjustment>(System.Text.Encoding.UTF8,
                        xAdjustment.Value));
                }
            }

            return orderItemAdjustments;
        }

        /// <summary>
        /// Same name filter as DeserializeAdjustments, but for OrderItem children. The result is an
        /// empty list when the transaction has none.
        /// </summary>
        private IEnumerable<OrderItem> DeserializeOrderItem(IEnumerable<XElement> xorderItems)
        {
            var orderItems = new List<OrderItem>();

            foreach (var xorderItem in xorderItems)
            {
                if (xorderItem.Name.LocalName == "OrderItem")
                {
                    orderItems.Add(JsonSerializationUtility.DeserializeObject<OrderItem>(System.Text.Encoding.UTF8,
                        xorderItem.Value));
                }
            }

            return orderItems;
        }
    }
}
