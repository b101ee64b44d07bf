/*
 * Turns the staff-facing settings row from the data layer into a new settings object, one property
 * at a time. The returned object is therefore separate from the one the data layer returned, and
 * callers can change it without affecting that object. Any exception from the data layer reaches
 * the caller, since nothing here catches it.
 */
using Renrotec.DAL;
using System;
using StaffFacingSiteSetting = Renrotec.DAL.DTO.Sites.StaffFacingSiteSetting;

namespace Renrotec.Common.Utils
{
    /// <summary>
    /// Process-wide single instance, created lazily on first access. Each call reads the site's
    /// staff facing settings from the configuration database again; nothing is cached.
    /// </summary>
    public class StaffFacingSiteSettings
    {
        /// <summary>
        /// Lazy is built with its default constructor, which is thread-safe, so concurrent first
        /// reads still create only one instance.
        /// </summary>
        private static Lazy<StaffFacingSiteSettings> _instance = new Lazy<StaffFacingSiteSettings>();
        public static StaffFacingSiteSettings Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Returns a default setting (all switches off) when the site has no settings row, never null.
        /// </summary>
        public StaffFacingSiteSetting GetStaffFacingSiteSettingBySiteId(Guid siteId)
        {
            var s = new StaffFacingSiteSettingsDal().GetStaffFacingSiteSettingBySiteId(siteId);
            if (s == null)
            {
                // Only SiteId is set here; every other property keeps whatever default the
                // settings type gives it.
                return new StaffFacingSiteSetting { SiteId = siteId };
            }
            // Each property is copied by hand, so a property added to the settings type comes back
            // with its default until a line is added here; SiteId is taken from the row, not from
            // the argument.
            return new StaffFacingSiteSetting
            {
                SiteId = s.SiteId,
                IsGuestCountEnabled = s.IsGuestCountEnabled,
                WarningText = s.WarningText,
                ResolutionText = s.ResolutionText,
                IsAllowMenuItemCoursing = s.IsAllowMenuItemCoursing,
                AdvanceOrderRequiredCustomerAccount = s.AdvanceOrderRequiredCustomerAccount,
                DisplayAllChecksFromLocationMap = s.DisplayAllChecksFromLocationMap,
                AllowPhoneEntryOfMemberAccountOnDevice = s.AllowPhoneEntryOfMemberAccountOnDevice,
                AllowCheckMemo = s.AllowCheckMemo,
                AllowItemMemo = s.AllowItemMemo,
                AllowGuestIdentifier = s.AllowGuestIdentifier,
                AllowCustomerDetailsMasking = s.AllowCustomerDetailsMasking,
                ShowNonActiveMenuItemInMenuManager = s.ShowNonActiveMenuItemInMenuManager,
                BanksDropsDrawerCashWarningLimit = s.BanksDropsDrawerCashWarningLimit,
                BanksDropsDrawerMaxCashLimit = s.BanksDropsDrawerMaxCashLimit,
                AllowTextToJoin = s.AllowTextToJoin,
                TextToJoinURL = s.TextToJoinURL,
                TextToJoinMessage = s.TextToJoinMessage,
                AutomaticallySendAdvanceOrdersToKitchen = s.AutomaticallySendAdvanceOrdersToKitchen,
                AllowPhoneNumEntryInMemberAccount = s.AllowPhoneNumEntryInMemberAccount,
                AllowEmailEntryLookupInMemberAccount = s.AllowEmailEntryLookupInMemberAccount
            };
        }
    }
}
