/*
 * Describes one line of an order: which menu item, category, menu, area and day part it came from,
 * how it was priced and taxed, who ordered and submitted it, and how the kitchen should handle it.
 * Lines can nest through ParentOrderItemId, and each carries its components, serving options,
 * adjustments, taxes and an optional gift card transaction.
 */
using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards;
using CyvoFen.Reporting.BI.DTO.Sales.Orders;

namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    public interface IOrderItem
    {
        /// <summary>
        /// Null for a top-level line; otherwise the OrderItemId of the line this one hangs under.
        /// </summary>
        [DataMember]
        Guid? ParentOrderItemId { get; set; }

        [DataMember]
        Guid OrderItemId { get; set; }

        [DataMember]
        Guid MenuItemCategoryId { get; set; }

        [DataMember]
        Guid MenuItemId { get; set; }

        [DataMember]
        Guid AreaId { get; set; }

        [DataMember]
        Guid DayPartId { get; set; }

        [DataMember]
        Guid MenuId { get; set; }

        [DataMember]
        MenuItemType MenuItemType { get; set; }

        [DataMember]
        string GuestName { get; set; }

        [DataMember]
        OrderType OrderType { get; set; }

        [DataMember]
        OrderTransactionType TransactionType { get; set; }

        [DataMember]
        KitchenPriority KitchenPriorityLevel { get; set; }

        [DataMember]
        ExpediteDetails ExpediteDetails { get; set; }

        [DataMember]
        string DisplayName { get; set; }

        /// <summary>
        /// The five price fields are set independently; nothing here derives AdjustedPrice,
        /// TaxablePrice or ExtendedPrice from BasePrice or Quantity.
        /// </summary>
        [DataMember]
        decimal BasePrice { get; set; }

        [DataMember]
        decimal Price { get; set; }

        [DataMember]
        decimal AdjustedPrice { get; set; }

        [DataMember]
        decimal TaxablePrice { get; set; }

        [DataMember]
        decimal ExtendedPrice { get; set; }

        [DataMember]
        decimal? MiscItemAmount { get; set; }

        [DataMember]
        decimal Tax { get; set; }

        [DataMember]
        bool IsTaxable { get; set; }

        [DataMember]
        int NumberOfPlacements { get; set; }

        /// <summary>
        /// Decimal rather than int, so fractional quantities such as 0.5 can be held; CoverCount is
        /// decimal too.
        /// </summary>
        [DataMember]
        decimal Quantity { get; set; }

        [DataMember]
        bool IsRefill { get; set; }

        [DataMember]
        List<OrderItemComponent> Components { get; set; }

        [DataMember]
        List<OrderItemServingOption> ServingOptions { get; set; }

        /// <summary>
        /// Nullable ids, null when the line has no original menu item, favorite or pricing override
        /// to point to.
        /// </summary>
        [DataMember]
        Guid? OriginalMenuItemId { get; set; }

        [DataMember]
        Guid? FavoriteMenuItemId { get; set; }

        [DataMember]
        Guid? PricingOverrideId { get; set; }

        [DataMember]
        GiftCardTransaction GiftCardTransaction { get; set; }

        [DataMember]
        List<OrderAdjustment> OrderItemAdjustments { get; set; }

        [DataMember]
        int PrintCount { get; set; }

        [DataMember]
        bool IsZeroValue { get; set; }

        [DataMember]
        Guid OwnerId { get; set; }

        /// <summary>
        /// OrderedBy, SubmittedBy and SentForPrepOn are nullable, while OwnerId always has a value.
        /// </summary>
        [DataMember]
        Guid? OrderedBy { get; set; }

        [DataMember]
        Guid? SubmittedBy { get; set; }

        [DataMember]
        DateTimeOffset? SentForPrepOn { get; set; }

        [DataMember]
        List<OrderItemTax> Taxes { get; set; }

        [DataMember]
        int? ExternalCode { get; set; }

        [DataMember]
        string ButtonLabel { get; set; }

        [DataMember]
        decimal CoverCount { get; set; }
    }
}
