/*
 * Data contracts for an incoming external order: the order wrapper, its mapped line entries and
 * the item each entry points to. Each DataMember Name binds a property to a snake_case key, so
 * renaming a C# property leaves the wire format alone, but editing a Name string breaks binding.
 * EmitDefaultValue = false drops null members when an object is written back out. Every value type
 * here is nullable, so an absent key stays null rather than becoming zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly
{
    [Serializable]
    [DataContract]
    public class ChowlyOrder
    {
        [DataMember(Name = "uuid", EmitDefaultValue = false)]
        public string Uuid { get; set; }
        
        /// <summary>
        /// Kept as a string, so no date parsing happens while the order is read.
        /// </summary>
        [DataMember(Name = "ticket_created_at", EmitDefaultValue = false)]
        public string TicketCreatedAt { get; set; }

        /// <summary>
        /// Numeric ids are decimal?, so a value such as 12 reads as 12m and a missing key stays
        /// null.
        /// </summary>
        [DataMember(Name = "platform_id", EmitDefaultValue = false)]
        public decimal? PlatformId { get; set; }

        [DataMember(Name = "platform_name", EmitDefaultValue = false)]
        public string PlatformName { get; set; }

        [DataMember(Name = "partner_id", EmitDefaultValue = false)]
        public decimal? PartnerId { get; set; }

        [DataMember(Name = "partner_name", EmitDefaultValue = false)]
        public string PartnerName { get; set; }

        [DataMember(Name = "store_id", EmitDefaultValue = false)]
        public string StoreId { get; set; }

        [DataMember(Name = "payload", EmitDefaultValue = false)]
        public ChowlyOrderPayload Payload { get; set; }

        /// <summary>
        /// One entry per ordered line; each pairs the item with its mods, notes, price and
        /// quantity.
        /// </summary>
        [DataMember(Name = "mapping", EmitDefaultValue = false)]
        public List<ChowlyOrderMappingItem> Mapping { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ChowlyOrderItem
    {
        [DataMember(Name = "external_title", EmitDefaultValue = false)]
        public string ExternalTitle { get; set; }

        [DataMember(Name = "pos_id", EmitDefaultValue = false)]
        public string PosId { get; set; }
        
        [DataMember(Name = "pos_portion", EmitDefaultValue = false)]
        public string PosPortion { get; set; }

        [DataMember(Name = "pos_size", EmitDefaultValue = false)]
        public string PosSize { get; set; }

        [DataMember(Name = "price", EmitDefaultValue = false)]
        public decimal? Price { get; set; }
        
        /// <summary>
        /// Bound to the key "plus", a list of plu objects, not a sign.
        /// </summary>
        [DataMember(Name = "plus", EmitDefaultValue = false)]
        public List<ChowlyOrderPlu> Plus { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ChowlyOrderMappingItem
    {
        [DataMember(Name = "item", EmitDefaultValue = false)]
        public ChowlyOrderItem Item { get; set; }

        [DataMember(Name = "mods", EmitDefaultValue = false)]
        public List<ChowlyOrderMod> Mods { get; set; }

        /// <summary>
        /// Notes as one string and NotesArray as a list are kept apart; nothing here merges them.
        /// </summary>
        [DataMember(Name = "notes", EmitDefaultValue = false)]
        public string Notes { get; set; }

        [DataMember(Name = "notes_array", EmitDefaultValue = false)]
        public List<String> NotesArray { get; set; }

        [DataMember(Name = "customer_name", EmitDefaultValue = false)]
        public string CustomerName { get; set; }

        [DataMember(Name = "open_item", EmitDefaultValue = false)]
        public ChowlyOrderOpenItem OpenItem { get; set; }

        /// <summary>
        /// The entry has its own Price and Quantity beside the item's Price; nothing here relates
        /// the two.
        /// </summary>
        [DataMember(Name = "price", EmitDefaultValue = false)]
        public decimal? Price { get; set; }
        
        [DataMember(Name = "quantity", EmitDefaultValue = false)]
        public decimal? Quantity { get; set; }
    }
}
