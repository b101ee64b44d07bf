/*
 * Entity for one area, holding many per-area flags plus links to day part menus, roles, sites,
 * locations and qualifiers. The constructor starts those five collections empty. The mode and the
 * two kitchen display references are optional foreign keys whose navigations are virtual, so they
 * can be loaded on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Dining or service area holding locations, with its menus by day part, kitchen display modes and role access.
    /// </summary>
    public class Area
    {
        public Area()
        {
            this.AreaDayPartMenus = new HashSet<AreaDayPartMenu>();
            this.AreaRoles = new HashSet<AreaRole>();
            this.AreaSites = new HashSet<AreaSite>();
            this.Locations = new HashSet<Location>();
            this.QualifierAreas = new HashSet<QualifierArea>();
        }

        public System.Guid AreaId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public bool AgeVerificationRequired { get; set; }
        public bool PreAuthRequired { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        /// <summary>
        /// ModeId and both kitchen display mode ids are nullable, so an area may have none of them,
        /// and the matching navigation is then null.
        /// </summary>
        public Nullable<System.Guid> ModeId { get; set; }
        public Nullable<System.Guid> KitchenDisplayModeId { get; set; }
        public Nullable<System.Guid> KitchenDestinationDisplayModeId { get; set; }
        /// <summary>
        /// AccountId is required here, while AdjustmentReason keeps its AccountId nullable.
        /// </summary>
        public System.Guid AccountId { get; set; }
        public bool FinalizeOnSendToKitchen { get; set; }
        public bool IsGuestIdentifierRequired { get; set; }
        public bool EnableSeatNumber { get; set; }
        public bool IsItemCategoryRequired { get; set; }
        /// <summary>
        /// MSRBehavior, Icon and SignatureType are stored as plain ints, and this class enforces no
        /// enum or range on them.
        /// </summary>
        public int MSRBehavior { get; set; }
        public int Icon { get; set; }
        public bool UseEnhancedSearch { get; set; }
        public bool EnableTextMessaging { get; set; }
        public bool UseEnhancedStartTab { get; set; }
        public bool IsComboQuantity { get; set; }
        public bool ShowLocationNumberInCheckSearch { get; set; }
        public bool SendToKitchenWhenFinalized { get; set; }
        public bool FasterPaymentMethod { get; set; }
        public bool PrintMembershipInfoOnKitchen { get; set; }
        public bool MemberName { get; set; }
        public bool MemberPhone { get; set; }
        public bool MemberAddress { get; set; }
        /// <summary>
        /// OverrideSitePaymentSignature is a separate flag from SignatureType and
        /// IsSignatureRequired, and this class does not tie them together.
        /// </summary>
        public bool OverrideSitePaymentSignature { get; set; }
        public int SignatureType { get; set; }
        public bool IsSignatureRequired { get; set; }
        public bool IsTippingEnabledByArea { get; set; }
        public bool IsTextToPayEnabled { get; set; }
        public bool IsSendToKitchenOnSubmitForDriveThru { get; set; }
        public bool UseGuestIdentifierSpeedScreens { get; set; }
        public bool AskForGuestIdentifierBeforeOrdering { get; set; }
        public bool UseGuestIdentifierSpeedScreenIcons { get; set; }
        public bool EnableAutoFinalizeCheckWhenPaidInFull { get; set; }
        public bool DisplayMaskMemberInfoOnReceipts { get; set; }
        /// <summary>
        /// The virtual collections let related rows load on demand. Because the constructor fills
        /// them, they are not null on a new instance unless a caller sets them to null.
        /// </summary>
        public virtual ICollection<AreaDayPartMenu> AreaDayPartMenus { get; set; }
        public virtual ICollection<AreaRole> AreaRoles { get; set; }
        public virtual ICollection<AreaSite> AreaSites { get; set; }
        public virtual ICollection<Location> Locations { get; set; }
        public virtual ICollection<QualifierArea> QualifierAreas { get; set; }
        public virtual KitchenDisplayMode KitchenDisplayMode { get; set; }
        public virtual KitchenDestinationDisplayMode KitchenDestinationDisplayMode { get; set; }
        public virtual Mode Mode { get; set; }
    }
}
