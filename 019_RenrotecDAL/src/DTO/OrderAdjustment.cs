/*
 * One adjustment on a check, or on an item within it. It records the reason, user and time, the
 * requested and applied amounts, and any gift card, loyalty or coupon transactions tied to it. The
 * loyalty and coupon lists start empty, and the gift card transaction stays null unless set. Clone
 * makes a shallow copy, so a clone shares those lists and objects with its source.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.DataCards.Loyalty;

namespace Renrotec.DAL.DTO
{
    [Serializable]
    [DataContract()]
    public class OrderAdjustment : ICloneable
    {
        public OrderAdjustment()
        {
            LoyaltyTransactions = new List<LoyaltyTransaction>();
            CouponTransactions = new List<CouponTransaction>();
        }

        #region IDataKeyProperty

        [DataMember()]
        public Guid AdjustmentId { get; set; }

        [DataMember()]
        public Guid? ParentAdjustmentId { get; set; }

        [DataMember()]
        public Guid CheckId { get; set; }

        /// <summary>
        /// OrderItemId is nullable, so an adjustment can have no item id and be linked only through
        /// CheckId.
        /// </summary>
        [DataMember()]
        public Guid? OrderItemId { get; set; }

        [DataMember()]
        public GiftCardTransaction GiftCardTransaction { get; set; }
        
        [DataMember()]
        public List<LoyaltyTransaction> LoyaltyTransactions { get; set; }
        
        [DataMember()]
        public List<CouponTransaction> CouponTransactions { get; set; }
        
        [DataMember()]
        public Guid ProgramId { get; set; }

        [DataMember()]
        public Guid AdjustmentReasonId { get; set; }

        [DataMember()]
        public string AdjustmentReasonDescription { get; set; }

        [DataMember()]
        public Guid UserId { get; set; }

        [DataMember()]
        public DateTime? AdjustedOn { get; set; }

        [DataMember()]
        public decimal? AdjustmentAmount { get; set; }

        /// <summary>
        /// RequestedAdjustmentAmount has no DataMember. DataContractSerializer drops it, while
        /// AdjustmentAmount is carried.
        /// </summary>
        public decimal? RequestedAdjustmentAmount { get; set; }

        [DataMember()]
        [Obsolete("don't use, do not remove since property was released to production")]
        public Guid? CompCardTransactionId { get; set; }

        [DataMember()]
        public bool IsPercentage { get; set; }

        [DataMember()]
        public bool IsTaxable { get; set; }

        [DataMember()]
        public bool TaxExempt { get; set; }

        [DataMember()]
        public Guid ComboId { get; set; }

        [DataMember()]
        public decimal AppliedAdjustmentAmount { get; set; }

        [DataMember()]
        public decimal ExtendedAppliedAdjustmentAmount { get; set; }

        [DataMember()]
        public decimal Quantity { get; set; }

        [DataMember()]
        public string Memo { get; set; }

        [DataMember()]
        public AdjustmentReasonMemoType MemoType { get; set; }

        [DataMember()]
        public Guid AlertId { get; set; }

        #endregion

        /// <summary>
        /// MemberwiseClone copies one level deep. Adding a coupon transaction to the clone's list
        /// also adds it to the original's, because both point at the same list.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        [DataMember()]
        public string ScannedCode { get; set; }

        /// <summary>
        /// Also has no DataMember, so it travels only in binary serialization.
        /// </summary>
        [Obsolete]
        public decimal ExtendedPrice { get; set; }

        [DataMember()]
        public AdjustmentType AdjustmentType { get; set; }

        [DataMember()]
        public int OrderAdjustmentSequenceNumber { get; set; }
    }
}
