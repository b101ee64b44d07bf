/*
 * Holds per-site flags, texts and cash limits for staff-facing behaviour, keyed by SiteId, and
 * every property is a DataMember. It has no constructor, so on a new instance, and for any member
 * a payload omits, the booleans are false, the two cash limits are null and the strings are null.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Sites
{
    [Serializable]
    [DataContract]
    public class StaffFacingSiteSetting
    {
        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public bool IsGuestCountEnabled { get; set; }

        /// <summary>
        /// WarningText and ResolutionText have no default, so they are null until set.
        /// </summary>
        [DataMember]
        public string WarningText { get; set; }

        [DataMember]
        public string ResolutionText { get; set; }

        [DataMember]
        public bool IsAllowMenuItemCoursing { get; set; }

        [DataMember]
        public bool AdvanceOrderRequiredCustomerAccount { get; set; }

        [DataMember]
        public bool DisplayAllChecksFromLocationMap { get; set; }

        [DataMember]
        public bool AllowPhoneEntryOfMemberAccountOnDevice { get; set; }

        [DataMember]
        public bool AllowCheckMemo { get; set; }

        [DataMember]
        public bool AllowItemMemo { get; set; }

        [DataMember]
        public bool AllowGuestIdentifier { get; set; }

        [DataMember]
        public bool AllowCustomerDetailsMasking { get; set; }

        [DataMember]
        public bool ShowNonActiveMenuItemInMenuManager { get; set; }

        /// <summary>
        /// Both cash limits are int?, so null, meaning no value set, stays distinct from a limit of
        /// zero.
        /// </summary>
        [DataMember]
        public int? BanksDropsDrawerCashWarningLimit { get; set; }

        [DataMember]
        public int? BanksDropsDrawerMaxCashLimit { get; set; }

        [DataMember]
        public bool AllowTextToJoin { get; set; }

        /// <summary>
        /// TextToJoinURL and TextToJoinMessage are plain strings, and nothing here ties them to
        /// AllowTextToJoin.
        /// </summary>
        [DataMember]
        public string TextToJoinURL { get; set; }

        [DataMember]
        public string TextToJoinMessage { get; set; }

        [DataMember]
        public bool AutomaticallySendAdvanceOrdersToKitchen { get; set; }

        [DataMember]
        public bool AllowPhoneNumEntryInMemberAccount { get; set; }

        [DataMember]
        public bool AllowEmailEntryLookupInMemberAccount { get; set; }
    }
}
