// Stand-in for the MELVAVEL cloud back office: its Entity Framework context. The host's tables are
// HostSets held in memory (filled by whoever plays the host); Database runs the raw SQL the plug-ins
// send over them (HostDatabase), and its Connection is Entity Framework's, over the connection string
// named MelvavelContext (the cloud SQL Server; App.config points it at this machine) or, in a program
// without one, SQL Server on this machine.
using System.Configuration;
using System.Data.Entity;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.AppSettings;
using MELVAVEL.DAL.Models.MenuItems;
using MELVAVEL.DAL.Models.Payment;
using MELVAVEL.DAL.UnitOfWork;
using MELVAVEL.DAL.ViewModels.UIGuestLabels;

namespace MELVAVEL.DAL.Infrastructure.DatabaseContext
{
    public class MelvavelContext : DbContext, IMelvavelUnitOfWork
    {
        static MelvavelContext()
        {
            System.Data.Entity.Database.SetInitializer<MelvavelContext>(null);
        }

        private const string ThisMachine = "Data Source=localhost;Initial Catalog=MELVAVEL;Integrated Security=False;Connect Timeout=5";

        public MelvavelContext()
            : base(ConfigurationManager.ConnectionStrings["MelvavelContext"] != null ? "name=MelvavelContext" : ThisMachine)
        {
        }

        /// <summary>
        /// Entity Framework's DbContext.Database returns one Database kept per context; this
        /// property hides it and builds a new HostDatabase on each read, passing on only Entity
        /// Framework's connection.
        /// </summary>
        public new HostDatabase Database => new HostDatabase(base.Database.Connection);

