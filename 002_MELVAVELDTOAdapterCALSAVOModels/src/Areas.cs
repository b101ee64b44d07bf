using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-Areas.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class Areas
    {

        /// <summary>
        ///   Field name: "AreaId"
        /// </summary>
        [DataMember]
        public Guid AreaId { get; set; }

        /// <summary>
        ///   Field name: "Name"
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///   Field name: "Description"
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        ///   Field name: "AgeverificationRequired"
        /// </summary>
        [DataMember]
        public bool AgeverificationRequired { get; set; }

        /// <summary>
        ///   Field name: "PreAuthRequired"
        /// </summary>
        [DataMember]
        public bool PreAuthRequired { get; set; }

        /// <summary>
        ///   Field name: "ExternalCode"
        /// </summary>
        [DataMember]
        public int? ExternalCode { get; set; }

        /// <summary>
        ///   Field name: "ModeId"
        /// </summary>
        [DataMember]
        public Guid? ModeId { get; set; }

        /// <summary>
        ///   Field name: "KitchenDisplayModeId"
        /// </summary>
        [DataMember]
        public Guid? KitchenDisplayModeId { get; set; }

        /// <summary>
        ///   Field name: "KitchenDestinationDisplayModeId"
        /// </summary>
        [DataMember]
        public Guid? KitchenDestinationDisplayModeId { get; set; }

        /// <summary>
        ///   Enables the workflow requirement for prompting for a guest's identifier as part of an area workflow.
        /// </summary>
        [DataMember]
        public bool IsGuestIdentifierRequired { get; set; }

        /// <summary>
        ///   If TRUE, enables the seat number to be shown on the item line in staff UI.
        /// </summary>
        [DataMember]
        public bool EnableSeatNumber { get; set; }

        /// <summary>
        /// If TRUE, the item catgegory must be selected on the item sub category selector page.
        /// If FALSE, selection or displaying the sub category selector screen is skipped.
        /// </summary>
        [DataMember]
        public bool IsItemCategoryRequired { get; set; }

        /// <summary>
        ///   Defines the behavior of Search Buttons when inputting data in the table editor for discounts, adjustment
        ///   where clauses leveraging customer search.
        /// </summary>
        [DataMember]
        public int MSRBehavior { get; set; }

        /// <summary>
        ///   Field name: "Icon"
        /// </summary>
        [DataMember]
        public int Icon { get; set; }

        /// <summary>
        /// Allows user to search by Customer ID in staff UI.
        /// </summary>
        [DataMember]
        public bool UseEnhancedSearch { get; set; }

        /// <summary>
        ///   Field name: "EnableTextMessaging"
        /// </summary>
        [DataMember]
        public bool EnableTextMessaging { get; set; }

        /// <summary>
        ///   Field name: "UseEnhancedStartTab"
        /// </summary>
        [DataMember]
        public bool UseEnhancedStartTab { get; set; }

        /// <summary>
        ///   Field name: "IsComboQuantity"
        /// </summary>
        [DataMember]
        public bool IsComboQuantity { get; set; }

        /// <summary>
        ///   Field name: "ShowLocationNumberInCheckSearch"
        /// </summary>
        [DataMember]
        public bool ShowLocationNumberInCheckSearch { get; set; }

        /// <summary>
        ///   Field name: "SendToKitchenWhenFinalized"
        /// </summary>
        [DataMember]
        public bool SendToKitchenWhenFinalized { get; set; }

        /// <summary>
        ///   Field name: "FinalizeOnSendToKitchen"
        /// </summary>
        [DataMember]
        public bool FinalizeOnSendToKitchen { get; set; }

        /// <summary>
        /// Allows payment activities to occur without Staff UI navigation and interaction.
        /// </summary>
        [DataMember]
        public bool FasterPaymentMethod { get; set; }

        /// <summary>
        /// Enables membership information to print on the kitchen printers.
        /// </summary>
        [DataMember]
        public bool PrintMembershipInfoOnKitchen { get; set; }

        /// <summary>
        /// Define if member name will be printed on kitchen ticket if PrintMembershipInfoOnKitchen is TRUE
        /// </summary>
        [DataMember]
        public bool MemberName { get; set; }

        /// <summary>
        /// /// Define if member phone will be printed on kitchen ticket if PrintMembershipInfoOnKitchen is TRUE
        /// </summary>
        [DataMember]
        public bool MemberPhone { get; set; }

        /// <summary>
        /// /// Define if member address will be printed on kitchen ticket if PrintMembershipInfoOnKitchen is TRUE
        /// </summary>
        [DataMember]
        public bool MemberAddress { get; set; }

        /// <summary>
        /// Area-level flag paired with SignatureType and IsSignatureRequired below. The three
        /// travel together as separate members, so renaming one breaks the contract for that field
        /// alone.
        /// </summary>
        [DataMember]
        public bool OverrideSitePaymentSignature { get; set; }
        /// <summary>
        /// Stored as a raw int rather than an enum. Any code that interprets it must agree on the
        /// numeric values, because the contract carries only the number.
        /// </summary>
        [DataMember]
        public int SignatureType { get; set; }
        /// <summary>
        /// Non-nullable, so when the member is missing from the payload the area deserializes as
        /// not requiring a signature.
        /// </summary>
        [DataMember]
        public bool IsSignatureRequired { get; set; }
        /// <summary>
        /// Bool exchanged per area. Its default of false applies whenever the member is absent.
        /// </summary>
        [DataMember]
        public bool IsTippingEnabledByArea { get; set; }
        /// <summary>
        /// Bool exchanged per area. Its default of false applies whenever the member is absent.
        /// </summary>
        [DataMember]
        public bool IsTextToPayEnabled { get; set; }
        /// <summary>
        /// Sits beside SendToKitchenWhenFinalized and FinalizeOnSendToKitchen as an independent
        /// flag. This record does not reconcile them if several are set.
        /// </summary>
        [DataMember]
        public bool IsSendToKitchenOnSubmitForDriveThru { get; set; }
        /// <summary>
        /// Part of the guest identifier flag group together with IsGuestIdentifierRequired. Each
        /// member is serialized independently.
        /// </summary>
        [DataMember]
        public bool UseGuestIdentifierSpeedScreens { get; set; }
        /// <summary>
        /// Independent bool. Nothing in this record ties its value to IsGuestIdentifierRequired.
        /// </summary>
        [DataMember]
        public bool AskForGuestIdentifierBeforeOrdering { get; set; }
        /// <summary>
        /// Independent bool in the guest identifier group. It defaults to false when the member is
        /// absent.
        /// </summary>
        [DataMember]
        public bool UseGuestIdentifierSpeedScreenIcons { get; set; }
        /// <summary>
        /// Non-nullable bool exchanged per area. It defaults to false when the member is absent.
        /// </summary>
        [DataMember]
        public bool EnableAutoFinalizeCheckWhenPaidInFull { get; set; }
        /// <summary>
        /// Non-nullable bool exchanged per area. It defaults to false when the member is absent.
        /// </summary>
        [DataMember]
        public bool DisplayMaskMemberInfoOnReceipts { get; set; }
    }
}
