/*
 * A data context for a SQL Server Compact database whose file is named by
 * ConfigurationDatabaseParameters.Instance, exposing one set per table and describing how those
 * tables relate. The static constructor switches off database initialization, so the tables must
 * already exist and match this model before the first query. The parameterless constructor builds
 * and owns its own connection. The other constructor borrows one from the caller. OnModelCreating
 * does most of the work: it sets explicit join tables, decimal precision, foreign keys whose names
 * EF would not infer, and SiteId keys for the per-site settings tables, and it turns off cascading
 * delete on almost every required one-to-many relationship.
 */
namespace Renrotec.DAL
{
    using Renrotec.DAL.Connection;
    using Renrotec.DAL.Models;
    using Renrotec.DAL.Models.Localizations;
    using Renrotec.DAL.Models.Upcharges;
    using System.Data.Entity;
    using System.Data.SqlServerCe;

    /// <summary>
    /// Each instance tracks the entities it loads or adds until SaveChanges. Like any DbContext it
    /// is meant for one unit of work on one thread and should be disposed when done.
    /// </summary>
    public class RenrotecModelContainer : DbContext
    {
        /// <summary>
        /// A static constructor runs once per AppDomain, before the first instance is built through
        /// either constructor. Because the initializer is null, EF never creates, checks or seeds
        /// the database. A missing database file or a missing table surfaces as an error on the
        /// first query or save.
        /// </summary>
        static RenrotecModelContainer()
        {
            // Prevent EF6 from using its migration scheme, which conflicts with SQL/CE
            Database.SetInitializer<RenrotecModelContainer>(null);
        }

        /// <summary>
        /// Each instance gets a fresh connection from CreateConnection. The true argument hands
        /// ownership to the context, so disposing the context also disposes that connection. EF
        /// opens and closes it around each query or save as needed.
        /// </summary>
        public RenrotecModelContainer()
            : base(CreateConnection(), true)
        {
        }

        /// <summary>
        /// Works on the caller's connection, which the caller keeps: disposing the context leaves
        /// it open or closed as it was.
        /// </summary>
        public RenrotecModelContainer(System.Data.Common.DbConnection connection)
            : base(connection, false)
        {
        }

        /// <summary>
        /// This is static because it is evaluated as an argument to the base constructor, before
        /// the instance exists. It returns the connection unopened.
        /// </summary>
        private static SqlCeConnection CreateConnection()
        {
            // The configured value is placed only in the Data Source entry. The builder quotes it
            // when needed and adds no other keywords, so every other setting keeps its SQL Server
            // Compact default.
            var connectionString = new SqlCeConnectionStringBuilder
                                       {
                                           DataSource = ConfigurationDatabaseParameters.Instance.ConnectionString,
                                       };
            // Nothing is opened or validated here. A bad path only fails when EF first opens the
            // connection.
            var connection = new SqlCeConnection(connectionString.ToString());

            // When this is reached from the parameterless constructor, the caller never sees this
            // object, and its lifetime ends with the context's Dispose.
            return connection;
        }

