using System;
using Renrotec.Common;

namespace Renrotec.DAL
{
    /// <summary>
    /// Settings for one site's staff-facing behaviour, keyed by SiteId.
    /// </summary>
    public class StaffFacingSiteSetting
    {
        public Guid  SiteId { get; set; }
        public bool IsGuestCountEnabled { get; set; }
        public string WarningText { get; set; }
        public string ResolutionText { get; set; }
        public bool IsAllowMenuItemCoursing { get; set; }
        public bool AdvanceOrderRequiredCustomerAccount { get; set; }
        public bool DisplayAllChecksFromLocationMap { get; set; }
        public bool AllowPhoneEntryOfMemberAccountOnDevice { get; set; }
        public bool AllowCheckMemo { get; set; }
        public bool AllowItemMemo { get; set; }
        public bool AllowGuestIdentifier { get; set; }
        public bool AllowCustomerDetailsMasking { get; set; }
        public bool ShowNonActiveMenuItemInMenuManager { get; set; }
        /// <summary>
        /// Both cash limits are nullable, so a missing value must be handled by callers and is not
        /// the same as zero.
        /// </summary>
        public int? BanksDropsDrawerCashWarningLimit { get; set; }
        public int? BanksDropsDrawerMaxCashLimit { get; set; }
        public bool AllowTextToJoin { get; set; }
        /// <summary>
        /// The URL and message are only meaningful when AllowTextToJoin is set, and either one may
        /// be null.
        /// </summary>
        public string TextToJoinURL { get; set; }
        public string TextToJoinMessage { get; set; }
        public bool AutomaticallySendAdvanceOrdersToKitchen { get; set; }
        public bool AllowPhoneNumEntryInMemberAccount { get; set; }
        public bool AllowEmailEntryLookupInMemberAccount { get; set; }

    }
}
