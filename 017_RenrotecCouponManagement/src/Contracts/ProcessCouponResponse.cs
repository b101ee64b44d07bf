/*
 * Describes the outcome of processing a coupon: a status, error, warning or prompt text, the
 * adjustments that were redeemed or are available with their qualifying order items and combos,
 * and check and offer identifiers, all shaped as serializable data contracts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.OrderManagement.Data;

namespace Renrotec.CouponManagement.Contracts
{
    [DataContract]
    [Serializable]
    public class ProcessCouponResponse
    {
        [DataMember]
        public ProcessCouponStatus Status { get; set; }
        
        [DataMember]
        public String Error { get; set; }
        
        [DataMember]
        public List<RedeemedOrAvailableAdjustment> RedeemedOrAvailableAdjustments { get; set; }

        [DataMember]
        public bool IsCouponCodeInvalid { get; set; }
        
        [DataMember]
        public int CouponId { get; set; }

        [DataMember]
        public bool CheckCreated { get; set; }

        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public bool SessionDataUpdated { get; set; }

        [DataMember]
        public long? OfferId { get; set; }

        [DataMember]
        public string Warning { get; set; }

        [DataMember]
        public string PromptMessage { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so DataContractSerializer leaves it out of the contract and
        /// a receiver sees 0.
        /// </summary>
        public int ComboCount { get; set; }
    }

    [DataContract]
    [Serializable]
    public class RedeemedOrAvailableAdjustment
    {
        [DataMember]
        public string AdjustmentName { get; set; }

        [DataMember]
        public Guid AdjustmentReasonId { get; set; }

        [DataMember]
        public List<OrderItem> QualifyingOrderItems { get; set; }
        
        [DataMember]
        public List<AvailableCombo> QualifyingCombos { get; set; }

        [DataMember]
        public Guid? ProgramId { get; set; }
    }

    /// <summary>
    /// Members take implicit values 0 to 6 in declaration order, so an unset Status reads as
    /// AutoRedeemed (0), not Default; inserting or reordering members shifts these numbers.
    /// </summary>
    public enum ProcessCouponStatus
    {
        AutoRedeemed,
        Error,
        PromptForAdjustment,
        PromptForOrderItem,
        PromptOfferExpired,
        PromptApplyToAllItems,
        Default
    }
}
