/*
 * Gathers many typed lists into one object, one public list property per record type, so a whole
 * set of records can be built up, passed around and read back as a single value. The constructor
 * gives most of these properties their own empty list, so code can add entries right away. Four
 * properties declared below get no list there and stay null until something assigns them. Every
 * property has a public getter and setter, and the class holds no other state and runs no checks.
 * Which entries go into which list, and how entries in different lists refer to each other, is
 * settled entirely by the code that fills and reads the object.
 */
using System.Collections.Generic;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    /// The only method is the constructor, and nothing validates the contents, so an instance can
    /// hold any mix of lists: empty ones, ones with duplicate entries, or null. The getters return
    /// the stored list itself, so adding to or clearing a list taken from a property changes this
    /// instance. If two instances are given the same list, each sees the other's changes.
    /// </summary>
    public class CALSAVO
    {
        #region Constructor

        /// <summary>
        /// Creates a separate new List&lt;T&gt; for each property it names, so no two properties
        /// start out sharing a list and each of them has Count 0 after construction. A property
        /// declared below with no line here keeps the default value null. A new property that
        /// callers should be able to append to without a null check therefore needs its own line
        /// here as well.
        /// </summary>
        public CALSAVO()
        {
            // Each assignment is independent of the others, so the order of these lines has no
            // effect on the result. All that matters is that each property meant to start non-null
            // has a line here.
            AccountLanguages = new List<AccountLanguages>();
            AdjustmentMenuItemExclusions = new List<AdjustmentMenuItemExclusions>();
            AdjustmentReasonLocalizations = new List<AdjustmentReasonLocalizations>();
            AdjustmentReasons = new List<AdjustmentReasons>();
            AdjustmentReasonTaxes = new List<AdjustmentReasonTaxes>();
            AdjustmentTypes = new List<AdjustmentTypes>();
            ApplicationConfigurationApplicationMessages = new List<ApplicationConfigurationApplicationMessages>();
            ApplicationConfigurations = new List<ApplicationConfigurations>();
            ApplicationMessages = new List<ApplicationMessages>();
            ApplicationTypes = new List<ApplicationTypes>();
            AreaDayPartMenus = new List<AreaDayPartMenus>();
            AreaGratuities = new List<AreaGratuities>();
            AreaLocalizations = new List<AreaLocalizations>();
            AreaLocationRouteOverrides = new List<AreaLocationRouteOverrides>();
            AreaMenuItemCategories = new List<AreaMenuItemCategories>();
            AreaRoles = new List<AreaRoles>();
            Areas = new List<Areas>();
            AreaSites = new List<AreaSites>();
            BreakSiteSettings = new List<BreakSiteSettings>();
            CardProcessors = new List<CardProcessors>();
            CoinDispensers = new List<CoinDispensers>();
            ComboQualifiers = new List<ComboQualifiers>();
            ComboQualifierUpchargeItems = new List<ComboQualifierUpchargeItems>();
            ComboQualifierUpcharges = new List<ComboQualifierUpcharges>();
            Combos = new List<Combos>();
            ComponentCategories = new List<ComponentCategories>();
            ComponentCategoryLocalizations = new List<ComponentCategoryLocalizations>();
            ComponentCategoryMediaItems = new List<ComponentCategoryMediaItems>();
            ComponentCategoryTags = new List<ComponentCategoryTags>();
            ComponentLocalizations = new List<ComponentLocalizations>();
            ComponentMediaItems = new List<ComponentMediaItems>();
            // A List<T> built with the parameterless constructor starts with zero capacity and
            // only allocates storage when the first entry is added. A property that never receives
            // entries costs just the empty list object.
            Components = new List<Components>();
            ComponentSiteLocationRoutes = new List<ComponentSiteLocationRoutes>();
            ComponentSitePrepCategoryPrepTimes = new List<ComponentSitePrepCategoryPrepTimes>();
            ConvenienceCenterCategories = new List<ConvenienceCenterCategories>();
            ConvenienceCenterCategoryLocalizations = new List<ConvenienceCenterCategoryLocalizations>();
            CourseLocalizations = new List<CourseLocalizations>();
            Courses = new List<Courses>();
            CustomerDisplays = new List<CustomerDisplays>();
            DayParts = new List<DayParts>();
            DeviceAlternateLocations = new List<DeviceAlternateLocations>();
            DeviceConfigurations = new List<DeviceConfigurations>();
            DeviceEventTypes = new List<DeviceEventTypes>();
            DeviceLocations = new List<DeviceLocations>();
            DeviceNics = new List<DeviceNics>();
            Devices = new List<Devices>();
            EntityTypes = new List<EntityTypes>();
            EventTypes = new List<EventTypes>();
            ExpediteReasons = new List<ExpediteReasons>();
            Functions = new List<Functions>();
            // The element type here is singular while the property name is plural. The constructed
            // list must match the property's declared List<T> exactly, because List<T> is
            // invariant and a list of any other element type will not compile into this property.
            // Renaming the element type means changing both this line and the property
            // declaration.
            FreshKDSDevices = new List<FreshKDSDevice>();
            FreshKDSLocationSitePairings = new List<FreshKDSLocationSitePairings>();
            Gratuities = new List<Gratuities>();
            GratuityLocalizations = new List<GratuityLocalizations>();
            GratuityTaxes = new List<GratuityTaxes>();
            InterfaceColors = new List<InterfaceColors>();
            InterfaceDimensions = new List<InterfaceDimensions>();
            InterfaceFonts = new List<InterfaceFonts>();
            InterfaceMargins = new List<InterfaceMargins>();
            InterfaceMediaItems = new List<InterfaceMediaItems>();
            ItemReportingCategories = new List<ItemReportingCategory>();
            ItemReportingCategoryMenuItems = new List<ItemReportingCategoryMenuItem>();
            JobAdjustmentReasons = new List<JobAdjustmentReasons>();
            JobAreasAccesses = new List<JobAreasAccesses>();
            JobManageBreakSiteSettings = new List<JobManageBreakSiteSettings>();
            JobPaymentOptions = new List<JobPaymentOptions>();
            JobPermissions = new List<JobPermissions>();
            Jobs = new List<Jobs>();
            JobToTakeBreakSiteSettings = new List<JobToTakeBreakSiteSettings>();
            JobWorkflows = new List<JobWorkflows>();
            KitchenDestinationDisplayModes = new List<KitchenDestinationDisplayModes>();
            KitchenDisplayModes = new List<KitchenDisplayModes>();
            LaborCategories = new List<LaborCategories>();
            LayoutSiteMediaItems = new List<LayoutSiteMediaItems>();
            LayoutSiteSettings = new List<LayoutSiteSettings>();
            ListenerTypes = new List<ListenerTypes>();
            LocationOrderTypes = new List<LocationOrderTypes>();
            LocationPrinters = new List<LocationPrinters>();
            Locations = new List<Locations>();
            LocationUsers = new List<LocationUsers>();
            LocationToFreshKDSDevices = new List<LocationToFreshKDSDevice>();
            MediaDisplayTypes = new List<MediaDisplayTypes>();
            MediaItemPresentationTypes = new List<MediaItemPresentationTypes>();
            // The constructor only prepares empty containers and loads nothing. An instance read
            // right after construction reports no entries in any of these lists, and it is up to
            // the caller to fill them.
            MediaItems = new List<MediaItems>();
            MediaItemTags = new List<MediaItemTags>();
            MediaShowMediaItems = new List<MediaShowMediaItems>();
            MediaTypes = new List<MediaTypes>();
            MenuItemCategories = new List<MenuItemCategories>();
            MenuItemCategoryAdjustmentReasonInclusions = new List<MenuItemCategoryAdjustmentReasonInclusions>();
            MenuItemCategoryItems = new List<MenuItemCategoryItems>();
            MenuItemCategoryLocalizations = new List<MenuItemCategoryLocalizations>();
            MenuItemCategoryMediaItems = new List<MenuItemCategoryMediaItems>();
            MenuItemCategoryTags = new List<MenuItemCategoryTags>();
            MenuItemComponentCategoryRules = new List<MenuItemComponentCategoryRules>();
            MenuItemComponents = new List<MenuItemComponents>();
            MenuItemComponentServingOptions = new List<MenuItemComponentServingOptions>();
            MenuItemLocalizations = new List<MenuItemLocalizations>();
            MenuItemMediaItems = new List<MenuItemMediaItems>();
            MenuItemPrepCategories = new List<MenuItemPrepCategories>();
            MenuItems = new List<MenuItems>();
            MenuItemTaxes = new List<MenuItemTaxes>();
            MenuItemTypes = new List<MenuItemTypes>();
            MenuLocalizations = new List<MenuLocalizations>();
            MenuMediaItems = new List<MenuMediaItems>();
            MenuMenuCategories = new List<MenuMenuCategories>();
            Menus = new List<Menus>();
            MenuTaxes = new List<MenuTaxes>();
            MessageTypes = new List<MessageTypes>();
            Modes = new List<Modes>();
            OperationModes = new List<OperationModes>();
            OrderTypes = new List<OrderTypes>();
            PaidOutReasons = new List<PaidOutReasons>();
            PaymentAuthorizationStatuses = new List<PaymentAuthorizationStatuses>();
            PaymentDevices = new List<PaymentDevices>();
            PaymentOptionLocalizations = new List<PaymentOptionLocalizations>();
            PaymentOptions = new List<PaymentOptions>();
            PaymentOptionTypes = new List<PaymentOptionTypes>();
            PaymentReasons = new List<PaymentReasons>();
            PermissionFunctions = new List<PermissionFunctions>();
            Permissions = new List<Permissions>();
            PrepCategories = new List<PrepCategories>();
            PricedObjectExternalCodes = new List<PricedObjectExternalCodes>();
            PricingLevelJunctions = new List<PricingLevelJunctions>();
            PricingLevels = new List<PricingLevels>();
            PricingOverrideJunctions = new List<PricingOverrideJunctions>();
            PricingOverrides = new List<PricingOverrides>();
            PrinterFailoverPrinters = new List<PrinterFailoverPrinters>();
            PrinterModels = new List<PrinterModels>();
            Printers = new List<Printers>();
            // Sits out of alphabetical order among the neighbouring lines, which changes nothing.
            // The property it fills begins empty rather than null, like every other property
            // assigned here.
            Drawers = new List<Drawers>();
            ProgramEntities = new List<ProgramEntities>();
            ProgramQualifiers = new List<ProgramQualifiers>();
            Programs = new List<Programs>();
            PromoDisplayEventTypes = new List<PromoDisplayEventTypes>();
            PromoItemLocalizations = new List<PromoItemLocalizations>();
            PromoItems = new List<PromoItems>();
            PromoMediaItems = new List<PromoMediaItems>();
            PromoTypes = new List<PromoTypes>();
            QualifierAreas = new List<QualifierAreas>();
            QualifierMenuItemExclusions = new List<QualifierMenuItemExclusions>();
            QualifierMenuItems = new List<QualifierMenuItems>();
            Qualifiers = new List<Qualifiers>();
            ReceiptAccountSettingLocalizations = new List<ReceiptAccountSettingLocalizations>();
            ReceiptLabelLocalizations = new List<ReceiptLabelLocalizations>();
            ReceiptSiteSettingLocalizations = new List<ReceiptSiteSettingLocalizations>();
            ReportingCategoryItems = new List<ReportingCategoryItems>();
            ReportingSalesCategoryItems = new List<ReportingSalesCategoryItems>();
            RolePermissions = new List<RolePermissions>();
            Roles = new List<Roles>();
            Rules = new List<Rules>();
            SalesCategories = new List<SalesCategories>();
            Scales = new List<Scales>();
            Scanners = new List<Scanners>();
            ServingOptionCategories = new List<ServingOptionCategories>();
            ServingOptionCategoryLocalizations = new List<ServingOptionCategoryLocalizations>();
            ServingOptionCategoryMediaItems = new List<ServingOptionCategoryMediaItems>();
            ServingOptionCategoryTags = new List<ServingOptionCategoryTags>();
            ServingOptionLocalizations = new List<ServingOptionLocalizations>();
            ServingOptionMediaItems = new List<ServingOptionMediaItems>();
            ServingOptions = new List<ServingOptions>();
            SiteDeliveryLocations = new List<SiteDeliveryLocations>();
            SiteDispatchAreas = new List<SiteDispatchArea>();
            SiteDispatchPresetMessages = new List<SiteDispatchPresetMessage>();
            SiteHours = new List<SiteHours>();
            SiteLocalizations = new List<SiteLocalizations>();
            SiteMenuItemLocationRoutes = new List<SiteMenuItemLocationRoutes>();
            Sites = new List<Sites>();
            SiteTransactions = new List<SiteTransactions>();
            StaffFacingSiteMenuItemCategories = new List<StaffFacingSiteMenuItemCategories>();
            StaffFacingSiteSettings = new List<StaffFacingSiteSettings>();
            SurveyQuestions = new List<SurveyQuestions>();
            Surveys = new List<Surveys>();
            SurveySurveyQuestions = new List<SurveySurveyQuestions>();
            SystemSettings = new List<SystemSettings>();
            TaxCategories = new List<TaxCategories>();
            Taxes = new List<Taxes>();
            TaxLocalizations = new List<TaxLocalizations>();
            TaxRates = new List<TaxRates>();
            TaxRuleSets = new List<TaxRuleSets>();
            TaxTables = new List<TaxTables>();
            TimeCardSessions = new List<TimeCardSessions>();
            Topics = new List<Topics>();
            UserExternalMaps = new List<UserExternalMaps>();
            UserJobRates = new List<UserJobRates>();
            UserPermissions = new List<UserPermissions>();
            UserRoles = new List<UserRoles>();
            Users = new List<Users>();
            WebOrderingPaymentOptions = new List<WebOrderingPaymentOptions>();
            WebOrderingAreas = new List<WebOrderingAreas>();
            // Last assignment in the constructor. Once it runs, each property named above holds
            // its own empty list, while the four properties with no line here are still null.
            Workflows = new List<Workflows>();
        }

        #endregion Constructor

        /// <summary>
        /// Each property is a plain auto-property. Reading it returns the stored reference without
        /// copying, and writing it replaces that reference outright. Assigning null is allowed, and
        /// afterwards reading Count or enumerating this property throws a NullReferenceException.
        /// </summary>
        public List<AccountLanguages> AccountLanguages { get; set; }
        public List<AdjustmentMenuItemExclusions> AdjustmentMenuItemExclusions { get; set; }
        public List<AdjustmentReasonLocalizations> AdjustmentReasonLocalizations { get; set; }
        public List<AdjustmentReasons> AdjustmentReasons { get; set; }
        public List<AdjustmentReasonTaxes> AdjustmentReasonTaxes { get; set; }
        public List<AdjustmentTypes> AdjustmentTypes { get; set; }
        public List<ApplicationConfigurationApplicationMessages> ApplicationConfigurationApplicationMessages { get; set; }
        public List<ApplicationConfigurations> ApplicationConfigurations { get; set; }
        public List<ApplicationMessages> ApplicationMessages { get; set; }
        public List<ApplicationTypes> ApplicationTypes { get; set; }
        public List<AreaDayPartMenus> AreaDayPartMenus { get; set; }
        public List<AreaGratuities> AreaGratuities { get; set; }
        public List<AreaLocalizations> AreaLocalizations { get; set; }
        public List<AreaLocationRouteOverrides> AreaLocationRouteOverrides { get; set; }
        public List<AreaMenuItemCategories> AreaMenuItemCategories { get; set; }
        public List<AreaRoles> AreaRoles { get; set; }
        /// <summary>
        /// Nothing in this class ties entries in one list to entries in another. A reference from
        /// an entry here to a key in some other list is neither checked nor kept in step when
        /// either list changes.
        /// </summary>
        public List<Areas> Areas { get; set; }
        public List<AreaSites> AreaSites { get; set; }
        public List<BreakSiteSettings> BreakSiteSettings { get; set; }
        public List<CardProcessors> CardProcessors { get; set; }
        public List<CoinDispensers> CoinDispensers { get; set; }
        public List<ComboQualifiers> ComboQualifiers { get; set; }
        public List<ComboQualifierUpchargeItems> ComboQualifierUpchargeItems { get; set; }
        public List<ComboQualifierUpcharges> ComboQualifierUpcharges { get; set; }
        public List<Combos> Combos { get; set; }
        public List<ComponentCategories> ComponentCategories { get; set; }
        public List<ComponentCategoryLocalizations> ComponentCategoryLocalizations { get; set; }
        public List<ComponentCategoryMediaItems> ComponentCategoryMediaItems { get; set; }
        public List<ComponentCategoryTags> ComponentCategoryTags { get; set; }
        public List<ComponentLocalizations> ComponentLocalizations { get; set; }
        public List<ComponentMediaItems> ComponentMediaItems { get; set; }
        /// <summary>
        /// List&lt;T&gt; keeps entries in insertion order and allows the same or equal entries to
        /// appear more than once. Any uniqueness by key must be enforced by whoever adds to this
        /// list.
        /// </summary>
        public List<Components> Components { get; set; }
        public List<ComponentSiteLocationRoutes> ComponentSiteLocationRoutes { get; set; }
        public List<ComponentSitePrepCategoryPrepTimes> ComponentSitePrepCategoryPrepTimes { get; set; }
        public List<ConvenienceCenterCategories> ConvenienceCenterCategories { get; set; }
        public List<ConvenienceCenterCategoryLocalizations> ConvenienceCenterCategoryLocalizations { get; set; }
        public List<CourseLocalizations> CourseLocalizations { get; set; }
        public List<Courses> Courses { get; set; }
        public List<CustomerDisplays> CustomerDisplays { get; set; }
        public List<DayParts> DayParts { get; set; }
        public List<DeviceAlternateLocations> DeviceAlternateLocations { get; set; }
        public List<DeviceConfigurations> DeviceConfigurations { get; set; }
        public List<DeviceEventTypes> DeviceEventTypes { get; set; }
        public List<DeviceLocations> DeviceLocations { get; set; }
        public List<DeviceNics> DeviceNics { get; set; }
        /// <summary>
        /// List&lt;T&gt; takes no locks. If several threads add to this or any other list on one
        /// instance at the same time, the caller has to synchronize them; reads with no concurrent
        /// writer need no lock.
        /// </summary>
        public List<Devices> Devices { get; set; }
        public List<EntityTypes> EntityTypes { get; set; }
        public List<EventTypes> EventTypes { get; set; }
        public List<ExpediteReasons> ExpediteReasons { get; set; }
        /// <summary>
        /// Declared in a different order from its constructor line, which has no effect on
        /// behaviour. Only whether a constructor line exists decides if this property starts empty
        /// or null.
        /// </summary>
        public List<FreshKDSDevice> FreshKDSDevices { get; set; }
        public List<FreshKDSLocationSitePairings> FreshKDSLocationSitePairings { get; set; }
        public List<Functions> Functions { get; set; }
        public List<Gratuities> Gratuities { get; set; }
        public List<GratuityLocalizations> GratuityLocalizations { get; set; }
        public List<GratuityTaxes> GratuityTaxes { get; set; }
        public List<InterfaceColors> InterfaceColors { get; set; }
        public List<InterfaceDimensions> InterfaceDimensions { get; set; }
        public List<InterfaceFonts> InterfaceFonts { get; set; }
        public List<InterfaceMargins> InterfaceMargins { get; set; }
        public List<InterfaceMediaItems> InterfaceMediaItems { get; set; }
        public List<ItemReportingCategory> ItemReportingCategories { get; set; }
        public List<ItemReportingCategoryMenuItem> ItemReportingCategoryMenuItems { get; set; }
        public List<JobAdjustmentReasons> JobAdjustmentReasons { get; set; }
        public List<JobAreasAccesses> JobAreasAccesses { get; set; }
        public List<JobManageBreakSiteSettings> JobManageBreakSiteSettings { get; set; }
        public List<JobPaymentOptions> JobPaymentOptions { get; set; }
        public List<JobPermissions> JobPermissions { get; set; }
        public List<Jobs> Jobs { get; set; }
        public List<JobToTakeBreakSiteSettings> JobToTakeBreakSiteSettings { get; set; }
        public List<JobWorkflows> JobWorkflows { get; set; }
        public List<KitchenDestinationDisplayModes> KitchenDestinationDisplayModes { get; set; }
        public List<KitchenDisplayModes> KitchenDisplayModes { get; set; }
        /// <summary>
        /// Has no line in the constructor, so on a new instance this property is null rather than
        /// an empty list. Code must assign a list before adding to it, and readers must check for
        /// null before using Count, indexing or enumerating it.
        /// </summary>
        public List<KitchenSiteKitchenLocations> KitchenSiteKitchenLocations { get; set; }
        public List<LaborCategories> LaborCategories { get; set; }
        public List<LayoutSiteMediaItems> LayoutSiteMediaItems { get; set; }
        public List<LayoutSiteSettings> LayoutSiteSettings { get; set; }
        public List<ListenerTypes> ListenerTypes { get; set; }
        public List<LocationOrderTypes> LocationOrderTypes { get; set; }
        public List<LocationPrinters> LocationPrinters { get; set; }
        /// <summary>
        /// Replacing this list through the setter swaps the reference for this instance only. Other
        /// code still holding the old list keeps it, and later changes to either list are not seen
        /// in the other.
        /// </summary>
        public List<Locations> Locations { get; set; }
        public List<LocationUsers> LocationUsers { get; set; }
        public List<LocationToFreshKDSDevice> LocationToFreshKDSDevices { get; set; }
        public List<MediaDisplayTypes> MediaDisplayTypes { get; set; }
        public List<MediaItemPresentationTypes> MediaItemPresentationTypes { get; set; }
        public List<MediaItems> MediaItems { get; set; }
        public List<MediaItemTags> MediaItemTags { get; set; }
        public List<MediaShowMediaItems> MediaShowMediaItems { get; set; }
        public List<MediaTypes> MediaTypes { get; set; }
        public List<MenuItemCategories> MenuItemCategories { get; set; }
        public List<MenuItemCategoryAdjustmentReasonInclusions> MenuItemCategoryAdjustmentReasonInclusions { get; set; }
        public List<MenuItemCategoryItems> MenuItemCategoryItems { get; set; }
        public List<MenuItemCategoryLocalizations> MenuItemCategoryLocalizations { get; set; }
        public List<MenuItemCategoryMediaItems> MenuItemCategoryMediaItems { get; set; }
        public List<MenuItemCategoryTags> MenuItemCategoryTags { get; set; }
        public List<MenuItemComponentCategoryRules> MenuItemComponentCategoryRules { get; set; }
        public List<MenuItemComponents> MenuItemComponents { get; set; }
        public List<MenuItemComponentServingOptions> MenuItemComponentServingOptions { get; set; }
        public List<MenuItemLocalizations> MenuItemLocalizations { get; set; }
        public List<MenuItemMediaItems> MenuItemMediaItems { get; set; }
        public List<MenuItemPrepCategories> MenuItemPrepCategories { get; set; }
        /// <summary>
        /// An empty list and a null list are different states. Most properties start empty, so code
        /// testing for data should look at Count. A plain null check is only meaningful for the
        /// four properties the constructor leaves null, or for any property a caller has set to
        /// null.
        /// </summary>
        public List<MenuItems> MenuItems { get; set; }
        public List<MenuItemTaxes> MenuItemTaxes { get; set; }
        public List<MenuItemTypes> MenuItemTypes { get; set; }
        public List<MenuLocalizations> MenuLocalizations { get; set; }
        public List<MenuMediaItems> MenuMediaItems { get; set; }
        public List<MenuMenuCategories> MenuMenuCategories { get; set; }
        public List<Menus> Menus { get; set; }
        public List<MenuTaxes> MenuTaxes { get; set; }
        public List<MessageTypes> MessageTypes { get; set; }
        public List<Modes> Modes { get; set; }
        public List<OperationModes> OperationModes { get; set; }
        public List<OrderTypes> OrderTypes { get; set; }
        public List<PaidOutReasons> PaidOutReasons { get; set; }
        public List<PaymentAuthorizationStatuses> PaymentAuthorizationStatuses { get; set; }
        public List<PaymentDevices> PaymentDevices { get; set; }
        /// <summary>
        /// Also missing from the constructor, so it starts null. Code that adds entries must first
        /// assign a list here, or the Add call throws a NullReferenceException.
        /// </summary>
        public List<PaymentOptionInActiveSites> PaymentOptionInActiveSites { get; set; }
        public List<PaymentOptionLocalizations> PaymentOptionLocalizations { get; set; }
        public List<PaymentOptions> PaymentOptions { get; set; }
        public List<PaymentOptionTypes> PaymentOptionTypes { get; set; }
        public List<PaymentReasons> PaymentReasons { get; set; }
        public List<PermissionFunctions> PermissionFunctions { get; set; }
        public List<Permissions> Permissions { get; set; }
        public List<PrepCategories> PrepCategories { get; set; }
        public List<PricedObjectExternalCodes> PricedObjectExternalCodes { get; set; }
        public List<PricingLevelJunctions> PricingLevelJunctions { get; set; }
        public List<PricingLevels> PricingLevels { get; set; }
        public List<PricingOverrideJunctions> PricingOverrideJunctions { get; set; }
        public List<PricingOverrides> PricingOverrides { get; set; }
        public List<PrinterFailoverPrinters> PrinterFailoverPrinters { get; set; }
        public List<PrinterModels> PrinterModels { get; set; }
        /// <summary>
        /// The instance holds each list by reference, not as a snapshot. Adding to this list after
        /// the instance has been handed to other code changes what that code sees.
        /// </summary>
        public List<Printers> Printers { get; set; }
        public List<Drawers> Drawers { get; set; }
        /// <summary>
        /// Starts null on a new instance because the constructor does not create it, unlike the
        /// Drawers and ProgramEntities properties on either side of it, which begin as empty lists.
        /// </summary>
        public List<DeliveryPlatforms> DeliveryPlatforms { get; set; }
        public List<ProgramEntities> ProgramEntities { get; set; }
        public List<ProgramQualifiers> ProgramQualifiers { get; set; }
        public List<Programs> Programs { get; set; }
        public List<PromoDisplayEventTypes> PromoDisplayEventTypes { get; set; }
        public List<PromoItemLocalizations> PromoItemLocalizations { get; set; }
        public List<PromoItems> PromoItems { get; set; }
        public List<PromoMediaItems> PromoMediaItems { get; set; }
        public List<PromoTypes> PromoTypes { get; set; }
        public List<QualifierAreas> QualifierAreas { get; set; }
        public List<QualifierMenuItemExclusions> QualifierMenuItemExclusions { get; set; }
        public List<QualifierMenuItems> QualifierMenuItems { get; set; }
        public List<Qualifiers> Qualifiers { get; set; }
        public List<ReceiptAccountSettingLocalizations> ReceiptAccountSettingLocalizations { get; set; }
        public List<ReceiptLabelLocalizations> ReceiptLabelLocalizations { get; set; }
        public List<ReceiptSiteSettingLocalizations> ReceiptSiteSettingLocalizations { get; set; }
        public List<ReportingCategoryItems> ReportingCategoryItems { get; set; }
        public List<ReportingSalesCategoryItems> ReportingSalesCategoryItems { get; set; }
        public List<RolePermissions> RolePermissions { get; set; }
        public List<Roles> Roles { get; set; }
        public List<Rules> Rules { get; set; }
        public List<SalesCategories> SalesCategories { get; set; }
        public List<Scales> Scales { get; set; }
        public List<Scanners> Scanners { get; set; }
        public List<ServingOptionCategories> ServingOptionCategories { get; set; }
        public List<ServingOptionCategoryLocalizations> ServingOptionCategoryLocalizations { get; set; }
        public List<ServingOptionCategoryMediaItems> ServingOptionCategoryMediaItems { get; set; }
        public List<ServingOptionCategoryTags> ServingOptionCategoryTags { get; set; }
        public List<ServingOptionLocalizations> ServingOptionLocalizations { get; set; }
        public List<ServingOptionMediaItems> ServingOptionMediaItems { get; set; }
        public List<ServingOptions> ServingOptions { get; set; }
        public List<SiteDeliveryLocations> SiteDeliveryLocations { get; set; }
        public List<SiteDispatchArea> SiteDispatchAreas { get; set; }
        public List<SiteDispatchPresetMessage> SiteDispatchPresetMessages { get; set; }
        public List<SiteHours> SiteHours { get; set; }
        public List<SiteLocalizations> SiteLocalizations { get; set; }
        public List<SiteMenuItemLocationRoutes> SiteMenuItemLocationRoutes { get; set; }
        /// <summary>
        /// An index into this list stays valid only until entries are inserted or removed, because
        /// List&lt;T&gt; shifts later entries to close or open the gap. Code that stores positions
        /// rather than keys must refresh them after any such change.
        /// </summary>
        public List<Sites> Sites { get; set; }
        public List<SiteTransactions> SiteTransactions { get; set; }
        public List<StaffFacingSiteMenuItemCategories> StaffFacingSiteMenuItemCategories { get; set; }
        public List<StaffFacingSiteSettings> StaffFacingSiteSettings { get; set; }
        public List<SurveyQuestions> SurveyQuestions { get; set; }
        public List<Surveys> Surveys { get; set; }
        public List<SurveySurveyQuestions> SurveySurveyQuestions { get; set; }
        public List<SystemSettings> SystemSettings { get; set; }
        public List<TaxCategories> TaxCategories { get; set; }
        public List<Taxes> Taxes { get; set; }
        public List<TaxLocalizations> TaxLocalizations { get; set; }
        public List<TaxRates> TaxRates { get; set; }
        public List<TaxRuleSets> TaxRuleSets { get; set; }
        public List<TaxTables> TaxTables { get; set; }
        public List<TimeCardSessions> TimeCardSessions { get; set; }
        public List<Topics> Topics { get; set; }
        public List<UserExternalMaps> UserExternalMaps { get; set; }
        public List<UserJobRates> UserJobRates { get; set; }
        public List<UserPermissions> UserPermissions { get; set; }
        public List<UserRoles> UserRoles { get; set; }
        /// <summary>
        /// Assigning a new empty list through the setter empties this property for this instance
        /// only. Calling Clear on the existing list empties it for every holder of that same
        /// reference.
        /// </summary>
        public List<Users> Users { get; set; }
        public List<WebOrderingPaymentOptions> WebOrderingPaymentOptions { get; set; }
        public List<WebOrderingAreas> WebOrderingAreas { get; set; }
        /// <summary>
        /// The constructor does not create this list, so it is null on a new instance and must be
        /// assigned before use, unlike the lists on either side of it, which start empty.
        /// </summary>
        public List<WebOrderingChowlyDeliveryPlatforms> WebOrderingChowlyDeliveryPlatforms { get; set; }
        /// <summary>
        /// The class defines no Equals, GetHashCode or ToString of its own. Two instances therefore
        /// compare equal only when they are the same object, even if every list holds the same
        /// entries.
        /// </summary>
        public List<Workflows> Workflows { get; set; }
    }
}