        /// <summary>
        /// EF assigns these DbSet properties through their setters when the context is constructed,
        /// so they are never null on a live instance. Being virtual, they can be overridden by a
        /// subclass or test double. The table each one reads comes from the entity type and the
        /// mapping below, not from the property name.
        /// </summary>
        public virtual DbSet<AdjustmentReason> AdjustmentReasons { get; set; }
        public virtual DbSet<AdjustmentReasonTax> AdjustmentReasonTaxes { get; set; }
        public virtual DbSet<AdjustmentType> AdjustmentTypes { get; set; }
        public virtual DbSet<ApplicationConfigurationApplicationMessage> ApplicationConfigurationApplicationMessages { get; set; }
        public virtual DbSet<ApplicationConfiguration> ApplicationConfigurations { get; set; }
        public virtual DbSet<ApplicationMessage> ApplicationMessages { get; set; }
        public virtual DbSet<ApplicationType> ApplicationTypes { get; set; }
        public virtual DbSet<AreaDayPartMenu> AreaDayPartMenus { get; set; }
        public virtual DbSet<AreaGratuity> AreaGratuities { get; set; }
        public virtual DbSet<AreaRole> AreaRoles { get; set; }
        public virtual DbSet<AreaLocationRouteOverride> AreaLocationRouteOverrides { get; set; }
        public virtual DbSet<Area> Areas { get; set; }
        public virtual DbSet<AreaSite> AreaSites { get; set; }
        public virtual DbSet<BreakSiteSetting> BreakSiteSettings { get; set; }
        public virtual DbSet<CardProcessor> CardProcessors { get; set; }
        public virtual DbSet<CoinDispenser> CoinDispensers { get; set; }
        public virtual DbSet<ComboQualifier> ComboQualifiers { get; set; }
        public virtual DbSet<Combo> Combos { get; set; }
        public virtual DbSet<ComponentCategory> ComponentCategories { get; set; }
        public virtual DbSet<ComponentCategoryMediaItem> ComponentCategoryMediaItems { get; set; }
        public virtual DbSet<ComponentCategoryTag> ComponentCategoryTags { get; set; }
        public virtual DbSet<ComponentMediaItem> ComponentMediaItems { get; set; }
        public virtual DbSet<Component> Components { get; set; }
        public virtual DbSet<Course> Courses { get; set; }
        public virtual DbSet<CustomerDisplay> CustomerDisplays { get; set; }
        public virtual DbSet<DayPart> DayParts { get; set; }
        public virtual DbSet<DeviceAlternateLocation> DeviceAlternateLocations { get; set; }
        public virtual DbSet<DeviceConfiguration> DeviceConfigurations { get; set; }
        public virtual DbSet<DeviceEventType> DeviceEventTypes { get; set; }
        public virtual DbSet<DeviceLocation> DeviceLocations { get; set; }
        public virtual DbSet<DeviceNic> DeviceNics { get; set; }
        public virtual DbSet<Device> Devices { get; set; }
        public virtual DbSet<EntityType> EntityTypes { get; set; }
        public virtual DbSet<EventType> EventTypes { get; set; }
        public virtual DbSet<ExpediteReason> ExpediteReasons { get; set; }
        public virtual DbSet<Function> Functions { get; set; }
        public virtual DbSet<Gratuity> Gratuities { get; set; }
        public virtual DbSet<Job> Jobs { get; set; }
        public virtual DbSet<JobPaymentOption> JobPaymentOptions { get; set; }
        /// <summary>
        /// The table name for this type is pinned in OnModelCreating. Otherwise EF's pluralizing
        /// convention would derive a different name from the class name.
        /// </summary>
        public virtual DbSet<JobAreasAccess> JobAreasAccess { get; set; }
        public virtual DbSet<JobAdjustmentReason> JobAdjustmentReasons { get; set; }
        public virtual DbSet<JobManageBreakSiteSetting> JobManageBreakSiteSettings { get; set; }
        public virtual DbSet<JobToTakeBreakSiteSetting> JobToTakeBreakSiteSettings { get; set; }
        public virtual DbSet<KitchenDestinationDisplayMode> KitchenDestinationDisplayModes { get; set; }
        public virtual DbSet<KitchenDisplayMode> KitchenDisplayModes { get; set; }
        public virtual DbSet<ListenerType> ListenerTypes { get; set; }
        public virtual DbSet<LaborCategory> LaborCategories { get; set; }
        public virtual DbSet<LocationOrderType> LocationOrderTypes { get; set; }
        public virtual DbSet<LocationPrinter> LocationPrinters { get; set; }
        public virtual DbSet<Location> Locations { get; set; }
        public virtual DbSet<LocationUser> LocationUsers { get; set; }
        public virtual DbSet<MediaDisplayType> MediaDisplayTypes { get; set; }
        public virtual DbSet<MediaItemPresentationType> MediaItemPresentationTypes { get; set; }
        public virtual DbSet<MediaItem> MediaItems { get; set; }
        public virtual DbSet<MediaItemTag> MediaItemTags { get; set; }
        public virtual DbSet<MediaShowMediaItem> MediaShowMediaItems { get; set; }
        public virtual DbSet<MediaType> MediaTypes { get; set; }
        public virtual DbSet<MenuItemCategory> MenuItemCategories { get; set; }
        public virtual DbSet<MenuItemCategoryItem> MenuItemCategoryItems { get; set; }
        public virtual DbSet<MenuItemCategoryMediaItem> MenuItemCategoryMediaItems { get; set; }
        public virtual DbSet<MenuItemCategoryTag> MenuItemCategoryTags { get; set; }
        public virtual DbSet<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; }
        public virtual DbSet<MenuItemComponent> MenuItemComponents { get; set; }
        public virtual DbSet<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        public virtual DbSet<MenuItemMediaItem> MenuItemMediaItems { get; set; }
        public virtual DbSet<MenuItemPrepCategory> MenuItemPrepCategories { get; set; }
        public virtual DbSet<MenuItem> MenuItems { get; set; }
        public virtual DbSet<MenuItemTax> MenuItemTaxes { get; set; }
        public virtual DbSet<MenuItemType> MenuItemTypes { get; set; }
        public virtual DbSet<MenuMediaItem> MenuMediaItems { get; set; }
        public virtual DbSet<MenuMenuCategory> MenuMenuCategories { get; set; }
        public virtual DbSet<Menu> Menus { get; set; }
        public virtual DbSet<MenuTax> MenuTaxes { get; set; }
        public virtual DbSet<MessageType> MessageTypes { get; set; }
        public virtual DbSet<Mode> Modes { get; set; }
        public virtual DbSet<OperationMode> OperationModes { get; set; }
        public virtual DbSet<OrderType> OrderTypes { get; set; }
        public virtual DbSet<PaidOutReason> PaidOutReasons { get; set; }
        /// <summary>
        /// The singular property name affects only how code reaches the set. It does not rename the
        /// table. The same holds for PricingOverride and PricingOverrideJunction below.
        /// </summary>
        public virtual DbSet<PaymentAuthorizationStatus> PaymentAuthorizationStatus { get; set; }
        public virtual DbSet<PaymentOption> PaymentOptions { get; set; }
        public virtual DbSet<PaymentOptionType> PaymentOptionTypes { get; set; }
        public virtual DbSet<PaymentReason> PaymentReasons { get; set; }
        public virtual DbSet<WebOrderingPaymentOption> WebOrderingPaymentOptions { get; set; }
        public virtual DbSet<WebOrderingArea> WebOrderingAreas { get; set; }
        public virtual DbSet<PermissionFunction> PermissionFunctions { get; set; }
        public virtual DbSet<Permission> Permissions { get; set; }
        public virtual DbSet<PrepCategory> PrepCategories { get; set; }
        public virtual DbSet<PricedObjectExternalCode> PricedObjectExternalCodes { get; set; }
        public virtual DbSet<PricingLevelJunction> PricingLevelJunctions { get; set; }
        public virtual DbSet<PricingLevel> PricingLevels { get; set; }
        public virtual DbSet<PricingOverride> PricingOverride { get; set; }
        public virtual DbSet<PricingOverrideJunction> PricingOverrideJunction { get; set; }
        public virtual DbSet<PrinterFailoverPrinter> PrinterFailoverPrinters { get; set; }
        public virtual DbSet<PrinterModel> PrinterModels { get; set; }
        public virtual DbSet<Printer> Printers { get; set; }
        public virtual DbSet<Drawer> Drawers { get; set; }
        public virtual DbSet<ProgramEntity> ProgramEntities { get; set; }
        public virtual DbSet<ProgramQualifier> ProgramQualifiers { get; set; }
        public virtual DbSet<Program> Programs { get; set; }
        public virtual DbSet<QualifierArea> QualifierAreas { get; set; }
        public virtual DbSet<QualifierMenuItemExclusion> QualifierMenuItemExclusions { get; set; }
        public virtual DbSet<QualifierMenuItem> QualifierMenuItems { get; set; }
        public virtual DbSet<Qualifier> Qualifiers { get; set; }
        public virtual DbSet<ReportingCategoryItem> ReportingCategoryItems { get; set; }
        public virtual DbSet<ReportingSalesCategoryItem> ReportingSalesCategoryItems { get; set; }
        public virtual DbSet<RolePermission> RolePermissions { get; set; }
        public virtual DbSet<Role> Roles { get; set; }
        public virtual DbSet<Rule> Rules { get; set; }
        public virtual DbSet<SalesCategory> SalesCategories { get; set; }
        public virtual DbSet<Scale> Scales { get; set; }
        public virtual DbSet<PaymentDevice> PaymentDevices { get; set; }
        public virtual DbSet<Scanner> Scanners { get; set; }
        public virtual DbSet<ServingOptionCategory> ServingOptionCategories { get; set; }
        public virtual DbSet<ServingOptionCategoryMediaItem> ServingOptionCategoryMediaItems { get; set; }
        public virtual DbSet<ServingOptionCategoryTag> ServingOptionCategoryTags { get; set; }
        public virtual DbSet<ServingOptionMediaItem> ServingOptionMediaItems { get; set; }
        public virtual DbSet<ServingOption> ServingOptions { get; set; }
        public virtual DbSet<SiteHour> SiteHours { get; set; }
        public virtual DbSet<SiteMenuItemLocationRoute> SiteMenuItemLocationRoutes { get; set; }
        public virtual DbSet<ComponentSiteLocationRoute> ComponentSiteLocationRoutes { get; set; }
        public virtual DbSet<Site> Sites { get; set; }
        public virtual DbSet<SiteTransaction> SiteTransactions { get; set; }
        public virtual DbSet<SystemSetting> SystemSettings { get; set; }
        public virtual DbSet<TaxCategory> TaxCategories { get; set; }
        public virtual DbSet<Tax> Taxes { get; set; }
        public virtual DbSet<TaxRate> TaxRates { get; set; }
        public virtual DbSet<TaxRuleSet> TaxRuleSets { get; set; }
        public virtual DbSet<TaxTable> TaxTables { get; set; }
        public virtual DbSet<TimeCardSession> TimeCardSessions { get; set; }
        public virtual DbSet<Topic> Topics { get; set; }
        public virtual DbSet<UserExternalMap> UserExternalMaps { get; set; }
        public virtual DbSet<UserJobRate> UserJobRates { get; set; }
        public virtual DbSet<UserPermission> UserPermissions { get; set; }
        public virtual DbSet<UserRole> UserRoles { get; set; }
        public virtual DbSet<User> Users { get; set; }
        
