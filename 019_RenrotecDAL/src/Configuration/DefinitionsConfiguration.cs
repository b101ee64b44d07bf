/*
 * Holds the definition lookup tables, such as adjustment reasons, gratuities, payment options,
 * programs, sales categories, taxes and many localization record sets, each as a read-only
 * dictionary keyed by Guid. The parameterless constructor starts the collections it lists as empty
 * dictionaries. The template constructor builds a new instance whose properties point at the same
 * collection objects as the template. Only AdjustmentReasons carries derived state: setting it
 * rebuilds a lazily computed grouping by AdjustmentType, which AdjustmentReasonsByType exposes.
 * The other properties are plain storage with no checks on what is assigned.
 */
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using CyvoFen.Toolbox;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.Configuration
{
    using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;
    using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
    using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;
    using Program = Renrotec.DAL.DTO.Configuration.Program;
    using SalesCategory = Renrotec.DAL.DTO.MenuItems.SalesCategory;
    using Tax = Renrotec.DAL.DTO.MenuItems.Tax;
    using WebOrderingArea = Renrotec.DAL.DTO.WebOrderingArea;
    /// <summary>
    /// Encapsulates definition (lookup) configuration elements.
    /// Every configuration element is always present.  It will never be null.
    /// Consuming code should not verify that the elements exist.
    /// </summary>
    public class DefinitionsConfiguration
    {
        /// <summary>
        /// Backing store for AdjustmentReasons. Within this class it is written only by that
        /// property's setter, so it stays paired with the grouping below.
        /// </summary>
        private IReadOnlyDictionary<Guid, AdjustmentReason> _adjustmentReasons;
        /// <summary>
        /// Deferred grouping of the adjustment reasons by AdjustmentType. Every set of
        /// AdjustmentReasons replaces this Lazy with a new one, so a grouping computed from an
        /// earlier dictionary is not served after a reassignment.
        /// </summary>
        private Lazy<ILookup<AdjustmentType, AdjustmentReason>> _adjustmentReasonsByType;
        /// <summary>
        /// Backing fields for the localization properties further down. Each is read and written
        /// only through its matching property, which adds no logic of its own.
        /// </summary>
        private IReadOnlyDictionary<Guid, Localization.AccountLanguage> _accountLanguages;
        private IReadOnlyDictionary<Guid, Localization.AdjustmentReasonLocalization> _adjustmentReasonLocalizations;
        private IReadOnlyDictionary<Guid, Localization.AreaLocalization> _areaLocalizations;
        private IReadOnlyDictionary<Guid, Localization.ComponentCategoryLocalization> _componentCategoryLocalizations;
        private IReadOnlyDictionary<Guid, Localization.ComponentLocalization> _componentLocalizations;
        private IReadOnlyDictionary<Guid, Localization.ConvenienceCenterCategoryLocalization> _convenienceCenterCategoryLocalizations;
        private IReadOnlyDictionary<Guid, Localization.CourseLocalization> _courseLocalizations;
        private IReadOnlyDictionary<Guid, Localization.GratuityLocalization> _gratuityLocalizations;
        private IReadOnlyDictionary<Guid, Localization.MenuItemCategoryLocalization> _menuItemCategoryLocalizations;
        private IReadOnlyDictionary<Guid, Localization.MenuItemLocalization> _menuItemLocalizations;
        private IReadOnlyDictionary<Guid, Localization.MenuLocalization> _menuLocalizations;
        private IReadOnlyDictionary<Guid, Localization.PaymentOptionLocalization> _paymentOptionLocalizations;
        private IReadOnlyDictionary<Guid, Localization.PromoItemLocalization> _promoItemLocalizations;
        private IReadOnlyDictionary<Guid, Localization.ReceiptAccountSettingLocalization> _receiptAccountSettingLocalizations;
        private IReadOnlyDictionary<Guid, Localization.ReceiptLabelLocalization> _receiptLabelLocalizations;
        private IReadOnlyDictionary<Guid, Localization.ReceiptSiteSettingLocalization> _receiptSiteSettingLocalizations;
        private IReadOnlyDictionary<Guid, Localization.ServingOptionCategoryLocalization> _servingOptionCategoryLocalizations;
        private IReadOnlyDictionary<Guid, Localization.ServingOptionLocalization> _servingOptionLocalizations;
        private IReadOnlyDictionary<Guid, Localization.SiteLocalization> _siteLocalizations;
        private IReadOnlyDictionary<Guid, Localization.TaxLocalization> _taxLocalizations;

        /// <summary>
        /// Assigns an empty dictionary to each collection it names, so calls such as TryGetValue or
        /// Count work on a fresh instance before any data is loaded. Assigning AdjustmentReasons
        /// here also runs its setter, which creates the grouping behind AdjustmentReasonsByType.
        /// </summary>
        public DefinitionsConfiguration()
        {
            // This goes through the custom setter. With an empty dictionary,
            // AdjustmentReasonsByType later yields an empty grouping rather than failing on a
            // missing Lazy.
            AdjustmentReasons = new Dictionary<Guid, AdjustmentReason>();
            Gratuities = new Dictionary<Guid, Gratuity>();
            PaidOutReasons = new Dictionary<Guid, DTO.Payments.PaidOutReason>();
            PaymentOptions = new Dictionary<Guid, DTO.Payments.PaymentOption>();
            Programs = new Dictionary<Guid, Program>();
            ReportingGroupSalesCategories = new Dictionary<Guid, ReportingSalesCategoryItem>();
            SalesCategories = new Dictionary<Guid, SalesCategory>();
            Taxes = new Dictionary<Guid, Tax>();

            // The localization sets also start empty. Each maps a Guid to one record of its
            // localization type.
            AccountLanguages = new Dictionary<Guid, Localization.AccountLanguage>();
            AdjustmentReasonLocalizations = new Dictionary<Guid, Localization.AdjustmentReasonLocalization>();
            AreaLocalizations = new Dictionary<Guid, Localization.AreaLocalization>();
            ComponentCategoryLocalizations = new Dictionary<Guid, Localization.ComponentCategoryLocalization>();
            ComponentLocalizations = new Dictionary<Guid, Localization.ComponentLocalization>();
            ConvenienceCenterCategoryLocalizations = new Dictionary<Guid, Localization.ConvenienceCenterCategoryLocalization>();
            CourseLocalizations = new Dictionary<Guid, Localization.CourseLocalization>();
            GratuityLocalizations = new Dictionary<Guid, Localization.GratuityLocalization>();
            MenuItemCategoryLocalizations = new Dictionary<Guid, Localization.MenuItemCategoryLocalization>();
            MenuItemLocalizations = new Dictionary<Guid, Localization.MenuItemLocalization>();
            MenuLocalizations = new Dictionary<Guid, Localization.MenuLocalization>();
            PaymentOptionLocalizations = new Dictionary<Guid, Localization.PaymentOptionLocalization>();
            PromoItemLocalizations = new Dictionary<Guid, Localization.PromoItemLocalization>();
            ReceiptAccountSettingLocalizations = new Dictionary<Guid, Localization.ReceiptAccountSettingLocalization>();
            ReceiptLabelLocalizations = new Dictionary<Guid, Localization.ReceiptLabelLocalization>();
            ReceiptSiteSettingLocalizations = new Dictionary<Guid, Localization.ReceiptSiteSettingLocalization>();
            ServingOptionCategoryLocalizations = new Dictionary<Guid, Localization.ServingOptionCategoryLocalization>();
            ServingOptionLocalizations = new Dictionary<Guid, Localization.ServingOptionLocalization>();
            SiteLocalizations = new Dictionary<Guid, Localization.SiteLocalization>();
            TaxLocalizations = new Dictionary<Guid, Localization.TaxLocalization>();
        }

        /// <summary>
        /// Builds a shallow copy: each assignment copies a reference, so this instance and the
        /// template share the same dictionary objects. A change made inside a shared collection is
        /// visible through both instances. Replacing a property on either instance afterwards
        /// affects only that instance. A null template throws NullReferenceException at the first
        /// read.
        /// </summary>
        public DefinitionsConfiguration(DefinitionsConfiguration template)
        {
            // Runs the AdjustmentReasons setter, so this instance gets its own Lazy grouping over
            // the shared dictionary. Any grouping the template has already computed is not reused
            // and is rebuilt on the first read here.
            AdjustmentReasons = template.AdjustmentReasons;
            Gratuities = template.Gratuities;
            PaidOutReasons = template.PaidOutReasons;
            PaymentOptions = template.PaymentOptions;
            // These three dictionaries are taken from the template as they stand, with no default
            // substituted.
            WebOrderingPaymentOptions = template.WebOrderingPaymentOptions;
            WebOrderingAreas = template.WebOrderingAreas;
            ReportingCategoryItems = template.ReportingCategoryItems;
            Programs = template.Programs;
            ReportingGroupSalesCategories = template.ReportingGroupSalesCategories;
            SalesCategories = template.SalesCategories;
            Taxes = template.Taxes;

            AccountLanguages = template.AccountLanguages;
            AdjustmentReasonLocalizations = template.AdjustmentReasonLocalizations;
            AreaLocalizations = template.AreaLocalizations;
            ComponentCategoryLocalizations = template.ComponentCategoryLocalizations;
            ComponentLocalizations = template.ComponentLocalizations;
            ConvenienceCenterCategoryLocalizations = template.ConvenienceCenterCategoryLocalizations;
            CourseLocalizations = template.CourseLocalizations;
            GratuityLocalizations = template.GratuityLocalizations;
            MenuItemCategoryLocalizations = template.MenuItemCategoryLocalizations;
            MenuItemLocalizations = template.MenuItemLocalizations;
            MenuLocalizations = template.MenuLocalizations;
            PaymentOptionLocalizations = template.PaymentOptionLocalizations;
            PromoItemLocalizations = template.PromoItemLocalizations;
            ReceiptAccountSettingLocalizations = template.ReceiptAccountSettingLocalizations;
            ReceiptLabelLocalizations = template.ReceiptLabelLocalizations;
            ReceiptSiteSettingLocalizations = template.ReceiptSiteSettingLocalizations;
            ServingOptionCategoryLocalizations = template.ServingOptionCategoryLocalizations;
            ServingOptionLocalizations = template.ServingOptionLocalizations;
            SiteLocalizations = template.SiteLocalizations;
            TaxLocalizations = template.TaxLocalizations;
        }

        /// <summary>
        /// Reading returns the exact dictionary instance that was last assigned. The setter also
        /// resets the grouping by type.
        /// </summary>
        public IReadOnlyDictionary<Guid, AdjustmentReason> AdjustmentReasons
        {
            get { return _adjustmentReasons; }
            set
            {
                // The lambda captures value, not the field, and enumerates value.Values only on
                // the first read of AdjustmentReasonsByType. Example: if the dictionary holds A
                // and B of type X and C of type Y, the first read builds a lookup where [X] yields
                // A and B and [Y] yields C. A type with no reasons yields an empty sequence.
                // ToLookup materializes the result, so entries added after that first read are not
                // reflected. A null value raises its exception only at that first read, not here.
                _adjustmentReasonsByType =
                    new Lazy<ILookup<AdjustmentType, AdjustmentReason>>(
                        () => value.Values.ToLookup(ar => ar.AdjustmentType));

                // The field is written in the same setter that builds the Lazy. Once the setter
                // returns, the field and its grouping describe the same dictionary.
                _adjustmentReasons = value;
            }
        }
        /// <summary>
        /// The first access runs the Lazy factory, and later accesses return the cached lookup.
        /// Both constructors assign AdjustmentReasons, so the Lazy exists by the time this is read.
        /// With the Lazy(Func) constructor used above, concurrent first reads run the factory only
        /// once.
        /// </summary>
        public ILookup<AdjustmentType, AdjustmentReason> AdjustmentReasonsByType { get { return _adjustmentReasonsByType.Value; } }

        /// <summary>
        /// The auto-properties from here to Taxes keep no derived state. Assigning a new dictionary
        /// to one of them has no effect on any other member.
        /// </summary>
        public IReadOnlyDictionary<Guid, Gratuity> Gratuities { get; set; }

        public IReadOnlyDictionary<Guid, DTO.Payments.PaidOutReason> PaidOutReasons { get; set; }

        public IReadOnlyDictionary<Guid, DTO.Payments.PaymentOption> PaymentOptions { get; set; }

        public IReadOnlyDictionary<Guid, DTO.Payments.WebOrderingPaymentOption> WebOrderingPaymentOptions { get; set; }

        public IReadOnlyDictionary<Guid, WebOrderingArea> WebOrderingAreas { get; set; }

        public IReadOnlyDictionary<Guid, Program> Programs { get; set; }

        public IReadOnlyDictionary<Guid, SalesCategory> SalesCategories { get; set; }

        public IReadOnlyDictionary<Guid, ReportingCategoryItem> ReportingCategoryItems { get; set; }

        public IReadOnlyDictionary<Guid, ReportingSalesCategoryItem> ReportingGroupSalesCategories { get; set; }

        public IReadOnlyDictionary<Guid, Tax> Taxes { get; set; }

        /// <summary>
        /// The localization properties from here on pass straight through to the private fields
        /// above, with no validation. A null assignment is accepted and stored as is.
        /// </summary>
        public IReadOnlyDictionary<Guid, Localization.AccountLanguage> AccountLanguages
        {
            get { return _accountLanguages; }
            set { _accountLanguages = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.AdjustmentReasonLocalization> AdjustmentReasonLocalizations
        {
            get { return _adjustmentReasonLocalizations; }
            set { _adjustmentReasonLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.AreaLocalization> AreaLocalizations
        {
            get { return _areaLocalizations; }
            set { _areaLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.ComponentCategoryLocalization> ComponentCategoryLocalizations
        {
            get { return _componentCategoryLocalizations; }
            set { _componentCategoryLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.ComponentLocalization> ComponentLocalizations
        {
            get { return _componentLocalizations; }
            set { _componentLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.ConvenienceCenterCategoryLocalization> ConvenienceCenterCategoryLocalizations
        {
            get { return _convenienceCenterCategoryLocalizations; }
            set { _convenienceCenterCategoryLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.CourseLocalization> CourseLocalizations
        {
            get { return _courseLocalizations; }
            set { _courseLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.GratuityLocalization> GratuityLocalizations
        {
            get { return _gratuityLocalizations; }
            set { _gratuityLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.MenuItemCategoryLocalization> MenuItemCategoryLocalizations
        {
            get { return _menuItemCategoryLocalizations; }
            set { _menuItemCategoryLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.MenuItemLocalization> MenuItemLocalizations
        {
            get { return _menuItemLocalizations; }
            set { _menuItemLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.MenuLocalization> MenuLocalizations
        {
            get { return _menuLocalizations; }
            set { _menuLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.PaymentOptionLocalization> PaymentOptionLocalizations
        {
            get { return _paymentOptionLocalizations; }
            set { _paymentOptionLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.PromoItemLocalization> PromoItemLocalizations
        {
            get { return _promoItemLocalizations; }
            set { _promoItemLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.ReceiptAccountSettingLocalization> ReceiptAccountSettingLocalizations
        {
            get { return _receiptAccountSettingLocalizations; }
            set { _receiptAccountSettingLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.ReceiptLabelLocalization> ReceiptLabelLocalizations
        {
            get { return _receiptLabelLocalizations; }
            set { _receiptLabelLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.ReceiptSiteSettingLocalization> ReceiptSiteSettingLocalizations
        {
            get { return _receiptSiteSettingLocalizations; }
            set { _receiptSiteSettingLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.ServingOptionCategoryLocalization> ServingOptionCategoryLocalizations
        {
            get { return _servingOptionCategoryLocalizations; }
            set { _servingOptionCategoryLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.ServingOptionLocalization> ServingOptionLocalizations
        {
            get { return _servingOptionLocalizations; }
            set { _servingOptionLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.SiteLocalization> SiteLocalizations
        {
            get { return _siteLocalizations; }
            set { _siteLocalizations = value; }
        }

        public IReadOnlyDictionary<Guid, Localization.TaxLocalization> TaxLocalizations
        {
            get { return _taxLocalizations; }
            set { _taxLocalizations = value; }
        }
    }
}
