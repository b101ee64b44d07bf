/*
 * Defines three serializable data-contract records for time-clock tips and punch changes: a tip,
 * the adjustments made to its amount, and adjustments made to a punch. Each type's identity rests
 * on its own Guid alone: Equals and GetHashCode compare only that id. Clone gives a shallow copy,
 * so any lists stay shared with the source. Tip.CreateTipAdjustment is the one path that changes a
 * tip's amount while also logging the change.
 */
namespace Renrotec.DAL.DTO.TimeClock
{
     #region

    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using CyvoFen.Core.Localization;

    #endregion
    /// <summary>
    /// One change to a tip amount, keeping the amounts before and after the change and the user who
    /// made it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TipAdjustment : ICloneable
    {
        private void Initialize()
        {
        }

        public TipAdjustment()
        {
            Initialize();
        }

        /// <summary>
        /// Stamps the adjustment with local time. The parameterless constructor leaves the id as
        /// Guid.Empty and DateTimeStamp at its default.
        /// </summary>
        public TipAdjustment(Guid tipAdjustmentId)
        {
            TipAdjustmentId = tipAdjustmentId;
            DateTimeStamp = DateTime.Now;
        }

        [DataMember]
        public Guid TipAdjustmentId { get; set; }

        [DataMember]
        public Guid AdjustedByUserId { get; set; }
        [DataMember]
        public DateTime DateTimeStamp { get; set; }

        [DataMember]
        public decimal TipAmountBeforeAdjustment { get; set; }

        [DataMember]
        public decimal TipAmountAfterAdjustment { get; set; }

        /// <summary>
        /// Hashes only the id so that it agrees with Equals. Changing TipAdjustmentId while the
        /// instance sits in a hash-based collection would leave it under the wrong bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return TipAdjustmentId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // A null argument or an object of another type fails the cast and returns false. Two
            // instances with the same id are equal even if their amounts differ.
            var ot = obj as TipAdjustment;
            //please note that we cannot use the as operator with value types!
            if (ot == null) { return false; }
           return TipAdjustmentId == ot.TipAdjustmentId; 
        }

        /// <summary>
        /// Every member is a value type, so the memberwise copy shares no state with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    [Serializable]
    [DataContract]
    public class Tip : ICloneable
    {
        /// <summary>
        /// Both constructors call this, so TipAdjustments is non-null for CreateTipAdjustment and
        /// HasAdjustments.
        /// </summary>
        private void Initialize()
        {
            TipAdjustments = new List<TipAdjustment>();
           
        }

        public Tip()
        {
            Initialize();
        }

        /// <summary>
        /// TipAmount starts at 0 and the dates at their defaults until set.
        /// </summary>
        public Tip(Guid tipId, Guid punchId)
        {
            Initialize();
            TipId = tipId;
            PunchId = punchId;
        }

        [DataMember]
        public Guid TipId { get; set; }

        [DataMember]
        public Guid PunchId { get; set; }

        [DataMember]
        public decimal TipAmount { get; set; }

        [DataMember]
        public DateTime TipBusinessDate { get; set; }

        [DataMember]
        public DateTime TipDateTime { get; set; }

        [DataMember]
        public Guid TipByUserId { get; set; }
        [DataMember]
        public List<TipAdjustment> TipAdjustments { get; set; }

        /// <summary>
        /// This method will create a new TipAdjustment instance right away.
        /// </summary>
        public void CreateTipAdjustment(decimal newTipAmount, Guid adjustmentReasonId, Guid adjustedByUserId)
        {
            // The before amount is read from TipAmount here, before the next line changes it. For
            // example, with TipAmount 10 and newTipAmount 12.5, the adjustment records 10 to 12.5.
            // A later call with 15 records 12.5 to 15. The initializer's DateTimeStamp replaces
            // the constructor's stamp with a fresh DateTime.Now.
            var ta = new TipAdjustment(Guid.NewGuid()) {DateTimeStamp = DateTime.Now, AdjustedByUserId = adjustedByUserId, TipAmountBeforeAdjustment = TipAmount, TipAmountAfterAdjustment = newTipAmount};
            TipAmount = ta.TipAmountAfterAdjustment;
            // Appended in call order, so the list reads as the tip's change history from oldest to
            // newest.
            TipAdjustments.Add(ta);

        }
        
        /// <summary>
        /// Has tip adjustments
        /// </summary>
        public bool HasAdjustments { get { return TipAdjustments.Count > 0; } }

        public override int GetHashCode()
        {
            return TipId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var ot = obj as Tip;
            //please note that we cannot use the as operator with value types!
            if (ot == null) { return false; }
            return TipId == ot.TipId; 
        }

        /// <summary>
        /// The clone shares the same TipAdjustments list, so CreateTipAdjustment on the clone also
        /// adds to the original's list, while TipAmount changes only on the clone.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// One change to a punch, holding before and after values for the punch time, break type and
    /// job, plus ids of related punches and punch adjustments.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PunchAdjustment : ICloneable
    {
        /// <summary>
        /// Keeps both related-id lists non-null on either constructor.
        /// </summary>
        private void Initialize()
        {
            RelatedPunchId = new List<Guid>();
            RelatedPunchAdjustmentId = new List<Guid>();
        }

        public PunchAdjustment()
        {
            Initialize();
        }

        /// <summary>
        /// Stamps the adjustment with local time. The parameterless constructor leaves the id as
        /// Guid.Empty.
        /// </summary>
        public PunchAdjustment(Guid punchAdjustmentId)
        {
            Initialize();
            PunchAdjustmentId = punchAdjustmentId;
            DateTimeStamp = DateTime.Now;
        }

        #region Properties

        [DataMember]
        public Guid PunchAdjustmentId { get; set; }

        [DataMember]
        public Guid PunchId { get; set; }

        [DataMember]
        public List<Guid> RelatedPunchId { get; set; }

        [DataMember]
        public List<Guid> RelatedPunchAdjustmentId { get; set; }

        [DataMember]
        public AdjustmentType AdjustmentType { get; set; }

        [DataMember]
        public PunchAdjustmentType PunchAdjustmentType { get; set; }

        [DataMember]
        public Guid AdjustmentReasonId { get; set; }
        [DataMember]
        public Guid AdjustedByUserId { get; set; }

        [DataMember]
        public DateTime DateTimeStamp { get; set; }

        [DataMember]
        public DateTime PunchDateTimeBeforeAdjustment { get; set; }

        [DataMember]
        public DateTime PunchDateTimeAfterAdjustment { get; set; }

        [DataMember]
        public BreakType BreakTypeBeforeAdjustment { get; set; }

        [DataMember]
        public BreakType BreakTypeAfterAdjustment { get; set; }

        [DataMember]
        public Guid JobIdBeforeAdjustment { get; set; }

        [DataMember]
        public Guid JobIdAfterAdjustment { get; set; }

        [DataMember]
        public bool PunchDeleted { get; set; }
        [DataMember]
        public PunchAdjustmentAcknowledgmentStatus AcknowledgmentStatus { get; set; }

        #endregion
        public override int GetHashCode()
        {
            return PunchAdjustmentId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var ot = obj as PunchAdjustment;
            //please note that we cannot use the as operator with value types!
            if (ot == null) { return false; }
            return PunchAdjustmentId == ot.PunchAdjustmentId;
        }

        /// <summary>
        /// Shallow copy: the clone shares RelatedPunchId and RelatedPunchAdjustmentId with the
        /// original, so adding to either list on one shows on the other.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

}