        /// <summary>
        /// The sets from here on come partly from the Localizations and Upcharges namespaces
        /// imported above. None of them get fluent configuration in OnModelCreating, so their
        /// tables, keys and relationships follow EF conventions and any attributes on the classes.
        /// </summary>
        public virtual DbSet<LayoutSiteMediaItem> LayoutSiteMediaItems { get; set; }
        public virtual DbSet<LayoutSiteSetting> LayoutSiteSettings { get; set; }
        public virtual DbSet<Workflow> Workflows { get; set; }
        public virtual DbSet<StaffFacingSiteSetting> StaffFacingSiteSettings { get; set; }
        public virtual DbSet<AccountLanguage> AccountLanguages { get; set; }
        /// <summary>
        /// These localization sets all sit in the Localizations namespace. Adding a new localized
        /// type means adding its DbSet here and its table to the existing database, since nothing
        /// creates it.
        /// </summary>
        public virtual DbSet<AdjustmentReasonLocalization> AdjustmentReasonLocalizations { get; set; }
        public virtual DbSet<AreaLocalization> AreaLocalizations { get; set; }
        public virtual DbSet<ComponentCategoryLocalization> ComponentCategoryLocalizations { get; set; }
        public virtual DbSet<ComponentLocalization> ComponentLocalizations { get; set; }
        public virtual DbSet<ConvenienceCenterCategoryLocalization> ConvenienceCenterCategoryLocalizations { get; set; }
        public virtual DbSet<CourseLocalization> CourseLocalizations { get; set; }
        public virtual DbSet<GratuityLocalization> GratuityLocalizations { get; set; }
        public virtual DbSet<MenuItemCategoryLocalization> MenuItemCategoryLocalizations { get; set; }
        public virtual DbSet<MenuItemLocalization> MenuItemLocalizations { get; set; }
        public virtual DbSet<MenuLocalization> MenuLocalizations { get; set; }
        public virtual DbSet<PaymentOptionLocalization> PaymentOptionLocalizations { get; set; }
        public virtual DbSet<PromoItemLocalization> PromoItemLocalizations { get; set; }
        public virtual DbSet<ReceiptAccountSettingLocalization> ReceiptAccountSettingLocalizations { get; set; }
        public virtual DbSet<ReceiptLabelLocalization> ReceiptLabelLocalizations { get; set; }
        public virtual DbSet<ReceiptSiteSettingLocalization> ReceiptSiteSettingLocalizations { get; set; }
        public virtual DbSet<ServingOptionCategoryLocalization> ServingOptionCategoryLocalizations { get; set; }
        public virtual DbSet<ServingOptionLocalization> ServingOptionLocalizations { get; set; }
        public virtual DbSet<SiteLocalization> SiteLocalizations { get; set; }
        public virtual DbSet<TaxLocalization> TaxLocalizations { get; set; }
        /// <summary>
        /// These two upcharge types get no fluent configuration below. Any required relationship EF
        /// discovers for them by convention also gets convention cascade delete, unlike the
        /// explicitly configured ones.
        /// </summary>
        public virtual DbSet<ComboQualifierUpcharge> ComboQualifierUpcharges { get; set; }
        public virtual DbSet<ComboQualifierUpchargeItem> ComboQualifierUpchargeItems { get; set; }

