/*
 * Data-contract shape holding a pos_id plus optional pos_portion and pos_size strings. It is the
 * element type of ChowlyOrderMod.Plus, and null members are omitted when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly
{
    [Serializable]
    [DataContract]
    public class ChowlyOrderPlu
    {
        [DataMember(Name = "pos_id",
            EmitDefaultValue = false)]
        public string PosId { get; set; }

        [DataMember(Name = "pos_portion",
            EmitDefaultValue = false)]
        public string PosPortion { get; set; }

        [DataMember(Name = "pos_size",
            EmitDefaultValue = false)]
        public string PosSize { get; set; }
    }
}