        /// <summary>
        /// Entity Framework reaches the database through a DbSet, whose Add waits for SaveChanges.
        /// Here each read gives a new HostSet whose rows are static per entity type, so every
        /// context in the process shares them and an Add is seen by all at once.
        /// </summary>
        public HostSet<Account> Accounts => new HostSet<Account>();
        public HostSet<AccountFeatureToggle> AccountFeatureToggles => new HostSet<AccountFeatureToggle>();
        public HostSet<AccountLanguage> AccountLanguages => new HostSet<AccountLanguage>();
        public HostSet<AdjustmentMenuItemExclusion> AdjustmentMenuItemExclusions => new HostSet<AdjustmentMenuItemExclusion>();
        public HostSet<AdjustmentReasonLocalization> AdjustmentReasonLocalizations => new HostSet<AdjustmentReasonLocalization>();
        public HostSet<AppLocalization> AppLocalizations => new HostSet<AppLocalization>();
        public HostSet<AreaDayPartMenu> AreaDayPartMenus => new HostSet<AreaDayPartMenu>();
        public HostSet<AreaSite> AreaSites => new HostSet<AreaSite>();
        public HostSet<Area> Areas => new HostSet<Area>();
        public HostSet<CoinDispenser> CoinDispensers => new HostSet<CoinDispenser>();
        public HostSet<Combo> Combos => new HostSet<Combo>();
        public HostSet<ComponentCategoryLocalization> ComponentCategoryLocalizations => new HostSet<ComponentCategoryLocalization>();
        public HostSet<ComponentLocalization> ComponentLocalizations => new HostSet<ComponentLocalization>();
        public HostSet<Component> Components => new HostSet<Component>();
        public HostSet<Concept> Concepts => new HostSet<Concept>();
        public HostSet<ConvenienceCenterCategory> ConvenienceCenterCategories => new HostSet<ConvenienceCenterCategory>();
        public HostSet<ConvenienceCenterCategoryLocalization> ConvenienceCenterCategoryLocalizations => new HostSet<ConvenienceCenterCategoryLocalization>();
        public HostSet<CourseLocalization> CourseLocalizations => new HostSet<CourseLocalization>();
        public HostSet<DayPart> DayParts => new HostSet<DayPart>();
        public HostSet<Device> Devices => new HostSet<Device>();
        public HostSet<FeatureToggle> FeatureToggles => new HostSet<FeatureToggle>();
        public HostSet<GratuityLocalization> GratuityLocalizations => new HostSet<GratuityLocalization>();
        public HostSet<GuestUIDefaultLabel> GuestUIDefaultLabels => new HostSet<GuestUIDefaultLabel>();
        public HostSet<LocationType> LocationTypes => new HostSet<LocationType>();
        public HostSet<MediaItem> MediaItems => new HostSet<MediaItem>();
        public HostSet<MenuItemCategory> MenuItemCategories => new HostSet<MenuItemCategory>();
        public HostSet<MenuItemCategoryAdjustmentReasonInclusion> MenuItemCategoryAdjustmentReasonInclusions => new HostSet<MenuItemCategoryAdjustmentReasonInclusion>();
        public HostSet<MenuItemCategoryItem> MenuItemCategoryItems => new HostSet<MenuItemCategoryItem>();
        public HostSet<MenuItemCategoryLocalization> MenuItemCategoryLocalizations => new HostSet<MenuItemCategoryLocalization>();
        public HostSet<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules => new HostSet<MenuItemComponentCategoryRule>();
        public HostSet<MenuItemComponentServingOption> MenuItemComponentServingOptions => new HostSet<MenuItemComponentServingOption>();
        public HostSet<MenuItemLocalization> MenuItemLocalizations => new HostSet<MenuItemLocalization>();
        public HostSet<MenuItemOverride> MenuItemOverrides => new HostSet<MenuItemOverride>();
        public HostSet<MenuItemSchedulePriceChange> MenuItemSchedulePriceChanges => new HostSet<MenuItemSchedulePriceChange>();
        public HostSet<MenuItem> MenuItems => new HostSet<MenuItem>();
        public HostSet<MenuLocalization> MenuLocalizations => new HostSet<MenuLocalization>();
        public HostSet<MenuMenuCategory> MenuMenuCategories => new HostSet<MenuMenuCategory>();
        public HostSet<Menu> Menus => new HostSet<Menu>();
        public HostSet<OperationMode> OperationModes => new HostSet<OperationMode>();
        public HostSet<OrderType> OrderTypes => new HostSet<OrderType>();
        public HostSet<PaymentDevice> PaymentDevices => new HostSet<PaymentDevice>();
        public HostSet<PaymentOption> PaymentOptions => new HostSet<PaymentOption>();
        public HostSet<PaymentOptionLocalization> PaymentOptionLocalizations => new HostSet<PaymentOptionLocalization>();
        public HostSet<Permission> Permissions => new HostSet<Permission>();
        public HostSet<Printer> Printers => new HostSet<Printer>();
        public HostSet<Program> Programs => new HostSet<Program>();
        public HostSet<PromoItemLocalization> PromoItemLocalizations => new HostSet<PromoItemLocalization>();
        public HostSet<PromoItem> PromoItems => new HostSet<PromoItem>();
        public HostSet<PromoMenuItemTrigger> PromoMenuItemTriggers => new HostSet<PromoMenuItemTrigger>();
        public HostSet<Qualifier> Qualifiers => new HostSet<Qualifier>();
        public HostSet<Scale> Scales => new HostSet<Scale>();
        public HostSet<Scanner> Scanners => new HostSet<Scanner>();
        public HostSet<ServingOptionCategoryLocalization> ServingOptionCategoryLocalizations => new HostSet<ServingOptionCategoryLocalization>();
        public HostSet<ServingOptionLocalization> ServingOptionLocalizations => new HostSet<ServingOptionLocalization>();
        public HostSet<SiteCodeGenerated> SitesCodeGenerated => new HostSet<SiteCodeGenerated>();
        public HostSet<SiteLocalization> SiteLocalizations => new HostSet<SiteLocalization>();
        public HostSet<SiteMenuItemExclusion> SiteMenuItemExclusions => new HostSet<SiteMenuItemExclusion>();
        public HostSet<Site> Sites => new HostSet<Site>();
        public HostSet<SystemSetting> SystemSettings => new HostSet<SystemSetting>();
        public HostSet<TaxLocalization> TaxLocalizations => new HostSet<TaxLocalization>();
        public HostSet<UIColorSetting> UIColorSettings => new HostSet<UIColorSetting>();
        public HostSet<UIDimensionSetting> UIDimensionSettings => new HostSet<UIDimensionSetting>();
        public HostSet<UIFontSetting> UIFontSettings => new HostSet<UIFontSetting>();
        public HostSet<UIMarginSetting> UIMarginSettings => new HostSet<UIMarginSetting>();
        public HostSet<UIMediaSettingsDTO> UIMediaSettings => new HostSet<UIMediaSettingsDTO>();
        public HostSet<User> Users => new HostSet<User>();
    }
}
