namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using CyvoFen.Reporting.BI.DTO.Interface;
    using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
    using CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards;
    using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;
    using CyvoFen.Reporting.BI.DTO.Sales.Orders;

    /// <summary>
    /// Implementation of the IOrderItem interface.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OrderItem : ITaxable, IOrderItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderItem"/> class.
        /// </summary>
        public OrderItem(  )
        {
            // The constructor starts every collection empty so callers can add to it without a
            // null check. DataContractSerializer does not run constructors when it deserializes,
            // though. After a round trip through a data contract, any collection missing from the
            // payload comes back null rather than empty, so consumers of deserialized items should
            // still guard against null.
            this.Components = new List<OrderItemComponent>();
            // Serving options attached to the item as a whole. Each component carries its own
            // serving options in MenuItemComponentServingOptions.
            this.ServingOptions = new List<OrderItemServingOption>();
            // Starts empty, so an item with no adjustments serializes as an empty list rather than
            // null.
            this.OrderItemAdjustments = new List<OrderAdjustment>();
            // Per-item tax lines. Each entry keeps Tax, Forgiven and Owed separately, so the
            // item's Tax property and the sum of these entries are two independent values that
            // this class never reconciles.
            this.Taxes = new List<OrderItemTax>();
        }

        /// <summary>
        /// Gets or sets the value of the ParentOrderItemId property.
        /// </summary>
        [DataMember]
        public Guid? ParentOrderItemId { get; set; }

        /// <summary>
        /// Gets or sets the item unique identifier.
        /// </summary>
        [DataMember]
        public Guid OrderItemId { get; set; }

        /// <summary>
        /// Gets or sets the value of the MenuItemCategoryId property.
        /// </summary>
        [DataMember]
        public Guid MenuItemCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the value of the MenuItemId property.
        /// </summary>
        [DataMember]
        public Guid MenuItemId { get; set; }

        /// <summary>
        /// Gets or sets the value of the AreaId property.
        /// </summary>
        [DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        /// Gets or sets the value of the DayPartId property.
        /// </summary>
        [DataMember]
        public Guid DayPartId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the menu that this item was from when ordered
        /// </summary>
        [DataMember]
        public Guid MenuId { get; set; }

        /// <summary>
        /// Gets or sets the menu item type.
        /// </summary>
        [DataMember]
        public MenuItemType MenuItemType { get; set; }

        /// <summary>
        /// A potential guest display name for this item.
        /// </summary>
        [DataMember]
        public string GuestName { get; set; }

        /// <summary>
        /// Gets or sets the type of entree this is
        /// </summary>
        [DataMember]
        public OrderType OrderType { get; set; }

        /// <summary>
        /// Gets or sets the Transaction Type of an order
        /// </summary>
        [DataMember]
        public OrderTransactionType TransactionType { get; set; }

        /// <summary>
        /// Gets or sets the Priority level in the kitchen
        /// </summary>
        [DataMember]
        public KitchenPriority KitchenPriorityLevel { get; set; }

        /// <summary>
        /// This is a reference type with no default value, so it stays null unless something
        /// assigns it. It groups the expedite reason, the time of the request and the requesting
        /// user. Readers must handle null before reading any of those members.
        /// </summary>
        [DataMember]
        public ExpediteDetails ExpediteDetails { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the base price.
        /// </summary>
        [DataMember]
        public decimal BasePrice { get; set; }

        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        [DataMember]
        public decimal Price { get; set; }

        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        [DataMember]
        public decimal AdjustedPrice { get; set; }

        /// <summary>
        /// Gets or sets the amount used to calculate tax.
        /// </summary>
        /// <remarks>This value will be reduced when a undercharge adjustment is applied.</remarks>
        [DataMember]
        public decimal TaxablePrice { get; set; }

        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        [DataMember]
        public decimal ExtendedPrice { get; set; }

        /// <summary>
        /// Gets or sets the misc item, usually a return gift card. Null indicates that this is not a misc item.
        /// A value greater than 0 indicates a issue gift card, and a value less than 0 indicates return gift card.
        /// </summary>
        [DataMember]
        public decimal? MiscItemAmount { get; set; }

        /// <summary>
        /// Gets or sets the tax amount.
        /// </summary>
        [DataMember]
        public decimal Tax { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the item is taxable.
        /// </summary>
        [DataMember]
        public bool IsTaxable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to exclude tax.
        /// </summary>
        [DataMember]
        public bool TaxExempt { get; set; }

        /// <summary>
        /// Gets or sets the number of placements this item can be placed in.
        /// </summary>
        [DataMember]
        public int NumberOfPlacements { get; set; }

        /// <summary>
        /// Gets or sets the value of the Quantity property.
        /// </summary>
        [DataMember]
        public decimal Quantity { get; set; }

        /// <summary>
        /// The refill property indicates if this instance of an order item is a refill
        /// and should not be taxed.
        /// </summary>
        [DataMember]
        public bool IsRefill { get; set; }

        /// <summary>
        /// Gets or sets the value of the OrderItemComponents property.
        /// </summary>
        /// <value>
        /// The subcomponents.
        /// </value>
        [DataMember]
        public List<OrderItemComponent> Components { get; set; }

        /// <summary>
        /// Unlike Components and the other lists, this property is reassigned only through its
        /// setter after construction. Assigning null here replaces the empty list that the
        /// constructor created.
        /// </summary>
        [DataMember]
        public List<OrderItemServingOption> ServingOptions { get; set; }

        /// <summary>
        /// Nullable, so an absent value stays distinct from Guid.Empty. FavoriteMenuItem has a
        /// property with the same name and type, so a favorite built from this item can copy the
        /// value across unchanged.
        /// </summary>
        [DataMember]
        public Guid? OriginalMenuItemId { get; set; }

        /// <summary>
        /// Nullable, so an item that was not ordered from a saved favorite can leave it unset. When
        /// it is set, it matches the FavoriteMenuItemId type used by FavoriteMenuItem and
        /// FavoriteServingOption.
        /// </summary>
        [DataMember]
        public Guid? FavoriteMenuItemId { get; set; }

        /// <summary>
        /// The same nullable override reference also appears on OrderItemComponent and
        /// OrderItemServingOption. Each level carries its own override, so an override on the item
        /// does not imply one on its components or options.
        /// </summary>
        [DataMember]
        public Guid? PricingOverrideId { get; set; }

        /// <summary>
        /// Gets or sets the value of the TxGiftCardTransaction property.
        /// </summary>
        [DataMember]
        public GiftCardTransaction GiftCardTransaction { get; set; }

        /// <summary>
        /// Gets or sets the collection of order adjustments associated with this order item
        /// adjustment. This property is piggy-backing off of the existing Adjust*
        /// properties.
        /// </summary>
        [DataMember]
        public List<OrderAdjustment> OrderItemAdjustments { get; set; }

        /// <summary>
        ///     Gets or sets the printcount. This is used to better understand if people are reprinting
        ///     orders regularly. This will be tracked for both network and non-network.
        /// </summary>
        [DataMember]
        public int PrintCount { get; set; }

        /// <summary>
        ///     Gets or sets the IsZeroValue. This is used to track if this is an order from a zero valued menuitem (i.e. kids meals)
        ///     This item can be adjusted to false if the item is a comp, in essence nothing became zero value.
        /// </summary>
        [DataMember]
        public bool IsZeroValue { get; set; }

        /// <summary>
        ///     Gets or sets the ownerId. This used for future upgrade scenarios between 3rd party gateways
        ///     this is not used by any of our modules.
        /// </summary>
        [DataMember]
        public Guid OwnerId { get; set; }

        /// <summary>
        /// Did the named guest order this item? 
        /// </summary>
        [DataMember]
        public Guid? OrderedBy { get; set; }

        /// <summary>
        /// Who submitted this order item?
        /// </summary>
        [DataMember]
        public Guid? SubmittedBy { get; set; }

        /// <summary>
        /// When was this order sent off to prep/kitchen? Will be null until the order has been sent to prep.
        /// </summary>
        [DataMember]
        public DateTimeOffset? SentForPrepOn { get; set; }

        /// <summary>
        /// Refactoring the new Tax structure so that the taxes are kept linked to the order
        /// item rather than the tax being linked to the order.
        /// </summary>
        [DataMember]
        public List<OrderItemTax> Taxes { get; set; }

        /// <summary>
        ///     Gets or sets the external code. This is the menu item's external code. 
        /// </summary>
        [DataMember]
        public int? ExternalCode { get; set; }
        
        /// <summary>
        /// A temporariy property that indicate whether this order item should be included in the tip share calculation.
        /// </summary>
        [DataMember]
        public bool IsExcludedInTipShareCalc { get; set; }

        /// <summary>
        /// Gets or sets the button label for the order item set from the menu.
        /// </summary>
        [DataMember]
        public string ButtonLabel { get; set; }

        /// <summary>
        /// Gets or sets the number of covers sold as part of the order item.
        /// </summary>
        [DataMember]
        public decimal CoverCount { get; set; }
    }
}
