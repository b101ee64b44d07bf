/*
 * Serializable data-contract record that ties an order item to an adjustment, with the adjusted
 * amount and the reason description both carried as strings.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.AlertManagement.Models
{
    [Serializable, DataContract]
    public class AlertAdjustment
    {
        [DataMember]
        public Guid OrderItemId { get; set; }

        [DataMember]
        public Guid AdjustmentId { get; set; }

        [DataMember]
        public string AdjustedAmount { get; set; }

        [DataMember]
        public string AdjustmentReasonDescription { get; set; }
    }
}