        /// <summary>
        /// EF calls this once per AppDomain, when the model for this context type is first built,
        /// and then caches the result. Changes here take effect only on restart, and they must
        /// match the existing schema because no migration runs. Any relationship not configured
        /// here falls back to EF conventions, under which a required one-to-many cascades on
        /// delete.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The join table and both key columns are named explicitly; the left key belongs to
            // AdjustmentReason, the entity being configured. Adding a MenuItem to reason.MenuItems
            // inserts a row into AdjustmentMenuItemExclusions on SaveChanges, and removing it
            // deletes that row. There is no entity class for the join table.
            modelBuilder.Entity<AdjustmentReason>().HasMany(e => e.MenuItems).WithMany(e => e.AdjustmentReasons).Map(m => m.ToTable("AdjustmentMenuItemExclusions").MapLeftKey("AdjustmentReasonId").MapRightKey("MenuItemId"));

            // This is the same pattern as the previous line. Rows of
            // MenuItemCategoryAdjustmentReasonInclusions pair AdjustmentReasonId with
            // MenuItemCategoryId and back both navigation collections.
            modelBuilder.Entity<AdjustmentReason>().HasMany(e => e.MenuItemCategories).WithMany(e => e.AdjustmentReasons).Map(m => m.ToTable("MenuItemCategoryAdjustmentReasonInclusions").MapLeftKey("AdjustmentReasonId").MapRightKey("MenuItemCategoryId"));

            // This is the first of many required one-to-many mappings with cascade turned off.
            // Each AdjustmentReason must have an AdjustmentType. Deleting a type that still has
            // reasons does not remove them: they must be deleted or moved to another type first,
            // or SaveChanges fails.
            modelBuilder.Entity<AdjustmentType>().HasMany(e => e.AdjustmentReasons).WithRequired(e => e.AdjustmentType).WillCascadeOnDelete(false);

            // Precision 18 and scale 4 keep four decimal places, so a rate of 0.0825 is stored
            // exactly, but 0.08125 does not fit and loses its last digit.
            modelBuilder.Entity<ApplicationConfiguration>().Property(e => e.DefaultTaxRate).HasPrecision(18, 4);

            // Scale 0 means the maximum reload amount holds whole units only; a fractional part
            // such as 25.50 is not kept.
            modelBuilder.Entity<ApplicationConfiguration>().Property(e => e.GiftCardMaxReloadAmount).HasPrecision(18, 0);

            // The balance limit is likewise whole units only, matching the reload limit above.
            modelBuilder.Entity<ApplicationConfiguration>().Property(e => e.GiftCardMaxBalance).HasPrecision(18, 0);

