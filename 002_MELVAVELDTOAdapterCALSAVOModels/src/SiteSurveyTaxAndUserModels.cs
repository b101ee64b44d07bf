/*
 * Data contracts for site configuration, opening hours, dispatch, staff-facing settings, surveys,
 * system settings, taxes, time cards and user mappings, passed around as flat serializable
 * records. Every property is a public auto-property marked [DataMember], so DataContractSerializer
 * reads and writes it under its exact property name, and [Serializable] also lets formatter-based
 * serializers copy the generated backing fields. None of the classes has constructors, validation
 * or methods. Ranges, ordering, and links between records expressed through shared key properties
 * such as SiteId, TaxRateId and UserId are all left to the code that fills and reads them.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract, Serializable]
    public class SiteDeliveryLocations
    {
        [DataMember]
        public Guid SiteDeliveryLocationId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public string LocationName { get; set; }

        [DataMember]
        public bool LimitedDelivery { get; set; }
    }

    [DataContract, Serializable]
    public class SiteDispatchPresetMessage
    {
        /// <summary>
        /// Id is a 64-bit integer, not a Guid, so code that handles record keys uniformly must
        /// allow for Int64 here, as in KitchenSiteKitchenLocations.
        /// </summary>
        [DataMember]
        public Int64 Id { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    [DataContract, Serializable]
    public class SiteHours
    {
        [DataMember]
        public Guid SiteHourId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public int OperationId { get; set; }

        /// <summary>
        /// Inside SiteHours the simple name DayOfWeek binds to this short property rather than the
        /// System.DayOfWeek enum, so the enum must be written fully qualified in this class. No
        /// range is enforced, so any short value up to 32767 is accepted.
        /// </summary>
        [DataMember]
        public short DayOfWeek { get; set; }

        [DataMember]
        public string DayOfWeekName { get; set; }

        /// <summary>
        /// StartTime and EndTime are nullable, so null stays distinct from a set time. Nothing
        /// checks that EndTime falls after StartTime.
        /// </summary>
        [DataMember]
        public DateTime? StartTime { get; set; }

        [DataMember]
        public DateTime? EndTime { get; set; }

        [DataMember]
        public string Notes { get; set; }
    }

    [DataContract, Serializable]
    public class SiteLocalizations
    {
        [DataMember]
        public Guid SiteLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Adress1 and Adress2 serialize under these exact spellings, which differ from
        /// Sites.Address1, so mapping between the two classes must pair the properties by hand.
        /// </summary>
        [DataMember]
        public string Adress1 { get; set; }

        [DataMember]
        public string Adress2 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public string CountryCode { get; set; }
    }

    [DataContract, Serializable]
    public class SiteMenuItemLocationRoutes
    {
        [DataMember]
        public Guid SiteMenuItemLocationRouteId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        /// <summary>
        /// Nullable, so a route can be recorded for a site and menu item with no location set.
        /// </summary>
        [DataMember]
        public Guid? LocationId { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool PrintAtLocalPrinter { get; set; }
    }

    [DataContract, Serializable]
    public class Sites
    {
        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Address1 { get; set; }

        /// <summary>
        /// Address1 and Adress2 keep their spellings on the wire. Any rename changes the serialized
        /// member names and stops matching data written under the current names.
        /// </summary>
        [DataMember]
        public string Adress2 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public string CountryCode { get; set; }

        [DataMember]
        public string Phone { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue rather than null, unlike the
        /// nullable kitchen and pay-period times below.
        /// </summary>
        [DataMember]
        public DateTime StartOfBusinessTime { get; set; }

        /// <summary>
        /// Free text that nothing here parses or restricts to day names.
        /// </summary>
        [DataMember]
        public string StartOfBusinessWeek { get; set; }

        [DataMember]
        public DateTime? KitchenOpenTime { get; set; }

        [DataMember]
        public DateTime? KitchenCloseTime { get; set; }

        [DataMember]
        public int VolumeTime { get; set; }

        [DataMember]
        public Guid? DeviceId { get; set; }

        /// <summary>
        /// Nullable decimal, so a missing rate stays distinct from a zero rate and decimal digits
        /// are kept exactly, unlike the double-based TaxRates.Rate.
        /// </summary>
        [DataMember]
        public decimal? DefaultTaxRate { get; set; }

        [DataMember]
        public Guid? TimeClockPrinterId { get; set; }

        [DataMember]
        public DateTime? PayPeriodStartDate { get; set; }

        [DataMember]
        public DateTime? PayPeriodStartTime { get; set; }

        /// <summary>
        /// Stored as a plain string; this class does no time-zone lookup or validation.
        /// </summary>
        [DataMember]
        public string TimeZoneId { get; set; }

        [DataMember]
        public bool EnableSeatNumber { get; set; }

        [DataMember]
        public bool OneWeekPayPeriod { get; set; }

        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public bool IsDispatchDashboardEnabled { get; set; }

        [DataMember]
        public string TextMessagePhoneNumber { get; set; }      
    }

    [DataContract, Serializable]
    public class SiteTransactions
    {
        /// <summary>
        /// A signed 32-bit int, so it holds values up to 2,147,483,647.
        /// </summary>
        [DataMember]
        public Int32 SiteTransactionNumber { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid? ServerId { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }
    }

    [DataContract, Serializable]
    public class KitchenSiteKitchenLocations
    {
        [DataMember]
        public Int64 KitchenSiteKitchenLocationId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }
    }

    [DataContract, Serializable]
    public class StaffFacingSiteMenuItemCategories
    {
        [DataMember]
        public Guid StaffFacingSiteMenuItemCategoryId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid MenuItemCategoryId { get; set; }
    }

    /// <summary>
    /// Has no identifier of its own: a record is just a SiteId and AreaId pair, and nothing here
    /// prevents the same pair from appearing twice.
    /// </summary>
    [DataContract, Serializable]
    public class SiteDispatchArea
    {
        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid AreaId { get; set; }
    }

    [DataContract, Serializable]
    public class StaffFacingSiteSettings
    {
        /// <summary>
        /// SiteId is the only identifier here, so each settings record is tied to its site. Every
        /// bool below defaults to false until set.
        /// </summary>
        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public bool IsGuestCountEnabled { get; set; }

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
        public bool AllowAdvanceOrderOutOfStockItem { get; set; }

        [DataMember]
        public bool ShowNonActiveMenuItemInMenuManager { get; set; }

        [DataMember]
        public bool AutomaticallySendAdvanceOrdersToKitchen { get; set; }

        /// <summary>
        /// Both cash limits are nullable ints, so either can be absent. No check keeps the warning
        /// limit at or below the maximum.
        /// </summary>
        [DataMember]
        public int? BanksDropsDrawerCashWarningLimit { get; set; }

        [DataMember]
        public int? BanksDropsDrawerMaxCashLimit { get; set; }

        [DataMember]
        public bool PrintCheckMemoOnGuestReceipt { get; set; }

        [DataMember]
        public bool AllowPhoneNumEntryInMemberAccount { get; set; }

        [DataMember]
        public bool AllowEmailEntryLookupInMemberAccount { get; set; }

        [DataMember]
        public bool AllowTextToJoin { get; set; }

        /// <summary>
        /// TextToJoinURL and TextToJoinMessage are plain strings; the URL is neither parsed nor
        /// validated here.
        /// </summary>
        [DataMember]
        public string TextToJoinURL { get; set; }

        [DataMember]
        public string TextToJoinMessage { get; set; }
    }

    [DataContract, Serializable]
    public class SurveyQuestions
    {
        [DataMember]
        public Guid SurveyQuestionId { get; set; }

        [DataMember]
        public string Question { get; set; }

        [DataMember]
        public bool RatingEnabled { get; set; }

        [DataMember]
        public bool TextEnabled { get; set; }

        /// <summary>
        /// Each threshold is a nullable int, so a question can have neither, one or both. Nothing
        /// checks that LowerAlertThreshold is below UpperAlertThreshold.
        /// </summary>
        [DataMember]
        public int? UpperAlertThreshold { get; set; }

        [DataMember]
        public string UpperAlertMessage { get; set; }

        [DataMember]
        public int? LowerAlertThreshold { get; set; }

        [DataMember]
        public string LowerAlertMessage { get; set; }

        [DataMember]
        public bool Enabled { get; set; }
    }

    [DataContract, Serializable]
    public class Surveys
    {
        [DataMember]
        public Guid SurveyId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Intro { get; set; }

        [DataMember]
        public string Outro { get; set; }

        [DataMember]
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Joins a survey to a question with a DisplayOrder. It has no key of its own, so keeping each
    /// SurveyId and SurveyQuestionId pair unique is left to callers.
    /// </summary>
    [DataContract, Serializable]
    public class SurveySurveyQuestions
    {
        [DataMember]
        public Guid SurveyId { get; set; }

        [DataMember]
        public Guid SurveyQuestionId { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }
    }

    [DataContract, Serializable]
    public class SystemSettings
    {
        [DataMember]
        public Guid SystemSettingId { get; set; }
        
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Int32? CategoryId { get; set; }

        [DataMember]
        public Int32 NodeTypeId { get; set; }

        /// <summary>
        /// ValueTypeId is only a number stored beside the string Value; nothing here converts Value
        /// to a typed value.
        /// </summary>
        [DataMember]
        public Int32 ValueTypeId { get; set; }

        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Nullable; when set, nothing in this class checks that it matches any SystemSettingId.
        /// </summary>
        [DataMember]
        public Guid? ParentSettingId { get; set; }

        [DataMember]
        public DateTime ModifiedOn { get; set; }

        [DataMember]
        public string Notes { get; set; }        
    }

    [DataContract, Serializable]
    public class TaxCategories
    {
        [DataMember]
        public Guid TaxCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid TaxRateId { get; set; }
    }

    [DataContract, Serializable]
    public class Taxes
    {
        [DataMember]
        public Guid TaxId { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// TaxRate is a decimal here, while TaxRates.Rate is a double. C# requires an explicit cast
        /// in either direction between them, and the conversion may lose exactness.
        /// </summary>
        [DataMember]
        public decimal TaxRate { get; set; }   
        
        [DataMember]
        public Boolean DisplaySeparately { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// DsiplayOrder serializes under this exact spelling, so readers must use the name as
        /// written.
        /// </summary>
        [DataMember]
        public int? DsiplayOrder { get; set; }

        [DataMember]
        public string ExternalTaxId { get; set; }

        [DataMember]
        public string ExternalTaxCode { get; set; }

        [DataMember]
        public Boolean IsSystemGenerated { get; set; }
    }

    [DataContract, Serializable]
    public class TaxLocalizations
    {
        [DataMember]
        public Guid TaxLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid TaxId { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract, Serializable]
    public class TaxRates
    {
        [DataMember]
        public Guid TaxRateId { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// CycleStart, CycleEnd and Rate are doubles, so comparisons on them are subject to binary
        /// floating-point rounding. No check keeps CycleStart at or below CycleEnd.
        /// </summary>
        [DataMember]
        public double CycleStart { get; set; }

        [DataMember]
        public double CycleEnd { get; set; }

        [DataMember]
        public double Rate { get; set; }
    }

    [DataContract, Serializable]
    public class TaxRuleSets
    {
        [DataMember]
        public Guid TaxRuleSetId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int MajorVersion { get; set; }

        [DataMember]
        public int MinorVersion { get; set; }

        /// <summary>
        /// RuleSet, AssemblyPath and ActivityName are plain strings carried as data; this class
        /// neither loads nor checks them.
        /// </summary>
        [DataMember]
        public string RuleSet { get; set; }

        [DataMember]
        public Int16 Status { get; set; }

        [DataMember]
        public string AssemblyPath { get; set; }

        [DataMember]
        public string ActivityName { get; set; }

        [DataMember]
        public DateTime ModifiedDate { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public int Priority { get; set; }
    }

    [DataContract, Serializable]
    public class TaxTables
    {
        [DataMember]
        public Guid TaxTableId { get; set; }

        /// <summary>
        /// The sale bounds are doubles while Tax is a string, so any numeric use of Tax needs
        /// parsing elsewhere. No check keeps AmtOfSaleStart at or below AmtOfSaleEnd.
        /// </summary>
        [DataMember]
        public double AmtOfSaleStart { get; set; }

        [DataMember]
        public double AmtOfSaleEnd { get; set; }

        [DataMember]
        public string Tax { get; set; }

        [DataMember]
        public Guid TaxRateId { get; set; }
    }

    [DataContract, Serializable]
    public class TimeCardSessions
    {
        [DataMember]
        public Guid TimeCardSessionId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid SiteServerId { get; set; }

        /// <summary>
        /// Held as text rather than DateTime, so it is not parsed or validated here, and its format
        /// depends on whoever sets it.
        /// </summary>
        [DataMember]
        public string EndOfPeriodDate { get; set; }

        /// <summary>
        /// DataContractSerializer writes this byte array as base64 text in XML, and a null array
        /// serializes as a nil element.
        /// </summary>
        [DataMember]
        public Byte[] TimeCardData { get; set; }
    }

    [DataContract, Serializable]
    public class Topics
    {
        [DataMember]
        public Guid TopicId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    [DataContract, Serializable]
    public class UserExternalMaps
    {
        /// <summary>
        /// This class has no key of its own: a record links a UserId to ExtUserNumber, ExtUserName
        /// and ExtUserFullName, and nothing here prevents several records for the same UserId.
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public int ExtUserNumber { get; set; }

        [DataMember]
        public string ExtUserName { get; set; }

        [DataMember]
        public string ExtUserFullName { get; set; }
    }

    [DataContract, Serializable]
    public class UserJobRates
    {
        [DataMember]
        public Guid UserJobRateId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid JobId { get; set; }

        /// <summary>
        /// Rate is a decimal, so decimal digits are kept exactly. ActivationDate is non-nullable
        /// and reads as DateTime.MinValue if never set.
        /// </summary>
        [DataMember]
        public decimal Rate { get; set; }

        [DataMember]
        public DateTime ActivationDate { get; set; }
    }
}
