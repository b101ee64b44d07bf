/*
 * Extends Qualifier with what an order must contain to satisfy a combo: a required item quantity,
 * an optional dollar amount, and the matching order item ids.
 */
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [DataContract]
    public class ComboQualifier : Qualifier
    {
        public ComboQualifier()
        {
            OrderItemIds = new List<Guid>();
        }

        [DataMember]
        public int OrderItemQuantityRequired { get; set; }
        [DataMember]
        public List<Guid> OrderItemIds { get; set; }
        /// <summary>
        /// Priority has no DataMember, so it is not serialized through the contract.
        /// </summary>
        public int Priority { get; set; }
        [DataMember]
        public decimal? OrderItemDollarAmountRequired { get; set; }
    }
}