            // ApplicationConfigurationApplicationMessage rows need both this configuration and an
            // ApplicationMessage, mapped two lines down. Either parent can only be deleted after
            // its link rows are gone.
            modelBuilder.Entity<ApplicationConfiguration>().HasMany(e => e.ApplicationConfigurationApplicationMessages).WithRequired(e => e.ApplicationConfiguration).WillCascadeOnDelete(false);

            // Every Device needs an ApplicationConfiguration, and it also needs a
            // DeviceConfiguration, mapped further down. A configuration still in use by any device
            // cannot be deleted.
            modelBuilder.Entity<ApplicationConfiguration>().HasMany(e => e.Devices).WithRequired(e => e.ApplicationConfiguration).WillCascadeOnDelete(false);

            modelBuilder.Entity<ApplicationMessage>().HasMany(e => e.ApplicationConfigurationApplicationMessages).WithRequired(e => e.ApplicationMessage).WillCascadeOnDelete(false);

            modelBuilder.Entity<ApplicationType>().HasMany(e => e.ApplicationConfigurations).WithRequired(e => e.ApplicationType).WillCascadeOnDelete(false);

            // This pins the table name to what the pluralizing convention would also produce, so
            // later changes to conventions do not move it.
            modelBuilder.Entity<AreaLocationRouteOverride>().Map(m => m.ToTable("AreaLocationRouteOverrides"));

            // An Area is required by its day-part menus, roles, site links, locations and
            // qualifier links, mapped here and below. It can only be deleted once all of those
            // rows are removed.
            modelBuilder.Entity<Area>().HasMany(e => e.AreaDayPartMenus).WithRequired(e => e.Area).WillCascadeOnDelete(false);

            modelBuilder.Entity<Area>().HasMany(e => e.AreaRoles).WithRequired(e => e.Area).WillCascadeOnDelete(false);

            modelBuilder.Entity<Area>().HasMany(e => e.AreaSites).WithRequired(e => e.Area).WillCascadeOnDelete(false);

            modelBuilder.Entity<Area>().HasMany(e => e.Locations).WithRequired(e => e.Area).WillCascadeOnDelete(false);

            modelBuilder.Entity<Area>().HasMany(e => e.QualifierAreas).WithRequired(e => e.Area).WillCascadeOnDelete(false);

            // The key is SiteId rather than an Id column, so there is at most one BreakSiteSetting
            // per site. Adding a second one with the same SiteId to the same context fails as a
            // duplicate key.
            modelBuilder.Entity<BreakSiteSetting>().Map(m => m.ToTable("BreakSiteSettings")).HasKey(s => s.SiteId);

            modelBuilder.Entity<Combo>().HasMany(e => e.ComboQualifiers).WithRequired(e => e.Combo).WillCascadeOnDelete(false);

            modelBuilder.Entity<ComponentCategory>().HasMany(e => e.ComponentCategoryMediaItems).WithRequired(e => e.ComponentCategory).WillCascadeOnDelete(false);

            modelBuilder.Entity<ComponentCategory>().HasMany(e => e.Components).WithRequired(e => e.ComponentCategory).WillCascadeOnDelete(false);

            modelBuilder.Entity<ComponentCategory>().HasMany(e => e.MenuItemComponentCategoryRules).WithRequired(e => e.ComponentCategory).WillCascadeOnDelete(false);

            modelBuilder.Entity<Component>().HasMany(e => e.MenuItemComponents).WithRequired(e => e.Component).WillCascadeOnDelete(false);

            modelBuilder.Entity<Component>().HasMany(e => e.ComponentSiteLocationRoutes).WithRequired(e => e.Component).WillCascadeOnDelete(false);

            // Cours is the navigation property on PrepCategory that points back to its Course.
            // Every PrepCategory must have one.
            modelBuilder.Entity<Course>().HasMany(e => e.PrepCategories).WithRequired(e => e.Cours).WillCascadeOnDelete(false);

            modelBuilder.Entity<DayPart>().HasMany(e => e.AreaDayPartMenus).WithRequired(e => e.DayPart).WillCascadeOnDelete(false);

            modelBuilder.Entity<DeviceConfiguration>().HasMany(e => e.Devices).WithRequired(e => e.DeviceConfiguration).WillCascadeOnDelete(false);

            modelBuilder.Entity<Device>().HasMany(e => e.DeviceEventTypes).WithRequired(e => e.Device).WillCascadeOnDelete(false);

            modelBuilder.Entity<Device>().HasMany(e => e.DeviceLocations).WithRequired(e => e.Device).WillCascadeOnDelete(false);

            modelBuilder.Entity<Device>().HasMany(e => e.DeviceNics).WithRequired(e => e.Device).WillCascadeOnDelete(false);

            modelBuilder.Entity<Device>().HasMany(e => e.DeviceAlternateLocations).WithRequired(e => e.Device).WillCascadeOnDelete(false);

            modelBuilder.Entity<EntityType>().HasMany(e => e.ProgramEntities).WithRequired(e => e.EntityType).WillCascadeOnDelete(false);

            modelBuilder.Entity<EventType>().HasMany(e => e.DeviceEventTypes).WithRequired(e => e.EventType).WillCascadeOnDelete(false);

