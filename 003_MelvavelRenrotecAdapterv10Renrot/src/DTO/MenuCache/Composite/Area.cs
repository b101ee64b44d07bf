/*
 * Holds one area's settings as a serializable data contract: an identifier, display text, and a
 * set of flags and integer codes. It has no behaviour. Each auto-property is marked as a data
 * member, so DataContractSerializer writes and reads every one of them, and the Serializable
 * attribute lets field-based formatters copy it as well. Areas gathers these objects into a list,
 * and AreaDayPartMenu points back to an area only through its AreaId Guid.
 */
using System;
using System.ComponentModel;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class Area
    {
        /// <summary>
        /// This is the key that AreaDayPartMenu.AreaId carries. As a Guid it cannot be null, so an
        /// unset value is Guid.Empty.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AreaId { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AgeVerificationRequired { get; set; }
        /// <summary>
        /// Nullable, so a missing external code stays null and is not confused with a real code of
        /// 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PreAuthRequired { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceMode { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KitchenDisplayMode { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsNumberInPartyRequired { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EnableSeatNumber { get; set; }
        /// <summary>
        /// This, Icon and SignatureType are plain ints passed through as given, and nothing in this
        /// class maps them or checks their range.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MSRBehavior { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Icon { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseEnhancedSearch { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsComboQuantity { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EnableTextMessaging { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseEnhancedStartTab { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowLocationNumberInCheckSearch { get; set; }        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SendToKitchenWhenFinalized { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool FasterPaymentMethod { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PrintMembershipInfoOnKitchen { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MemberName { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MemberPhone { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MemberAddress { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OverrideSitePaymentSignature { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SignatureType { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSignatureRequired { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsTippingEnabledByArea { get; set; }
        
    }
}
