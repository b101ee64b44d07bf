/*
 * The full menu data set behind the menu configuration: it shares most tables with the smaller
 * data definitions but has no OrderTypes or PaymentTypes pairs, and adds languages, localizations,
 * courses, dayparts, printers, programs, promos and qualifiers. Collections come in two shapes:
 * wrapper objects whose one property holds the array, and plain arrays. Most localization lists
 * are typed object[], so their entries stay untyped after reading and need casting or re-reading
 * before use. Readers must check for null at both the wrapper and the array level.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class RenrotecDataDefinitions
    {
        public AccountLanguage[] AccountLanguages { get; set; }
        public object[] AdjustmentReasonLocalizations { get; set; }
        public object[] AppLocalizations { get; set; }
        public AreaDayPartMenus AreaDayPartMenus { get; set; }
        public Areas Areas { get; set; }
        public ComponentCategories ComponentCategories { get; set; }
        public object[] ComponentCategoryLocalizations { get; set; }
        public ComponentCategoryTags ComponentCategoryTags { get; set; }
        public object[] ComponentLocalizations { get; set; }
        public Components Components { get; set; }
        /// <summary>
        /// Plain array, unlike most neighbours, which use a one-property wrapper class.
        /// </summary>
        public ConvenienceCenterCategory[] ConvenienceCenterCategories { get; set; }
        public object[] ConvenienceCenterCategoryLocalizations { get; set; }
        public object[] CourseLocalizations { get; set; }
        public Courses Courses { get; set; }
        public DayParts DayParts { get; set; }
        public object[] GratuityLocalizations { get; set; }
        /// <summary>
        /// Plain array of label and view id pairs.
        /// </summary>
        public GuestUiDefaultLabelSerializable[] GuestUIDefaultLabelSerializables { get; set; }
        public Locations Locations { get; set; }
        public MenuItemCategories MenuItemCategories { get; set; }
        public object[] MenuItemCategoryLocalizations { get; set; }
        public MenuItemCategoryTags MenuItemCategoryTags { get; set; }
        /// <summary>
        /// The only localization list with a typed element; the rest are object[].
        /// </summary>
        public MenuItemLocalization[] MenuItemLocalizations { get; set; }
        public MenuItems MenuItems { get; set; }
        public object[] MenuLocalizations { get; set; }
        public Menus Menus { get; set; }
        public object[] PaymentOptionLocalizations { get; set; }
        public PaymentOption[] PaymentOptions { get; set; }
        public PricingLevels PricingLevels { get; set; }
        public PricingOverrides PricingOverrides { get; set; }
        public Printer[] Printers { get; set; }
        public Program[] Programs { get; set; }
        public object[] PromoItemLocalizations { get; set; }
        public PromoItems PromoItems { get; set; }
        /// <summary>
        /// String-keyed, the same type as MenuItem.ComboQualifierIds.
        /// </summary>
        public Qualifier[] Qualifiers { get; set; }
        public Rules Rules { get; set; }
        public ServingOptionCategories ServingOptionCategories { get; set; }
        public object[] ServingOptionCategoryLocalizations { get; set; }
        public ServingOptionCategoryTags ServingOptionCategoryTags { get; set; }
        public object[] ServingOptionLocalizations { get; set; }
        public ServingOptions ServingOptions { get; set; }
        public object[] SiteLocalizations { get; set; }
        public object[] TaxLocalizations { get; set; }
    }
}
