/*
 * Top-level order body that pairs customer details with order info, serialized as "customer" and
 * "info". Either part is omitted when null.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly
{
    [Serializable]
    [DataContract]
    public class ChowlyOrderPayload
    {
        [DataMember(Name = "customer",
            EmitDefaultValue = false)]
        public ChowlyOrderPayloadCustomer Customer { get; set; }

        [DataMember(Name = "info",
            EmitDefaultValue = false)]
        public ChowlyOrderPayloadInfo Info { get; set; }
    }
}