            modelBuilder.Entity<Function>().HasMany(e => e.PermissionFunctions).WithRequired(e => e.Function).WillCascadeOnDelete(false);

            // Scale 6 here differs from the scale 4 used for ApplicationConfiguration rates and
            // Job.TipSharePct.
            modelBuilder.Entity<Gratuity>().Property(e => e.Amount).HasPrecision(18, 6);

            // Gratuities and taxes link through the GratuityTax join table, with GratuityId as the
            // left key and TaxId as the right.
            modelBuilder.Entity<Gratuity>().HasMany(e => e.Taxes).WithMany(e => e.Gratuities).Map(m => m.ToTable("GratuityTax").MapLeftKey("GratuityId").MapRightKey("TaxId"));

            // TipSharePct keeps four decimal places, e.g. 0.1250; finer fractions are not stored.
            modelBuilder.Entity<Job>().Property(e => e.TipSharePct).HasPrecision(18, 4);

            modelBuilder.Entity<Job>().HasMany(e => e.UserJobRates).WithRequired(e => e.Job).WillCascadeOnDelete(false);

            modelBuilder.Entity<Job>().HasMany(e => e.JobPaymentOptions).WithRequired(e => e.Job).WillCascadeOnDelete(false);

            // This keeps the table name identical to the class name instead of a pluralized form.
            modelBuilder.Entity<JobAreasAccess>().ToTable("JobAreasAccess");

            // Like BreakSiteSettings, these per-site tables are keyed by SiteId, allowing one row
            // per site. The same applies to the next three lines.
            modelBuilder.Entity<JobManageBreakSiteSetting>().Map(m => m.ToTable("JobManageBreakSiteSettings")).HasKey(s => s.SiteId);

            modelBuilder.Entity<JobToTakeBreakSiteSetting>().Map(m => m.ToTable("JobToTakeBreakSiteSettings")).HasKey(s => s.SiteId);

            modelBuilder.Entity<LayoutSiteSetting>().Map(m => m.ToTable("LayoutSiteSettings")).HasKey(s => s.SiteId);

            modelBuilder.Entity<StaffFacingSiteSetting>().Map(m => m.ToTable("StaffFacingSiteSettings")).HasKey(s => s.SiteId);

            // Location is the required parent of its device, order-type and printer links and of
            // both routing tables. Each must be cleared before a Location can be deleted.
            modelBuilder.Entity<Location>().HasMany(e => e.DeviceLocations).WithRequired(e => e.Location).WillCascadeOnDelete(false);

            modelBuilder.Entity<Location>().HasMany(e => e.LocationOrderTypes).WithRequired(e => e.Location).WillCascadeOnDelete(false);

            modelBuilder.Entity<Location>().HasMany(e => e.LocationPrinters).WithRequired(e => e.Location).WillCascadeOnDelete(false);

            modelBuilder.Entity<Location>().HasMany(e => e.SiteMenuItemLocationRoutes).WithRequired(e => e.Location).WillCascadeOnDelete(false);

