/*
 * Keeps discounted items out of the kitchen and hands the collected routing data to asynchronous
 * kitchen printing. AddItem filters items before the base class records them, Send passes on what
 * was recorded, and Open and Close do nothing.
 */
using System;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.KitchenEngine.Transaction;
using Renrotec.PrintEngine;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.OrderItems;
using CyvoFen.Core.DTO;
using Renrotec.DAL.DTO;
using CyvoFen.Core.DTO.Data;

namespace Renrotec.KitchenEngine.Internal {
    public class CustomKitchenTransaction : BaseCustomKitchenTransaction {
        private bool NotifyStationsEnabled { get; set; }

        public CustomKitchenTransaction(OrderType orderType, KitchenCheck c, KitchenOutputConfiguration outputConfiguration, OrderEntryConfiguration configuration) : base(orderType, c, outputConfiguration, configuration) {
        }

        public override void AddItem( OrderItem oi ) {
            // The query is deferred, so it reads the cached adjustment reasons again each time
            // Contains runs below.
            var doNotSendAdjustmentReasonIds = from ar in CacheManager.Instance.AdjustmentReasons where ar.AdjustmentType == AdjustmentType.Discount select ar.AdjustmentReasonId;

            // An item with no adjustments passes this test and is added.
            if( !oi.OrderItemAdjustments.Any( oia => doNotSendAdjustmentReasonIds.Contains( oia.AdjustmentReasonId ) ) ) {
                base.AddItem( oi );
            }
        }

        public override void Send() {
            // ToDictionary builds new dictionaries, so the send gets its own collections rather
            // than the transaction's.
            KitchenPrinting.SendAsync(
                PrintedRoutedMenuItems.ToDictionary( entry => entry.Key, entry => entry.Value ),
                Check,
                OutputConfiguration,
                PrintedRoutedMenuItemComponents.ToDictionary( entry => entry.Key, entry => entry.Value )
            );
        }

        public override void Open() {
        }

        public override void Close() {
        }
    }
}
