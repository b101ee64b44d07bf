/*
 * Holds one line of an order as a serializable data object: ids, prices, tax, kitchen and expedite
 * data, seat, ownership lock and lists of components, serving options, adjustments, taxes and
 * memos. The constructor and the OnDeserializing hook both run Initialize, so the lists exist and
 * defaults are set whether an item is built in code or read back by a serializer that skips
 * constructors. Equality and hashing rest only on OrderItemId. Clone gives a shallow copy, while
 * Copy hands the work to ObjUtils.DeepClone.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Payments;


namespace Renrotec.DAL.DTO.OrderItems
{
    [DataContract, Serializable]
    public class OrderItem : ICloneable
    {
        /// <summary>
        /// Deserializers do not call the constructor, so this hook sets up lists and defaults
        /// before member values are read; any value in the stream then overwrites them.
        /// </summary>
        [OnDeserializing]
        internal void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        public OrderItem()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Fresh empty lists let callers add to them without null checks; a null list in the
            // stream still replaces them.
            Components = new List<OrderItemComponent>();
            ServingOptions = new List<OrderItemServingOption>();
            OrderItemAdjustments = new List<OrderAdjustment>();
            Taxes = new List<OrderItemTax>();
            Memos = new List<string>();
            // Items count as taxable unless told otherwise.
            IsTaxable = true;
            // A non-zero OrderedPrice is kept; otherwise it takes whatever Price holds when
            // Initialize runs.
            if (OrderedPrice == Decimal.Zero)
            {
                OrderedPrice = Price;
            }

            // Quantity starts at 1, so an item built without a quantity counts once.
            Quantity = 1;
        }

        [DataMember]
        public Guid? ParentOrderItemId { get; set; }

        [DataMember]
        public bool IsChildItem { get; set; }

        [DataMember]
        public Guid OrderItemId { get; set; }

        [DataMember]
        public Guid MenuItemCategoryId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public Guid AreaId { get; set; }

        [DataMember]
        public Guid DayPartId { get; set; }

        [DataMember]
        public Guid MenuId { get; set; }

        [DataMember]
        public MenuItemType MenuItemType { get; set; }

        [DataMember]
        public string GuestName { get; set; }

        [DataMember]
        public OrderType OrderType { get; set; }

        [DataMember]
        public OrderTransactionType TransactionType { get; set; }

        [DataMember]
        public KitchenPriority KitchenPriorityLevel { get; set; }

        [DataMember]
        public ExpediteDetails ExpediteDetails { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public decimal BasePrice { get; set; }

        /// <summary>
        /// Lacks DataMember, so it is not part of the data contract and keeps its Initialize value
        /// after a data-contract round trip.
        /// </summary>
        public decimal OrderedPrice { get; set; }
        
        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public decimal AdjustedPrice { get; set; }

        [DataMember]
        public decimal TaxablePrice { get; set; }

        [DataMember]
        public decimal ExtendedPrice { get; set; }

        /// <summary>
        /// Also lacks DataMember and is left out of the data contract.
        /// </summary>
        public decimal ExtendedAdjustedPrice { get; set; }
        [DataMember]
        public decimal? MiscItemAmount { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        /// <summary>
        /// TaxOwed and TaxForgiven split Tax by TaxExempt and always add up to it: with Tax 1.50, a
        /// non-exempt item owes 1.50 and forgives 0, and an exempt one owes 0 and forgives 1.50.
        /// </summary>
        public decimal TaxOwed
        {
            get { return TaxExempt ? 0 : Tax; }
        }

        public decimal TaxForgiven
        {
            get { return TaxExempt ? Tax : 0; }
        }

        [DataMember]
        public bool IsTaxable { get; set; }

        [DataMember]
        public bool TaxExempt { get; set; }

        [DataMember]
        public int NumberOfPlacements { get; set; }

        [DataMember]
        public decimal Quantity { get; set; }

        [DataMember]
        public bool IsRefill { get; set; }

        [DataMember]
        public List<OrderItemComponent> Components { get; set; }

        [DataMember]
        public List<OrderItemServingOption> ServingOptions { get; set; }

        [DataMember]
        public Guid? OriginalMenuItemId { get; set; }

        [DataMember]
        public Guid? FavoriteMenuItemId { get; set; }

        [DataMember]
        public Guid? PricingOverrideId { get; set; }

        [DataMember]
        public GiftCardTransaction GiftCardTransaction { get; set; }

        [DataMember]
        public List<OrderAdjustment> OrderItemAdjustments { get; set; }

        [DataMember]
        public int PrintCount { get; set; }
        
        [DataMember]
        public int? SeatNumber { get; set; }

        [DataMember]
        public bool IsZeroValue { get; set; }

        /// <summary>
        /// Two items with the same OrderItemId are equal even if every other field differs.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as OrderItem;
            if (item == null)
            {
                return false;
            }

            return OrderItemId == item.OrderItemId;
        }

        /// <summary>
        /// Matches Equals, so sets and dictionaries key items by id; changing OrderItemId while an
        /// item sits in one of them stops it being found.
        /// </summary>
        public override int GetHashCode()
        {
            return OrderItemId.GetHashCode();
        }

        /// <summary>
        /// An unlocked item can be edited from any device; a locked one only from the device whose
        /// id equals OwnerId.
        /// </summary>
        public bool IsEditable(Guid deviceId)
        {
            return !Locked || IsOwner(deviceId);
        }

        [DataMember]
        public bool Locked { get; set; }

        [DataMember]
        public Guid OwnerId { get; set; }

        [DataMember]
        public Guid? OrderedBy { get; set; }

        [DataMember]
        public Guid? SubmittedBy { get; set; }

        [DataMember]
        public DateTime? SentForPrepOn { get; set; }

        [DataMember]
        public decimal Weight { get; set; }

        [DataMember]
        public string WeightUnitOfMeasure { get; set; }

        [DataMember]
        public List<string> Memos { get; set; }

        [DataMember]
        public List<OrderItemTax> Taxes { get; set; }

        [DataMember]
        public bool IsAccrued { get; set; }

        /// <summary>
        /// Equals(object, object) boxes both Guids and compares them by value.
        /// </summary>
        public bool IsOwner(Guid deviceId)
        {
            return Equals(deviceId, OwnerId);
        }
        
        [DataMember]
        public int? ExternalCode { get; set; }
        
        public String itemPrinter { get; set; }
        
        [DataMember]
        public string ButtonLabel { get; set; }

        [DataMember]
        public string Barcode { get; set; }

        [DataMember]
        public decimal CoverCount { get; set; }

        [DataMember]
        public int OrderItemSequenceNumber { get; set; }

        [DataMember]
        public int StockCountReducedQuantity { get; set; }

        /// <summary>
        /// Not a data member, so it does not travel with the data contract.
        /// </summary>
        public int SubmitToKitchenSequence { get; set; }

        [DataMember]
        public string ScanCode { get; set; }

        /// <summary>
        /// MemberwiseClone copies only references, so the clone shares its lists, ExpediteDetails
        /// and GiftCardTransaction with the original; adding a component to one shows in both.
        /// </summary>
        public Object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Unlike Clone, this does not copy through MemberwiseClone but passes the whole item to
        /// ObjUtils.DeepClone.
        /// </summary>
        public OrderItem Copy()
        {
            return ObjUtils.DeepClone(this);
        }
    }
}
