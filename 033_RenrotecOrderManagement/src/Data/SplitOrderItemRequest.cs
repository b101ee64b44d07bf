/*
 * Request to split one order item. SplitCounts is a list of decimals, so non-whole values fit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [DataContract]
    public class SplitOrderItemRequest
    {
        [DataMember]
        public Guid OrderItemId { get; set; }
        [DataMember]
        public List<decimal> SplitCounts { get; set; }
    }
}
