/*
 * Defines the data-contract tree for a serialized menu cache. MenuCache is the root and carries a
 * generation timestamp, a version string and sections for data, interface, menus, games and site;
 * MenuCacheContainer wraps that root in one property. DataDefinition and InterfaceDefinition
 * create every collection in their constructors, so freshly built objects can be filled without
 * null checks. MenuCache creates only its GameDefinitions section, and MenuDefinition creates
 * nothing. The types hold data and have no behaviour beyond those constructors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache
{

    /// <summary>
    /// Only GameDefinitions is created in the constructor. DataDefinitions, InterfaceDefinitions,
    /// MenuDefinitions and SiteDefinitions stay null until the code building the cache assigns
    /// them.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuCache
    {
        /// <summary>
        /// Nothing in this type fills this value, so a new MenuCache holds DateTime.MinValue until
        /// it is assigned.
        /// </summary>
        [DataMember]
        public DateTime MenuGeneratedDate { get; set; }
        /// <summary>
        /// Still a data member, so the id is written at the root as well as under SiteDefinitions.
        /// [Obsolete] only raises a compile-time warning where the property is used. Nothing here
        /// copies one value into the other, so both must be set if they are to agree.
        /// </summary>
        [DataMember]
        [Obsolete("Use SiteDefinitions.SiteId")]
        public Guid SiteId { get; set; }

        [DataMember]
        public DataDefinition DataDefinitions { get; set; }

        [DataMember]
        public InterfaceDefinition InterfaceDefinitions { get; set; }

        [DataMember]
        public MenuDefinition MenuDefinitions { get; set; }
        [DataMember]
        public GameDefinition GameDefinitions { get; set; }

        [DataMember]
        public SiteDefinition SiteDefinitions { get; set; }
        /// <summary>
        /// A public field rather than a property. Its initializer runs with the constructor, so a
        /// cache built in code reports 1.0.0.0. DataContractSerializer skips constructors and
        /// initializers, so a deserialized cache holds whatever Version the data carries, or null
        /// if the data has none.
        /// </summary>
        [DataMember]
        public string Version = "1.0.0.0";

        public MenuCache()
        {
            GameDefinitions = new GameDefinition();
        }
    }
    /// <summary>
    /// Not marked as a data contract, so a serializer treats it by its public properties; it only
    /// wraps the cache under the RenrotecMenuConfiguration name.
    /// </summary>
    public class MenuCacheContainer
    {
        public MenuCache RenrotecMenuConfiguration { get; set; }
    }

    /// <summary>
    /// Groups a site id with a list of Configuration.SiteHour entries; that list starts empty.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SiteDefinition
    {
        public SiteDefinition()
        {
            SiteHours = new List<Configuration.SiteHour>();
        }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public List<Configuration.SiteHour> SiteHours { get; set; }
    }

    /// <summary>
    /// Holds the menu content collections. Some members are collection classes such as Areas or
    /// Rules, and the rest are List&lt;T&gt;. Localization items are kept as bare lists here, not
    /// inside the ICompositeEntity wrappers from the Composite namespace.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DataDefinition
    {
        /// <summary>
        /// Every data member is assigned here, so a DataDefinition built in code has no null
        /// collection. A new member added without a line here would be null on new objects.
        /// </summary>
        public DataDefinition()
        {
            Areas = new Areas();
            ConvenienceCenterCategories = new List<ConvenienceCenterCategory>();
            DayParts = new DayParts();
            Menus = new Menus();
            AreaDayPartMenus = new AreaDayPartMenus();
            ServingOptions = new ServingOptions();
            ServingOptionCategories = new ServingOptionCategories();
            ServingOptionCategoryTags = new ServingOptionCategoryTags();
            Locations = new Locations();
            PricingLevels = new PricingLevels();
            PricingOverrides = new PricingOverrides();
            Printers = new List<Printer>();
            Programs = new List<Program>();
            PromoItems = new PromoItems();
            MenuItemCategories = new MenuItemCategories();
            MenuItemCategoryTags = new MenuItemCategoryTags();
            MenuItems = new Composite.MenuItems();
            Courses = new Courses();
            Components = new Components();
            ComponentCategories = new ComponentCategories();
            ComponentCategoryTags = new ComponentCategoryTags();
            Rules = new Rules();
            PaymentOptions = new List<Configuration.PaymentOption>();
            Qualifiers = new List<Qualifier>();
            // Localization lists come next, one per localized item type. After them come the
            // AccountLanguage list, whose ids AppLocalization entries carry in AccountLanguageId,
            // and the guest UI default labels.
            AdjustmentReasonLocalizations = new List<AdjustmentReasonLocalization>();
            AppLocalizations = new List<AppLocalization>();
            ComponentCategoryLocalizations = new List<ComponentCategoryLocalization>();
            ComponentLocalizations = new List<ComponentLocalization>();
            ConvenienceCenterCategoryLocalizations = new List<ConvenienceCenterCategoryLocalization>();
            CourseLocalizations = new List<CourseLocalization>();
            GratuityLocalizations = new List<GratuityLocalization>();
            MenuItemCategoryLocalizations = new List<MenuItemCategoryLocalization>();
            MenuItemLocalizations = new List<MenuItemLocalization>();
            MenuLocalizations = new List<MenuLocalization>();
            PaymentOptionLocalizations = new List<PaymentOptionLocalization>();
            PromoItemLocalizations = new List<PromoItemLocalization>();
            ServingOptionCategoryLocalizations = new List<ServingOptionCategoryLocalization>();
            ServingOptionLocalizations = new List<ServingOptionLocalization>();
            SiteLocalizations = new List<SiteLocalization>();
            TaxLocalizations = new List<TaxLocalization>();
            AccountLanguages = new List<AccountLanguage>();
            GuestUIDefaultLabelSerializables = new List<GuestUIDefaultLabelSerializable>();
        }

        /// <summary>
        /// Declaration order does not set the serialized order. DataContractSerializer writes
        /// members that have no Order value in alphabetical order.
        /// </summary>
        [DataMember]
        public Areas Areas { get; set; }

        [DataMember]
        public List<ConvenienceCenterCategory> ConvenienceCenterCategories { get; set; }

        [DataMember]
        public Locations Locations { get; set; }

        [DataMember]
        public AreaDayPartMenus AreaDayPartMenus { get; set; }

        [DataMember]
        public DayParts DayParts { get; set; }

        [DataMember]
        public Menus Menus { get; set; }

        [DataMember]
        public PricingLevels PricingLevels { get; set; }

        [DataMember]
        public PricingOverrides PricingOverrides { get; set; }

        [DataMember]
        public Composite.MenuItems MenuItems { get; set; }
        [DataMember]
        public Courses Courses { get; set; }
        [DataMember]
        public ServingOptions ServingOptions { get; set; }
        [DataMember]
        public ServingOptionCategories ServingOptionCategories { get; set; }
        [DataMember]
        public ServingOptionCategoryTags ServingOptionCategoryTags { get; set; }
        [DataMember]
        public MenuItemCategories MenuItemCategories { get; set; }

        [DataMember]
        public MenuItemCategoryTags MenuItemCategoryTags { get; set; }

        [DataMember]
        public Components Components { get; set; }

        [DataMember]
        public ComponentCategories ComponentCategories { get; set; }

        [DataMember]
        public ComponentCategoryTags ComponentCategoryTags { get; set; }
        [DataMember]
        public List<Configuration.PaymentOption> PaymentOptions { get; set; }
        [DataMember]
        public List<Printer> Printers { get; set; }

        [DataMember]
        public List<Program> Programs { get; set; }

        [DataMember]
        public PromoItems PromoItems { get; set; }

        [DataMember]
        public List<Qualifier> Qualifiers { get; set; }

        [DataMember]
        public Rules Rules { get; set; }

        /// <summary>
        /// Being bare lists, these serialize under their plural property names, not under the
        /// singular member names the Composite wrappers use.
        /// </summary>
        [DataMember]
        public List<AdjustmentReasonLocalization> AdjustmentReasonLocalizations { get; set; }
        [DataMember]
        public List<AppLocalization> AppLocalizations { get; set; }
        [DataMember]
        public List<ComponentCategoryLocalization> ComponentCategoryLocalizations { get; set; }
        [DataMember]
        public List<ComponentLocalization> ComponentLocalizations { get; set; }
        [DataMember]
        public List<ConvenienceCenterCategoryLocalization> ConvenienceCenterCategoryLocalizations { get; set; }
        [DataMember]
        public List<CourseLocalization> CourseLocalizations { get; set; }
        [DataMember]
        public List<GratuityLocalization> GratuityLocalizations { get; set; }
        [DataMember]
        public List<MenuItemCategoryLocalization> MenuItemCategoryLocalizations { get; set; }
        [DataMember]
        public List<MenuItemLocalization> MenuItemLocalizations { get; set; }
        [DataMember]
        public List<MenuLocalization> MenuLocalizations { get; set; }
        [DataMember]
        public List<PaymentOptionLocalization> PaymentOptionLocalizations { get; set; }
        [DataMember]
        public List<PromoItemLocalization> PromoItemLocalizations { get; set; }
        [DataMember]
        public List<ServingOptionCategoryLocalization> ServingOptionCategoryLocalizations { get; set; }
        [DataMember]
        public List<ServingOptionLocalization> ServingOptionLocalizations { get; set; }
        [DataMember]
        public List<SiteLocalization> SiteLocalizations { get; set; }
        [DataMember]
        public List<TaxLocalization> TaxLocalizations { get; set; }
        [DataMember]
        public List<AccountLanguage> AccountLanguages { get; set; }
        [DataMember]
        public List<GuestUIDefaultLabelSerializable> GuestUIDefaultLabelSerializables { get; set; }
    }

    /// <summary>
    /// Holds six visual-setting lists: fonts, colors, media items, margins, dimensions and
    /// media-show items. The constructor at the end of the class creates all six empty.
    /// </summary>
    [Serializable]
    [DataContract]
    public class InterfaceDefinition
    {
        [DataMember]
        public List<InterfaceFont> InterfaceFonts { get; set; }

        [DataMember]
        public List<InterfaceColor> InterfaceColors { get; set; }

        [DataMember]
        public List<InterfaceMediaItem> InterfaceMediaItems { get; set; }

        [DataMember]
        public List<InterfaceMargin> InterfaceMargins { get; set; }

        [DataMember]
        public List<InterfaceDimension> InterfaceDimensions { get; set; }

        [DataMember]
        public List<MediaShowMediaItem> MediaShowMediaItems { get; set; }

        public InterfaceDefinition()
        {
            InterfaceFonts = new List<InterfaceFont>();
            InterfaceColors = new List<InterfaceColor>();
            InterfaceMediaItems = new List<InterfaceMediaItem>();
            InterfaceMargins = new List<InterfaceMargin>();
            InterfaceDimensions = new List<InterfaceDimension>();
            MediaShowMediaItems = new List<MediaShowMediaItem>();
        }
    }

    /// <summary>
    /// Has no constructor, so Menu is null on a new MenuDefinition, and code that adds menus must
    /// create the list first. Each entry is a CollapsedMenuDefinition.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuDefinition
    {
        [DataMember]
        public List<CollapsedMenuDefinition> Menu { get; set; }
    }
}
