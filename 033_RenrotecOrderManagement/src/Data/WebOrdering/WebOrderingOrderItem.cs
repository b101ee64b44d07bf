/*
 * Describes an ordered item in contract form. It names the menu and menu item it comes from and
 * holds the price, tax, quantity and scan code, along with its adjustments, memos, components and
 * serving options. Components carry their own serving options and a placement tag, so options can
 * attach either to the item or to a single component.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    using DAL.DTO.OrderItems;

    [Serializable]
    [DataContract]
    public class WebOrderingOrderItem
    {
        [DataMember]
        public Guid? OrderItemId { get; set; }

        /// <summary>
        /// AdjustedPrice, Price and Tax are nullable, so null means not supplied rather than zero.
        /// </summary>
        [DataMember]
        public decimal? AdjustedPrice { get; set; }

        [DataMember]
        public Guid MenuId { get; set; }

        [DataMember]
        public int? MenuExternalCode { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public int? MenuItemExternalCode { get; set; }

        [DataMember]
        public string MenuItemName{ get; set; }

        /// <summary>
        /// Points to another order item so that items can nest; null for an item with no parent.
        /// </summary>
        [DataMember]
        public Guid? ParentOrderItemId { get; set; }

        [DataMember]
        public decimal? Price { get; set; }

        [DataMember]
        public DateTime? SentForPrepOn { get; set; }

        [DataMember]
        public decimal? Tax { get; set; }

        [DataMember]
        public List<WebOrderingAdjustment> Adjustments { get; set; }

        [DataMember]
        public List<WebOrderingComponent> Components { get; set; }

        [DataMember]
        public List<string> Memos { get; set; }

        [DataMember]
        public List<WebOrderingServingOption> ServingOptions { get; set; }

        /// <summary>
        /// A non-nullable decimal, so it can hold fractions and reads zero when absent.
        /// </summary>
        [DataMember]
        public decimal Quantity { get; set; }

        [DataMember]
        public string ScanCode { get; set; }
    }

    [Serializable]
    [DataContract]
    public class WebOrderingComponent {
        
        [DataMember]
        public Guid? ComponentId { get; set; }

        [DataMember]
        public int? ComponentExternalCode { get; set; }

        /// <summary>
        /// The component price is nullable and kept apart from the parent item's price.
        /// </summary>
        [DataMember]
        public decimal? Price { get; set; }

        [DataMember]
        public List<WebOrderingServingOption> ServingOptions { get; set; }

        [DataMember]
        public string ComponentName { get; set; }

        [DataMember]
        public PlacementLocationTag PlacementLocation { get; set; }
    }

    [Serializable]
    [DataContract]
    public class WebOrderingServingOption {
        [DataMember]
        public Guid? ServingOptionId { get; set; }

        [DataMember]
        public int? ServingOptionExternalCode { get; set; }

        [DataMember]
        public decimal? Price { get; set; }

        [DataMember]
        public string ServingOptionName { get; set; }
    }
}
