/*
 * Describes one adjustment. It is tied to a reason and may also be tied to an order item or a
 * parent adjustment, and it carries requested, applied and optional amounts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{

    [Serializable]
    [DataContract]
    public class WebOrderingAdjustment
    {        
        [DataMember]
        public Guid? AdjustmentId { get; set; }
        
        /// <summary>
        /// Null when no parent adjustment is set.
        /// </summary>
        [DataMember]
        public Guid? ParentAdjustmentId { get; set; }

        [DataMember]
        public Guid AdjustmentReasonId { get; set; }

        [DataMember]
        public int? AdjustmentReasonExternalCode { get; set; }

        [DataMember]
        public Guid? OrderItemId { get; set; }

        /// <summary>
        /// Nullable, unlike AppliedAmount and RequestedAdjustmentAmount, so only this amount can be
        /// left unset.
        /// </summary>
        [DataMember]
        public decimal? AdjustmentAmount { get; set; }

        [DataMember]
        public decimal AppliedAmount { get; set; }

        [DataMember]
        public decimal RequestedAdjustmentAmount { get; set; }

        [DataMember]
        public string AdjustmentReasonName { get; set; }

        [DataMember]
        public bool IsPercentage { get; set; }

        [DataMember]
        public List<string> Memos { get; set; }
    }
}
