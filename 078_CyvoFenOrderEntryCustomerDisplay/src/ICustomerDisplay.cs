/*
 * Defines what order entry calls on a guest-facing display. The calls cover clearing it, showing
 * free text, starting and ending an order, reporting item, adjustment, gratuity and payment
 * changes for the current session, and reporting the device type. DisplayText is the only
 * asynchronous member, and the rest return nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;

namespace CyvoFen.OrderEntry.CustomerDisplay
{
    /// <summary>
    /// A display facing the guest, showing the order as it changes.
    /// </summary>
    public interface ICustomerDisplay
    {
        void ClearScreen();

        Task DisplayText(string text);

        void ShowAddedItem(UserSession session, OrderItem item);

        void ShowAddedItems(UserSession session);

        void ShowRemovedItems(UserSession session, IEnumerable<OrderItem> items);

        void ShowUpdatedItems(UserSession session, IEnumerable<OrderItem> items);

        void ShowAdjustmentsApplied(UserSession session, IEnumerable<OrderItem> orderItems, IEnumerable<OrderAdjustment> adjustments);

        void ShowAdjustmentsRemoved(UserSession session, IEnumerable<OrderItem> orderItems, IEnumerable<OrderAdjustment> adjustments);

        void ShowGratuityAdded(UserSession session, CheckGratuity gratuity);

        void ShowGratuityRemoved(UserSession session, CheckGratuity gratuity);

        void ShowPayment(UserSession session, Check check, Payment payment);

        void StartNewOrder();

        void EndOrder();

        /// <summary>
        /// The implementations shown return the DeviceType of the display record they were built
        /// from.
        /// </summary>
        int GetDeviceType();
    }
}