            modelBuilder.Entity<Location>().HasMany(e => e.ComponentSiteLocationRoutes).WithRequired(e => e.Location).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaDisplayType>().HasMany(e => e.ComponentCategoryMediaItems).WithRequired(e => e.MediaDisplayType).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaItemPresentationType>().HasMany(e => e.ComponentMediaItems).WithRequired(e => e.MediaItemPresentationType).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaItemPresentationType>().HasMany(e => e.MenuItemCategoryMediaItems).WithRequired(e => e.MediaItemPresentationType).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaItemPresentationType>().HasMany(e => e.MenuMediaItems).WithRequired(e => e.MediaItemPresentationType).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaItem>().HasMany(e => e.ComponentCategoryMediaItems).WithRequired(e => e.MediaItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaItem>().HasMany(e => e.ComponentMediaItems).WithRequired(e => e.MediaItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaItem>().HasMany(e => e.MediaItemTags).WithRequired(e => e.MediaItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaItem>().HasMany(e => e.MenuItemCategoryMediaItems).WithRequired(e => e.MediaItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaItem>().HasMany(e => e.MenuItemMediaItems).WithRequired(e => e.MediaItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MediaItem>().HasMany(e => e.MenuMediaItems).WithRequired(e => e.MediaItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItemCategory>().HasMany(e => e.MenuItemCategoryMediaItems).WithRequired(e => e.MenuItemCategory).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItemCategory>().HasMany(e => e.MenuMenuCategories).WithRequired(e => e.MenuItemCategory).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItem>().HasMany(e => e.Combos).WithRequired(e => e.MenuItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItem>().HasMany(e => e.MenuItemComponentCategoryRules).WithRequired(e => e.MenuItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItem>().HasMany(e => e.MenuItemComponents).WithRequired(e => e.MenuItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItem>().HasMany(e => e.MenuItemMediaItems).WithRequired(e => e.MenuItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItem>().HasMany(e => e.MenuItemPrepCategories).WithRequired(e => e.MenuItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItem>().HasMany(e => e.MenuItemTaxes).WithRequired(e => e.MenuItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItem>().HasMany(e => e.QualifierMenuItemExclusions).WithRequired(e => e.MenuItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItem>().HasMany(e => e.QualifierMenuItems).WithRequired(e => e.MenuItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<MenuItem>().HasMany(e => e.SiteMenuItemLocationRoutes).WithRequired(e => e.MenuItem).WillCascadeOnDelete(false);

            modelBuilder.Entity<Menu>().HasMany(e => e.AreaDayPartMenus).WithRequired(e => e.Menu).WillCascadeOnDelete(false);

            modelBuilder.Entity<Menu>().HasMany(e => e.MenuMediaItems).WithRequired(e => e.Menu).WillCascadeOnDelete(false);

            modelBuilder.Entity<Menu>().HasMany(e => e.MenuMenuCategories).WithRequired(e => e.Menu).WillCascadeOnDelete(false);

            // The foreign key is the MessageType_MessageTypeId property on ApplicationMessage.
            // Setting that value links a message to its type without loading the MessageType
            // entity.
            modelBuilder.Entity<MessageType>().HasMany(e => e.ApplicationMessages).WithRequired(e => e.MessageType).HasForeignKey(s => s.MessageType_MessageTypeId).WillCascadeOnDelete(false);

            modelBuilder.Entity<OrderType>().HasMany(e => e.LocationOrderTypes).WithRequired(e => e.OrderType).WillCascadeOnDelete(false);

            // This relationship is optional and its key is DefaultOrderTypeId, so a Location whose
            // DefaultOrderTypeId is null has no OrderType. It is separate from the required
            // LocationOrderTypes link on the line above.
            modelBuilder.Entity<OrderType>().HasMany(e => e.Locations).WithOptional(e => e.OrderType).HasForeignKey(e => e.DefaultOrderTypeId);

            modelBuilder.Entity<PaymentOptionType>().HasMany(e => e.PaymentOptions).WithRequired(e => e.PaymentOptionType).WillCascadeOnDelete(false);

            modelBuilder.Entity<Permission>().HasMany(e => e.PermissionFunctions).WithRequired(e => e.Permission).WillCascadeOnDelete(false);

            modelBuilder.Entity<Permission>().HasMany(e => e.RolePermissions).WithRequired(e => e.Permission).WillCascadeOnDelete(false);

            modelBuilder.Entity<Permission>().HasMany(e => e.UserPermissions).WithRequired(e => e.Permission).WillCascadeOnDelete(false);

            modelBuilder.Entity<PrepCategory>().HasMany(e => e.MenuItemPrepCategories).WithRequired(e => e.PrepCategory).WillCascadeOnDelete(false);

            modelBuilder.Entity<PricingLevel>().HasMany(e => e.PricingLevelJunctions).WithRequired(e => e.PricingLevel).WillCascadeOnDelete(false);

            modelBuilder.Entity<Printer>().HasMany(e => e.LocationPrinters).WithRequired(e => e.Printer).WillCascadeOnDelete(false);

            // Printer relates to PrinterFailoverPrinter twice, so each side names its key to keep
            // the two apart. For example, a row with PrinterId 1 and FailoverPrinterId 2 appears
            // in printer 1's PrinterFailoverPrinters.
            modelBuilder.Entity<Printer>().HasMany(e => e.PrinterFailoverPrinters).WithRequired(e => e.Printer).HasForeignKey(s => s.PrinterId).WillCascadeOnDelete(false);

            // That same row appears in printer 2's FailoverPrintersToPrinters, through
            // FailoverPrinterId. Deleting either printer needs the row removed first.
            modelBuilder.Entity<Printer>().HasMany(e => e.FailoverPrintersToPrinters).WithRequired(e => e.FailoverPrinter).HasForeignKey(s => s.FailoverPrinterId).WillCascadeOnDelete(false);

            // Site.Printer is backed by TimeClockPrinterId and is optional, so a null value means
            // the site has no such printer.
            modelBuilder.Entity<Printer>().HasMany(e => e.Sites).WithOptional(e => e.Printer).HasForeignKey(s => s.TimeClockPrinterId);

            modelBuilder.Entity<Program>().HasMany(e => e.ProgramEntities).WithRequired(e => e.Program).WillCascadeOnDelete(false);

            modelBuilder.Entity<Program>().HasMany(e => e.ProgramQualifiers).WithRequired(e => e.Program).WillCascadeOnDelete(false);

            modelBuilder.Entity<Qualifier>().HasMany(e => e.ProgramQualifiers).WithRequired(e => e.Qualifier).WillCascadeOnDelete(false);

            modelBuilder.Entity<Qualifier>().HasMany(e => e.QualifierAreas).WithRequired(e => e.Qualifier).WillCascadeOnDelete(false);

            modelBuilder.Entity<Qualifier>().HasMany(e => e.QualifierMenuItemExclusions).WithRequired(e => e.Qualifier).WillCascadeOnDelete(false);

            modelBuilder.Entity<Qualifier>().HasMany(e => e.QualifierMenuItems).WithRequired(e => e.Qualifier).WillCascadeOnDelete(false);

            modelBuilder.Entity<Role>().HasMany(e => e.RolePermissions).WithRequired(e => e.Role).WillCascadeOnDelete(false);

            modelBuilder.Entity<Role>().HasMany(e => e.UserRoles).WithRequired(e => e.Role).WillCascadeOnDelete(false);

            modelBuilder.Entity<Rule>().HasMany(e => e.MenuItemComponentCategoryRules).WithRequired(e => e.Rule).WillCascadeOnDelete(false);

            // Whatever ReportGroupSalesCategories holds must have a ReportingCategoryItem. With
            // cascade off, those rows must go before the item can be deleted.
            modelBuilder.Entity<ReportingCategoryItem>().HasMany(e => e.ReportGroupSalesCategories).WithRequired(e => e.ReportingCategoryItem).WillCascadeOnDelete(false);

            // Every MenuItem must belong to a SalesCategory. A category still used by menu items
            // cannot be deleted.
            modelBuilder.Entity<SalesCategory>().HasMany(e => e.MenuItems).WithRequired(e => e.SalesCategory).WillCascadeOnDelete(false);

            modelBuilder.Entity<SalesCategory>().HasMany(e => e.ReportingSalesCategoryItems).WithRequired(e => e.SalesCategory).WillCascadeOnDelete(false);

            modelBuilder.Entity<ServingOptionCategory>().HasMany(e => e.ServingOptions).WithRequired(e => e.ServingOptionCategory).WillCascadeOnDelete(false);

            modelBuilder.Entity<ServingOption>().HasMany(e => e.MenuItemComponentServingOptions).WithRequired(e => e.ServingOption).WillCascadeOnDelete(false);

            // Site.DefaultTaxRate keeps six decimal places against four on
            // ApplicationConfiguration.DefaultTaxRate. A site rate of 0.072125 stored here would
            // lose its last two digits if copied to the configuration.
            modelBuilder.Entity<Site>().Property(e => e.DefaultTaxRate).HasPrecision(18, 6);

            modelBuilder.Entity<Site>().HasMany(e => e.AreaSites).WithRequired(e => e.Site).WillCascadeOnDelete(false);

            modelBuilder.Entity<Site>().HasMany(e => e.SiteHours).WithRequired(e => e.Site).WillCascadeOnDelete(false);

            modelBuilder.Entity<Site>().HasMany(e => e.SiteMenuItemLocationRoutes).WithRequired(e => e.Site).WillCascadeOnDelete(false);

            modelBuilder.Entity<Site>().HasMany(e => e.ComponentSiteLocationRoutes).WithRequired(e => e.Site).WillCascadeOnDelete(false);

            modelBuilder.Entity<Site>().HasMany(e => e.SiteTransactions).WithRequired(e => e.Site).WillCascadeOnDelete(false);

            modelBuilder.Entity<Site>().HasMany(e => e.TimeCardSessions).WithRequired(e => e.Site).WillCascadeOnDelete(false);

            // This configures the TaxRate property on Tax, not the TaxRate entity type configured
            // two lines below.
            modelBuilder.Entity<Tax>().Property(e => e.TaxRate).HasPrecision(18, 6);

            modelBuilder.Entity<Tax>().HasMany(e => e.MenuItemTaxes).WithRequired(e => e.Tax).WillCascadeOnDelete(false);

            // A TaxRate entity is the required parent of both TaxCategories and TaxTables.
            modelBuilder.Entity<TaxRate>().HasMany(e => e.TaxCategories).WithRequired(e => e.TaxRate).WillCascadeOnDelete(false);

            modelBuilder.Entity<TaxRate>().HasMany(e => e.TaxTables).WithRequired(e => e.TaxRate).WillCascadeOnDelete(false);

            // As with MessageType above, the key on EventType is the explicitly named
            // Topic_TopicId property.
            modelBuilder.Entity<Topic>().HasMany(e => e.EventTypes).WithRequired(e => e.Topic).HasForeignKey(s => s.Topic_TopicId).WillCascadeOnDelete(false);

            // An AreaRole needs both a UserRole and an Area (see the Area mappings above), so
            // either parent must lose its AreaRoles before deletion.
            modelBuilder.Entity<UserRole>().HasMany(e => e.AreaRoles).WithRequired(e => e.UserRole).WillCascadeOnDelete(false);

            // This is a one-to-zero-or-one link, so EF uses the UserExternalMap's primary key as
            // its foreign key to User. It is the only relationship in this method explicitly set
            // to cascade: deleting a User also deletes its map.
            modelBuilder.Entity<User>().HasOptional(e => e.UserExternalMap).WithRequired(e => e.User).WillCascadeOnDelete();

            modelBuilder.Entity<User>().HasMany(e => e.UserJobRates).WithRequired(e => e.User).WillCascadeOnDelete(false);

            modelBuilder.Entity<User>().HasMany(e => e.UserPermissions).WithRequired(e => e.User).WillCascadeOnDelete(false);

            // Unlike the external map above, a User's job rates, permissions and roles do not
            // cascade and must be removed before the User itself.
            modelBuilder.Entity<User>().HasMany(e => e.UserRoles).WithRequired(e => e.User).WillCascadeOnDelete(false);
        }
    }
}
