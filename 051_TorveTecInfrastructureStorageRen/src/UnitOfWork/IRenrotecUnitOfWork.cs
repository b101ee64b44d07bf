/*
 * Unit-of-work contract over a large Entity Framework model, with one IDbSet property for each
 * entity type. Regions group the sets by topic: configuration, menu items, pricing, components,
 * media, users, jobs, devices, messaging, site config, promos, interface styling and orders, and a
 * few sets sit outside any region. A caller queries or changes entities through these sets, then
 * calls the inherited Commit, CommitAndRefreshChanges or RollbackChanges on the same instance. The
 * using directives sit inside the namespace, so Entities.Configuration and the others resolve
 * against the enclosing namespaces, starting from
 * TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork.
 */
namespace TorveTec.Infrastructure.Storage.Renrotec.UnitOfWork
{
    #region using

    using System.Data.Entity;
    using Entities.Configuration;
    using Entities.MenuItems;
    using Entities.Pricing;

    #endregion

    /// <summary>
    /// A set for a type not listed here can still be had from the inherited CreateSet, which
    /// accepts any class type.
    /// </summary>
    public interface IRenrotecUnitOfWork: IQueryableUnitOfWork
    {
        #region Configuration

        /// <summary>
        /// Each set has only a getter, so callers add, remove and query through the set but cannot
        /// replace it with another.
        /// </summary>
        IDbSet<ApplicationConfiguration> ApplicationConfigurations { get; }

        IDbSet<ApplicationMessage> ApplicationMessages { get; }

        IDbSet<ApplicationType> ApplicationTypes { get; }

        IDbSet<MessageType> MessageTypes { get; }

        IDbSet<Menu> Menus { get; }

        IDbSet<AreaDayPartMenu> AreaDayPartMenus { get; }

        IDbSet<AreaRole> AreaRoles { get; }

        IDbSet<Location> Locations { get; }

        IDbSet<OrderType> OrderTypes { get; }

        IDbSet<LocationOrderType> LocationOrderTypes { get; }

        IDbSet<LocationPrinter> LocationPrinters { get; }

        IDbSet<DayPart> DayParts { get; }

        #endregion

        #region Menu Items
        IDbSet<MenuMenuCategory> MenuMenuCategories { get; }

        IDbSet<MenuItemCategory> MenuItemCategories { get; }

        IDbSet<MenuItemCategoryItem> MenuItemCategoryItems { get; }

        IDbSet<MenuItemCategoryTag> MenuItemCategoryTags { get; }

        IDbSet<MenuItemType> MenuItemTypes { get; }

        IDbSet<ServingOptionCategory> ServingOptionCategories { get; }

        IDbSet<ServingOptionCategoryTag> ServingOptionCategoryTags { get; }

        IDbSet<ComponentCategory> ComponentCategories { get; }

        IDbSet<ComponentCategoryTag> ComponentCategoryTags { get; }

        IDbSet<SalesCategory> SalesCategories { get; }

        IDbSet<PrepCategory> PrepCategories { get; }

        IDbSet<MenuItemPrepCategory> MenuItemPrepCategories { get; }

        IDbSet<Course> Courses { get; }

        #endregion

        #region Pricing

        IDbSet<PricingLevel> PricingLevels { get; }

        IDbSet<PricingLevelJunction> PricingLevelJunctions { get; }

        IDbSet<PricingOverride> PricingOverrides { get; }

        IDbSet<PricingOverrideJunction> PricingOverrideJunctions { get; }

        IDbSet<TaxCategory> TaxCategories { get; }

        IDbSet<TaxRate> TaxRates { get; }


        IDbSet<Rule> Rules { get; }

        IDbSet<AdjustmentReason> AdjustmentReasons { get; }

        IDbSet<AdjustmentType> AdjustmentTypes { get; }
        #endregion

        /// <summary>
        /// ExpediteReasons, MenuItems and ServingOptions sit outside the regions. Regions only
        /// group the code for reading and do not change the contract.
        /// </summary>
        IDbSet<ExpediteReason> ExpediteReasons { get; }

        #region Components

        IDbSet<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; }

        IDbSet<Component> Components { get; }

        #endregion

        #region Media

        IDbSet<MediaItem> MediaItems { get; }

        IDbSet<MediaType> MediaTypes { get; }

        IDbSet<MediaDisplayType> MediaDisplayTypes { get; }

        IDbSet<MenuMediaItem> MenuMediaItems { get; }

        IDbSet<MenuItemMediaItem> MenuItemMediaItems { get; }

        IDbSet<MenuItemCategoryMediaItem> MenuItemCategoryMediaItems { get; }

        IDbSet<ComponentMediaItem> ComponentMediaItems { get; }

        IDbSet<ComponentCategoryMediaItem> ComponentCategoryMediaItems { get; }

        #endregion

        #region Junctions

        IDbSet<MenuItemComponent> MenuItemComponents { get; }

        IDbSet<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; }

        #endregion

        IDbSet<MenuItem> MenuItems { get; }

        IDbSet<ServingOption> ServingOptions { get; }

        #region Users

        IDbSet<User> Users { get; }

        IDbSet<UserRole> UserRoles { get; }

        IDbSet<UserPermission> UserPermissions { get; }

        IDbSet<Role> Roles { get; }

        IDbSet<RolePermission> RolePermissions { get; }

        IDbSet<Permission> Permissions { get; }

        #endregion

        #region Jobs

        IDbSet<Job> Jobs { get; }

        IDbSet<UserJob> UserJobs { get; }

        IDbSet<UserJobRate> UserJobRates { get; }

        #endregion

        #region Devices

        IDbSet<Printer> Printers { get; }

        IDbSet<PrinterModel> PrinterModels { get; }

        IDbSet<Device> Devices { get; }

        IDbSet<DeviceNic> DeviceNics { get; }

        IDbSet<DeviceEventType> DeviceEventTypes { get; }
    
        #endregion

        #region Messaging

        IDbSet<EventType> EventTypes { get; }

        IDbSet<Topic> Topics { get; }

        IDbSet<ListenerType> ListenerTypes { get; }

        #endregion

        #region Config

        IDbSet<Site> Sites { get; }

        IDbSet<SiteHour> SiteHours { get; }

        IDbSet<SystemSetting> SystemSettings { get; }

        IDbSet<Area> Areas { get; }

        IDbSet<Mode> Modes { get; }

        IDbSet<KitchenDisplayMode> KitchenDisplayModes { get; }

        #endregion

        #region Promos

        IDbSet<PromoDisplayEventType> PromoDisplayEventTypes { get; }

        IDbSet<PromoItem> PromoItems { get; }

        IDbSet<PromoType> PromoTypes { get; }

        IDbSet<PromoMediaItem> PromoMediaItems { get; }

        #endregion

        #region Interfaces

        IDbSet<InterfaceColor> InterfaceColors { get; }

        IDbSet<InterfaceDimension> InterfaceDimensions { get; }

        IDbSet<InterfaceFont> InterfaceFonts { get; }

        IDbSet<InterfaceMargin> InterfaceMargins { get; }

        IDbSet<InterfaceMediaItem> InterfaceMediaItems { get; }

        IDbSet<MediaShowMediaItem> MediaShowMediaItems { get; }

        #endregion

        #region Orders

        IDbSet<PaymentOption> PaymentOptions { get; }

        IDbSet<PaymentOptionType> PaymentOptionTypes { get; }

        #endregion

        /// <summary>
        /// The only member with a setter, so a caller can change it between queries on the same
        /// unit of work.
        /// </summary>
        bool ProxyCreationEnabled { get; set; }

    }
}
