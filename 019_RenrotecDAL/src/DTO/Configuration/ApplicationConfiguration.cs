/*
 * Carries one application's settings as a single data contract: payment, tax and gift card
 * amounts, password rules, card-matching patterns, and switches for tipping, kiosk, time clock,
 * signatures, member accounts and reports. It also holds related objects such as the application
 * type, card processors, break configuration, taxes, messages, labor categories and layout media.
 * Every property is a [DataMember] with default options, so a member missing from incoming data is
 * left at its default of false, 0 or null instead of failing deserialization. No constructor is
 * defined and no collection is created here, so each list and collection stays null until
 * something assigns it.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.Commons.Enumerators;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.MediaLibrary;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.Configuration;


namespace Renrotec.DAL.DTO.Configuration
{
    /// <summary>
    /// Represents the default Application Configuration values
    /// </summary>
    [DataContract]
    public class ApplicationConfiguration
    {
        [DataMember]
        public virtual Guid ApplicationConfigurationId { get; set; }
        [DataMember]
        public virtual String Name { get; set; }
        [DataMember]
        public virtual String Description { get; set; }
        /// <summary>
        /// Stored as float, while DefaultTaxRate and the gift card limits are decimal; C# has no
        /// implicit float-to-decimal conversion, so arithmetic that mixes them needs an explicit
        /// cast, and MinPaymentAmount follows the same rule.
        /// </summary>
        [DataMember]
        public virtual float PreAuthAmount { get; set; }
        [DataMember]
        public virtual Decimal DefaultTaxRate { get; set; }
        [DataMember]
        public virtual float MinPaymentAmount { get; set; }
        [DataMember]
        public virtual bool EnableOrderScreenQuantity { get; set; }
        /// <summary>
        /// The minimum and maximum are independent ints, and this class does not check that the
        /// minimum stays at or below the maximum; the bool password rules below apply alongside
        /// these bounds.
        /// </summary>
        [DataMember]
        public virtual Int32 PasswordMinLength { get; set; }
        [DataMember]
        public virtual Int32 PasswordMaxLength { get; set; }
        [DataMember]
        public virtual bool PasswordMayContainSymbols { get; set; }
        [DataMember]
        public virtual bool PasswordMayContainSpaces { get; set; }
        [DataMember]
        public virtual bool PasswordMustContainCapitalLetter { get; set; }
        [DataMember]
        public virtual bool PasswordMustBeginWithLetter { get; set; }
        [DataMember]
        public virtual bool PasswordMustContainNumber { get; set; }
        /// <summary>
        /// Card patterns are plain strings, unlike the compiled Regex on CardProcessor, so each
        /// must be turned into a Regex before use, and a malformed pattern fails only then, when
        /// the Regex constructor throws ArgumentException; CustomerCardRegex, GiftCardRegex and
        /// PmsCardRegEx follow the same rule.
        /// </summary>
        [DataMember]
        public virtual string StaffCardRegex { get; set; }
        [DataMember]
        public virtual string CustomerCardRegex { get; set; }
        [DataMember]
        public virtual string GiftCardRegex { get; set; }
        [DataMember]
        public virtual decimal GiftCardMaxReloadAmount { get; set; }
        [DataMember]
        public virtual decimal GiftCardMaxBalance {get; set;}
        /// <summary>
        /// Not virtual and never initialized here, so this list is null until assigned and a
        /// subclass cannot override it.
        /// </summary>
        [DataMember]
        public List<CardProcessorSummary> CardProcessors { get; set; }
        /// <summary>
        /// The id and the ApplicationType object further down are carried side by side; nothing in
        /// this class keeps ApplicationTypeId equal to ApplicationType.ApplicationTypeId.
        /// </summary>
        [DataMember]
        public virtual Guid ApplicationTypeId { get; set; }
        [DataMember]
        public virtual bool TimeClockEnabled { get; set; }
        /// <summary>
        /// Null until set, so code reading break rules must check it before reaching its
        /// BreakConfig.
        /// </summary>
        [DataMember]
        public virtual BreakConfiguration BreakConfiguration { get; set; }
        [DataMember]
        public virtual bool IsGuestUIEnabled { get; set; }
        [DataMember]
        public virtual bool IsTeamServiceEnabled { get; set; }
        [DataMember]
        public virtual bool IsTableManagementEnabled { get; set; }
        [DataMember]
        public virtual int WebServiceTimeout { get; set; }
        /// <summary>
        /// This member and the next three are not virtual, unlike most here, so a subclass cannot
        /// override them.
        /// </summary>
        [DataMember]
        public String ServerVersion { get; set; }
        [DataMember]
        public Guid ServerSiteId { get; set; }
        [DataMember]
        public string ServerSiteName { get; set; }
        [DataMember]
        public Int32 PlaceOrderReminderTimeout { get; set; }
        [DataMember]
        public virtual Int32 CustomerPaymentSignature { get; set; }
        [DataMember]
        public virtual bool IsTippingEnabled { get; set; }
        [DataMember]
        public virtual bool RequireDeclaredTips { get; set; }
        /// <summary>
        /// A list of decimal percentages that is null until set; nothing here orders, bounds or
        /// deduplicates its entries, and the int SuggestedGratuity and GratuitySelectedByDefault
        /// keep no link to this list.
        /// </summary>
        [DataMember]
        public virtual List<Decimal> SuggestedGratuityPercentages { get; set; }
        [DataMember]
        public virtual Int32 SuggestedGratuity { get; set; }
        [DataMember]
        public virtual bool CashPaymentAllowedInKioskOperationMode { get; set; }
        [DataMember]
        public virtual bool PreOrderEnabled{ get; set; }
        [DataMember]
        public virtual bool EnableVideoOnTheFly { get; set; }
        [DataMember]
        public virtual bool DisplayChecksInExpandedFormat { get; set; }
        [DataMember]
        public virtual bool PrintChecksInExpandedFormat { get; set;}
        [DataMember]
        public virtual bool AllowManualOpenClose { get; set; }
        [DataMember]
        public Boolean IsWebBrowsingEnabled { get; set; }
        [DataMember]
        public virtual String PmsCardRegEx { get; set; }
        [DataMember]
        public string DefaultUrl { get; set; }
        [DataMember]
        public bool EnableEmailReceipt { get; set; }
        [DataMember]
        public bool GroupAdjustmentsByType { get; set; }
        [DataMember]
        public int GratuitySelectedByDefault { get; set; }
        [DataMember]
        public virtual bool EnableSeatNumber { get; set; }
        [DataMember]
        public virtual bool DisplayPaymentListingOnDSR { get; set; }
        [DataMember]
        public virtual bool PrintPaymentListingOnDSR { get; set; }
        [DataMember]
        public virtual bool IsMultipleLanguagesEnabled { get; set; }
        [DataMember]
        public virtual Guid DefaultLanguageId { get; set; }
        [DataMember]
        public virtual bool IsPaymentNotAllowed { get; set; }
        [DataMember]
        public virtual String KioskPrompt { get; set; }
        [DataMember]
        public virtual Boolean OneWeekPayPeriod { get; set; }
        [DataMember]
        public virtual ICollection<LayoutMediaItem> LayoutMediaItems { get; set; }
        [DataMember]
        public virtual bool DefaultToLocationKeypad { get; set; }
        [DataMember]
        public virtual bool IsSignatureRequired { get; set; }
        [DataMember]
        public virtual Int32 SignatureType { get; set; }
        [DataMember]
        public virtual Boolean DisplayAllChecksFromLocationMap { get; set; }
        [DataMember]
        public virtual bool IsIDScanNetVeriScanEnabled { get; set; }
        [DataMember]
        public virtual bool AllowPhoneEntryOfMemberAccountOnDevice { get; set; }
        [DataMember]
        public virtual bool IsAllowMenuItemCoursing { get; set; }
        [DataMember]
        public virtual bool AllowCheckMemo { get; set; }
        [DataMember]
        public virtual bool AllowItemMemo { get; set; }
        [DataMember]
        public virtual bool AllowGuestIdentifier { get; set; }
        /// <summary>
        /// The same enum type also appears on each CardProcessor; this member holds the single
        /// application-wide value.
        /// </summary>
        [DataMember]
        public virtual LoyaltyRegistrationRequirementType LoyaltyRegistrationRequirementType { get; set; }
        /// <summary>
        /// StartOfBusinessTime is a DateTime with no time zone of its own beyond its Kind, and the
        /// zone is carried separately as the BclTimeZoneId string, so the two must be read together
        /// to fix the start of business in time.
        /// </summary>
        [DataMember]
        public DateTime StartOfBusinessTime { get; set; }
        [DataMember]
        public string BclTimeZoneId { get; set; }
        [DataMember]
        public bool AllowCustomerDetailsMasking { get; set; }
        [DataMember]
        public bool ShowNonActiveMenuItemInMenuManager { get; set; }
        [DataMember]
        public bool DisplayQRCodeOnGuestPayment { get; set; }
        [DataMember]
        public bool IsKioskPromptPhoneNumber { get; set; }
        [DataMember]
        public virtual bool RequireStaffToAcknowledgeAdjustments { get; set; }
        [DataMember]
        public virtual bool ReportsExcludeUnacknowledgedAdjustments { get; set; }
        [DataMember]
        public virtual bool IsDispatchDashboardEnabled { get; set; }
        [DataMember]
        public virtual String DispatchDashboardUrl { get; set; }
        [DataMember]
        public virtual String TruCommerceUrl { get; set; }
        [DataMember]
        public virtual bool AllowPhoneNumEntryInMemberAccount { get; set; }
        [DataMember]
        public virtual bool AllowEmailEntryLookupInMemberAccount { get; set; }

        [DataMember]
        public virtual ApplicationType ApplicationType { get; set; }
        [DataMember]
        public ICollection<Message> Messages { get; set; }
        [DataMember]
        public ICollection<Tax> Taxes { get; set; }
        [DataMember]
        public ICollection<LaborCategory> LaborCategories { get; set; }
        [DataMember]
        public bool IsGuestMembershipEnabled { get; set; }
        [DataMember]
        public bool IsConvenienceCenterEnabled { get; set; }
        [DataMember]
        public bool ResetTotalsOnFinalizeCashout { get; set; }
        [DataMember]
        public bool AdvanceOrderRequiredCustomerAccount { get; set; }
        [DataMember]
        public Int32 TimeRecordDecimalPlaces { get; set; }
        [DataMember]
        public bool EnableScanCodeWorkflow { get; set; }
        [DataMember]
        public string CouponParsingEngine { get; set; }
        /// <summary>
        /// Nullable, so a missing limit can be told apart from a limit of zero; nothing here checks
        /// that the warning limit stays below the maximum.
        /// </summary>
        [DataMember]
        public int? BanksDropsDrawerCashWarningLimit { get; set; }
        [DataMember]
        public int? BanksDropsDrawerMaxCashLimit { get; set; }
        [DataMember]
        public bool AllowTextToJoin { get; set; }
        [DataMember]
        public string TextToJoinURL { get; set; }
        [DataMember]
        public string TextToJoinMessage { get; set; }
    }
}
