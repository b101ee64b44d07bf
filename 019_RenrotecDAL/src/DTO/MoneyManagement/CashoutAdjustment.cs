using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MoneyManagement
{
    /// <summary>
    /// Change made to a cashout after it was taken: a new job (and so a new tip share), or its
    /// deletion.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CashoutAdjustment
    {
        [DataMember]
        public Guid CashoutAdjustmentId { get; set; }

        [DataMember]
        public Guid CashoutId { get; set; }

        [DataMember]
        public Guid AdjustmentReasonId { get; set; }

        [DataMember]
        public Guid AdjustedByUserId { get; set; }

        [DataMember]
        public DateTime DateTimeStamp { get; set; }

        [DataMember]
        public decimal TipShareAmountBeforeAdjustment { get; set; }

        [DataMember]
        public decimal TipShareAmountAfterAdjustment { get; set; }

        [DataMember]
        public Guid JobIdBeforeAdjustment { get; set; }

        [DataMember]
        public Guid JobIdAfterAdjustment { get; set; }

        [DataMember]
        public bool Deleted { get; set; }
    }
}
