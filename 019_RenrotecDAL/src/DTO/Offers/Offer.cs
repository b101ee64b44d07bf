using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Offers
{
    /// <summary>
    /// One adjustment produced by redeeming an offer, tied to a check and the order items it
    /// applies to.
    /// </summary>
    public class OfferAdjustment
    {
        public Guid AdjustmentReasonId { get; set; }
        public decimal RedeemAmount { get; set; }
        public Guid CheckId { get; set; }
        public Guid[] EligibleOrderItemIds { get; set; }
        public string OfferCode { get; set; }
        public string OfferRedemptionId { get; set; }
    }

    /// <summary>
    /// Marks a redemption made without contact with the offer provider, so it can be reconciled
    /// later.
    /// </summary>
    [DataContract]
    public class OfflineOfferRedemption
    {
        [DataMember]
        public Guid OfflineOfferRedemptionId { get; set; }
        [DataMember]
        public string OfferCode { get; set; }
    }

    public class ValidateOfferRequest
    {
        public string OfferCode { get; set; }
        /// <summary>
        /// Offer code will be checked to make sure this is a valid adjustment reason. Required for Validations,
        /// as of now it does not really add any value to Redemption offer logic. Pass whatevr is configured in EMC Admin.
        /// Please do not leave it as null.
        /// </summary>
        public string AdjustmentReasonExternalCode { get; set; }

        /// <summary>
        /// Set this to true if you need the response from the ValidateOffer to return InvalidCode as well. 
        /// </summary>
        public bool AcceptExpiredCoupon { get; set; }
    }

    public class ValidateOfferResponse
    {
        /// <summary>
        /// If  OfferId == -1 ==> It represents offline validation and redemption. The API will
        /// handle the redemption in offline mode, and RenroTec will concile later.
        /// </summary>
        public int OfferId { get; set; }
        
        public string OfferCode { get; set; }

        public Guid AdjustmentReasonId { get; set; }

        /// <summary>
        /// This property will have the error message if the coupon is not valid as well. Even for the error messages,
        /// we make sure the response is from the offer provider as well.
        /// </summary>
        public string ErrorMessage { get; set; }

        
        public bool IsRedeemable { get; set; }
        
        public bool IsMultiUse { get; set; }
        
        public int RemainingUsageCount { get; set; }
        
        public PromptType PromptType { get; set; }
        
        public string PromptMessage { get; set; }

        /// <summary>
        /// True only for the sentinel OfferId of -1, which the summary above describes as offline
        /// validation.
        /// </summary>
        public bool IsOfflineValidation
        {
            get { return OfferId == -1; }
        }
    }

    /// <summary>
    /// Either OfflineOfferRedemptionId or OfferRedemptionId identifies which redemption to void;
    /// the offline id is nullable because it exists only for offline redemptions.
    /// </summary>
    public class VoidOfferRequest
    {
        public string OfferCode { get; set; }

        public int CheckNumber { get; set; }

        public Guid? OfflineOfferRedemptionId { get; set; }

        public string OfferRedemptionId { get; set; }
    }
    
    public class VoidOfferResponse
    {
        public string OfferCode { get; set; }
    }

    [DataContract]
    public class OfferProviderResponse
    {
        [DataMember]
        public string Name { get; set; }
    }


    [DataContract]
    public class RedeemOfferRequest
    {
        [DataMember]
        public string OfferCode { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }
        

        [DataMember]
        public int CheckNumber { get; set; }
        

        /// <summary>
        /// Order items on the check that the redemption should apply to.
        /// </summary>
        [DataMember]
        public Guid[] OrderItemIds { get; set; }
        

        [DataMember]
        public string AdjustmentReasonExternalCode { get; set; }

        [DataMember]
        public string ScannedCouponCode { get; set; }
    }

    [DataContract]
    public class RedeemOfferResponse
    {
        [DataMember]
        public List<OfferAdjustment> Adjustments { get; set; }
        
        /// <summary>
        /// Set only when the redemption was recorded offline; null otherwise.
        /// </summary>
        [DataMember]
        public Guid? OfflineOfferRedemptionId { get; set; }
    }

}
