/*
 * Data-contract shape of one order modifier: a title, the pos_id and pos_portion codes, an
 * optional price and a nested list of ChowlyOrderPlu entries. The snake_case names are the wire
 * names, and unset members are left out when serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly
{
    [Serializable]
    [DataContract]
    public class ChowlyOrderMod
    {
        [DataMember(Name = "external_title",
            EmitDefaultValue = false)]
        public string ExternalTitle { get; set; }

        [DataMember(Name = "pos_id",
            EmitDefaultValue = false)]
        public string PosId { get; set; }

        [DataMember(Name = "pos_portion",
            EmitDefaultValue = false)]
        public string PosPortion { get; set; }

        /// <summary>
        /// The price is nullable so that an explicit zero is still written, while an unset price is
        /// omitted.
        /// </summary>
        [DataMember(Name = "price",
            EmitDefaultValue = false)]
        public decimal? Price { get; set; }

        [DataMember(Name = "plus",
            EmitDefaultValue = false)]
        public List<ChowlyOrderPlu> Plus { get; set; }
    }
}
