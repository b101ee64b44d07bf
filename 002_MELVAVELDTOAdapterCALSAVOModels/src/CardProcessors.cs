using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-CardProcessors.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class CardProcessors
    {

        /// <summary>
        ///   Field name: "CardProcessorId"
        /// </summary>
        [DataMember]
        public Guid CardProcessorId { get; set; }

        /// <summary>
        ///   Field name: "SiteId"
        /// </summary>
        [DataMember]
        public Guid SiteId { get; set; }

        /// <summary>
        ///   Field name: "IsDefaultGiftCardProcessor"
        /// </summary>
        [DataMember]
        public bool IsDefaultGiftCardProcessor { get; set; }

        /// <summary>
        ///   Field name: "SupportedCardTypes"
        /// </summary>
        [DataMember]
        public int SupportedCardTypes { get; set; }

        /// <summary>
        ///   Field name: "RegistrationRequirementType"
        /// </summary>
        [DataMember]
        public int RegistrationRequirementType { get; set; }

        /// <summary>
        ///   Field name: "Processor"
        /// </summary>
        [DataMember]
        public int Processor { get; set; }

        /// <summary>
        ///   Field name: "BINRange"
        /// </summary>
        [DataMember]
        public string BINRange { get; set; }

        /// <summary>
        ///   Field name: "BINRangeRegEx"
        /// </summary>
        [DataMember]
        public string BINRangeRegEx { get; set; }

        /// <summary>
        ///   Field name: "Parameters"
        /// </summary>
        [DataMember]
        public string Parameters { get; set; }
        /// <summary>
        /// Loyalty counterpart of IsDefaultGiftCardProcessor, and a separate member. Nothing here
        /// prevents several processors for one site from both being marked default.
        /// </summary>
        [DataMember]
        public bool IsDefaultLoyaltyProcessor { get; set; }
        /// <summary>
        /// Kept as a string separate from BINRange, so gift card and loyalty ranges can differ on
        /// the same processor.
        /// </summary>
        [DataMember]
        public string LoyaltyBINRange { get; set; }
        /// <summary>
        /// Regex text carried as a plain string. It is not validated or compiled by this record.
        /// </summary>
        [DataMember]
        public string LoyaltyBINRangeRegEx { get; set; }
    }
}
