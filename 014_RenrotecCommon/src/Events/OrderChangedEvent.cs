using System;

namespace Renrotec.Common.Events
{
    [Serializable]
    public enum OrderChangedEventType : byte
    {
        OrderUpdate,
        ItemsAdded,
        /// <summary>
        /// ItemsRemoved keeps its slot as value 2 so every later member keeps its number; the
        /// attribute points callers to OrderItemsRemoved, which is value 6.
        /// </summary>
        [Obsolete("Use OrderItemsRemoved")]
        ItemsRemoved,
        OrderCancelled,
        ItemsExpedited,
        ItemsUnexpedited,
        OrderItemsRemoved,
        ItemAdjustmentAdded,
        ItemAdjustmentRemoved,
        Added,
        AdjustmentDetailsUpdated,
        OrderCalculated,
        OrderItemAdjusted,
        OrderItemAdjustmentsRemoved,
        OrderItemRemoved,
        OrderItemsAdded,
        OrderItemsSelected,
        OrderItemsSelectionCleared,
        OrderRecallItem,
        ProductsOrdered,
        UpdateLines,
        Updated,
    }

    public delegate void OrderCancelledEventHandler(object sender, OrderCancelledEventArgs e);

    public delegate void OrderChangedEventHandler(object sender, OrderChangedEventArgs e);
}
