using System;

namespace Renrotec.Common.Events
{
    public delegate void CheckChangedEventHandler(object sender, CheckChangedEventArgs e);

    [Serializable]
    public enum CheckChangedEventType : byte
    {
        CheckItemsAdded = 0,
        CheckItemsRemoved = 1,
        ItemAdjustmentAdded = 2,
        ItemAdjustmentRemoved = 3,
        CheckAdjustmentAdded = 4,
        CheckAdjustmentRemoved = 5,
        PaymentReceived = 6,
        CheckClosed = 7,
        ParkedCheckRetrieved = 8,
        CheckAdded = 9,
        CheckRemoved = 10,
        CheckItemsUpdated = 11,
        GratuityUpdated = 12,
        TipAdjusted = 13,
        CheckLocked = 14,
        CheckUnlocked = 15,
        /// <summary>
        /// Members from here take implicit values counting on from 15, so AddGratuity is 16 and
        /// UpdateCheck is 36; inserting a member above any of them shifts every later value.
        /// </summary>
        AddGratuity,
        AdjustmentDetailsUpdated,
        BatchAmended,
        CheckLinked,
        ChecksCalculated,
        ChecksOrdered,
        ClearGratuities,
        ComboAdded,
        DeleteCheck,
        GratuityChanged,
        GratuityRemoved,
        ItemAdded,
        ItemDataChanged,
        LockCheck,
        LockPayment,
        NewItemSubmitedForPrep,
        OrderItemAdjusted,
        OrderItemAdjustmentAdded,
        OrderItemAdjustmentsRemoved,
        QueueCheck,
        UpdateCheck,
    }
}
