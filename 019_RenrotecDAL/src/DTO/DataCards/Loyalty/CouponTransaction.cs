/*
 * Coupon and loyalty transaction contracts, both implementing `ICouponTransaction`.
 * `CouponTransaction` also carries redemption and offer details (offer id and code, offer state,
 * redemption ids). `CouponTransactionResponse` carries only the interface members. Both are plain
 * property bags with no logic.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.Customer;

namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
    [Serializable]
    [DataContract]
    public class CouponTransaction : ICouponTransaction
    {        
        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollments { get; set; }
        [DataMember]
        public int CouponId { get; set; }

        [DataMember]
        public Guid TransactionId { get; set; }

        [DataMember]
        public int TransactionNumber { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public Guid ProgramId { get; set; }

        /// <summary>
        /// `CheckNumber` and `UserNumber` have no `[DataMember]` on this class. Data-contract
        /// serialization reads the attributes of the class members, not the interface's, so these
        /// two values are dropped from serialized payloads.
        /// </summary>
        public Int32 CheckNumber { get; set; }

        public Int32 UserNumber { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public LoyaltyTransactionState LoyaltyTransactionState { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public string ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string Result { get; set; }

        /// <summary>
        /// The redemption date is kept as a string, and nothing here parses or checks its format.
        /// </summary>
        [DataMember]
        public string RedemptionDate { get; set; }

        [DataMember]
        public Int32 WalletCode { get; set; }

        [DataMember]
        public string PrintedCardNumber { get; set; }

        [DataMember]
        public Int64 OfferId { get; set; }

        [DataMember]
        public string OfferCode { get; set; }

        [DataMember]
        public OfferTransactionState OfferTransactionSate { get; set; }

        /// <summary>
        /// There are two separate redemption ids: a nullable `Guid` for offline redemptions and a
        /// string `OfferRedemptionId`. Either may be unset.
        /// </summary>
        [DataMember]
        public Guid? OfflineOfferRedemptionId { get; set; }

        [DataMember]
        public string OfferRedemptionId { get; set; }
    }

    /// <summary>
    /// The response carries only the `ICouponTransaction` members. It is not marked
    /// `[Serializable]`, so only its data-contract form applies.
    /// </summary>
    [DataContract]
    public class CouponTransactionResponse : ICouponTransaction
    {        
        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollments { get; set; }
        [DataMember]
        public int CouponId { get; set; }
        [DataMember]
        public Guid TransactionId { get; set; }

        [DataMember]
        public int TransactionNumber { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public Guid ProgramId { get; set; }

        /// <summary>
        /// As in `CouponTransaction`, `CheckNumber` and `UserNumber` lack `[DataMember]` and are
        /// left out of serialized responses.
        /// </summary>
        public Int32 CheckNumber { get; set; }

        public Int32 UserNumber { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public LoyaltyTransactionState LoyaltyTransactionState { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public string ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string Result { get; set; }

        [DataMember]
        public Int32 WalletCode { get; set; }
    }
}
