/*
 * Declares the two enumerations the cache manager uses. The members of CacheMemberType name kinds
 * of cached data, and the members of CachingStatusType name the states of a caching run.
 * CacheMemberType is a serializable data contract. CachingStatusType is a plain enum with no
 * serialization attributes.
 */
using System.Runtime.Serialization;
using Renrotec.Common;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Localization;
using log4net;
using Unity;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement
{
    #region Enums
    /// <summary>
    /// Marked as a data contract, so its values cross a DataContractSerializer boundary by member
    /// name. Every member carries EnumMember, and a member without it could not be serialized.
    /// Renaming a member changes its serialized form, so both ends of any exchange must agree on
    /// the names.
    /// </summary>
    [DataContract]
    public enum CacheMemberType
    {
        /// <summary>
        /// No explicit values are given, so the numbers follow declaration order: All is 0, which
        /// is also the default of an unassigned field, JsonFile is 1, and so on. Inserting a member
        /// in the middle shifts every later number, which matters to any code that stores or
        /// compares the integers.
        /// </summary>
        [EnumMember]
        All,
        [EnumMember]
        JsonFile,
        [EnumMember]
        MenuItemsCache,
        [EnumMember]
        SitesCache,
        [EnumMember]
        DailySessionsCache,
        [EnumMember]
        AdjustmentReasonsCache,
        [EnumMember]
        LocationsCache,
        [EnumMember]
        UnavailableItems,
        [EnumMember]
        UsersCache,
        [EnumMember]
        StockLevels,
        [EnumMember]
        JobsCache,
        [EnumMember]
        PrinterSettings,
        [EnumMember]
        CombosCache,
        [EnumMember]
        ProgramsCache,
        [EnumMember]
        CustomerCache,
        [EnumMember]
        TaxCache,
        [EnumMember]
        GratuityCache,
        [EnumMember]
        PaymentOption,
        [EnumMember]
        PrintRouteCache,
        [EnumMember]
        TrainingUserCache,
        [EnumMember]
        GuestFacingOverrideState,
        [EnumMember]
        LaborCategories,
        [EnumMember]
        SiteOpenState,
        [EnumMember]
        Printers,
        [EnumMember]
        Drawers,
        [EnumMember]
        MenusCache,
        [EnumMember]
        SystemSettings,
        [EnumMember]
        WebOrderingData,
        [EnumMember]
        WebOrderingPaymentOption,
        [EnumMember]
        WebOrderingArea,
        [EnumMember]
        AccountLanguagesCache,
        [EnumMember]
        AdjustmentReasonLocalizationsCache,
        [EnumMember]
        AreaLocalizationsCache,
        [EnumMember]
        ComponentCategoryLocalizationsCache,
        [EnumMember]
        ComponentLocalizationsCache,
        [EnumMember]
        ConvenienceCenterCategoryLocalizationsCache,
        [EnumMember]
        CourseLocalizationsCache,
        [EnumMember]
        GratuityLocalizationsCache,
        [EnumMember]
        MenuItemCategoryLocalizationsCache,
        [EnumMember]
        MenuItemLocalizationsCache,
        [EnumMember]
        MenuLocalizationsCache,
        [EnumMember]
        PaymentOptionLocalizationsCache,
        [EnumMember]
        PromoItemLocalizationsCache,
        [EnumMember]
        ReceiptAccountSettingLocalizationsCache,
        [EnumMember]
        ReceiptLabelLocalizationsCache,
        [EnumMember]
        ReceiptSiteSettingLocalizationsCache,
        [EnumMember]
        ServingOptionCategoryLocalizationsCache,
        [EnumMember]
        ServingOptionLocalizationsCache,
        [EnumMember]
        SiteLocalizationsCache,
        [EnumMember]
        TaxLocalizationsCache,
        [EnumMember]
        MiscellaneousConfiguration,
        [EnumMember]
        BreakSettingsCache,
        [EnumMember]
        ComponentPrintRouteCache,
        [EnumMember]
        Teams,
        [EnumMember]
        LaborSchedules,
        [EnumMember]
        CALSAVOJsonCache,
        [EnumMember]
        DrawerAssignments,
        [EnumMember]
        AreasCache
    }

    /// <summary>
    /// Values run from Idle = 0 to CompletedWithErrors = 5 in declaration order, so a new field of
    /// this type starts as Idle.
    /// </summary>
    public enum CachingStatusType
    {
        Idle,
        Initiated,
        Loading,
        Refreshing,
        Completed,
        CompletedWithErrors,
    }
    #endregion
}
