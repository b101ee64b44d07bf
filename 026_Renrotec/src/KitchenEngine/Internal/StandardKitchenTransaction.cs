/*
 * Routes order items to the kitchen, skipping any item that carries an adjustment whose reason is
 * of the do-not-send type. It then passes the routed items and components, with the check and
 * output configuration, to KitchenPrinting for asynchronous sending.
 */
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.KitchenEngine.Transaction;
using CyvoFen.Core.DTO.Data;

namespace Renrotec.KitchenEngine.Internal
{
    public class StandardKitchenTransaction : BaseKitchenTransaction
    {
        public StandardKitchenTransaction()
        {
            
        }
        public StandardKitchenTransaction(OrderType orderType, KitchenCheck c, KitchenOutputConfiguration outputConfiguration, OrderEntryConfiguration configuration) : base(orderType, c, outputConfiguration, configuration)
        {
        }

        public override void AddItem(OrderItem oi)
        {
            var doNotSendAdjustmentReasonIds = CacheManager.Instance.AdjustmentReasons.Where(ar => ar.AdjustmentType == AdjustmentType.DoNotSend).Select(ar => ar.AdjustmentReasonId);
            // One do-not-send adjustment is enough to drop the whole item; an item with no
            // adjustments always passes to the base class.
            if (!oi.OrderItemAdjustments.Any(oia => doNotSendAdjustmentReasonIds.Contains(oia.AdjustmentReasonId)))
            {
                base.AddItem(oi);
            }
        }
        public override void Send()
        {
            // ToDictionary hands over new dictionaries, so entries added to or removed from the
            // routed collections later do not change what this send received.
            KitchenPrinting.SendAsync(PrintedRoutedMenuItems.ToDictionary(entry => entry.Key, entry => entry.Value), Check, OutputConfiguration, PrintedRoutedMenuItemComponents.ToDictionary(entry => entry.Key, entry => entry.Value));
        }

        /// <summary>
        /// Opening and closing need no extra steps for this transaction type.
        /// </summary>
        public override void Open()
        {
        }

        public override void Close()
        {
        }
    }
}
