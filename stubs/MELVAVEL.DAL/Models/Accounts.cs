// Stand-in for the MELVAVEL cloud back office: accounts, their feature toggles, languages and
// localized texts, concepts.
using System;
using System.Collections.Generic;
using MELVAVEL.Common;
using MELVAVEL.DAL.Models.Games;
using MELVAVEL.DAL.Models.Media;

namespace MELVAVEL.DAL.Models
{
    public class Account
    {
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public GameAccountSetting GameAccountSettings { get; set; }
        public JukeboxAccountSetting JukeboxAccountSettings { get; set; }
        public ICollection<MediaShowItem> MediaShowItems { get; set; } = new List<MediaShowItem>();
    }

    public class JukeboxAccountSetting
    {
        public MenuItem MenuItem { get; set; }
    }

    public class Concept
    {
        public Guid ConceptId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A feature switched on (Enabled) for every account, or, when off, for the accounts of AccountFeatureToggles.</summary>
    public class FeatureToggle
    {
        public Guid FeatureToggleId { get; set; }
        public Feature FeatureCode { get; set; }
        public bool Enabled { get; set; }
    }

    public class AccountFeatureToggle
    {
        public Guid FeatureToggleId { get; set; }
        public Guid AccountId { get; set; }
    }

    public class AccountLanguage
    {
        public Guid AccountLanguageId { get; set; }
        public Guid AccountId { get; set; }
        public string Language { get; set; }
    }

    public class AppLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public int ViewId { get; set; }
        public string Value { get; set; }
    }

    public class AdjustmentReasonLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid AdjustmentReasonId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class ComponentCategoryLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid ComponentCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class ComponentLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid ComponentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class ConvenienceCenterCategoryLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid ConvenienceCenterCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class CourseLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid CourseId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class GratuityLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid GratuityId { get; set; }
        public string Name { get; set; }
    }

    public class MenuItemCategoryLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid MenuItemCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class MenuItemLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid MenuItemId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class MenuLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid MenuId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class PaymentOptionLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid PaymentOptionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class PromoItemLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid PromoItemId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ExternalUrl { get; set; }
        public string GeneralPromoText { get; set; }
    }

    public class ServingOptionCategoryLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid ServingOptionCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class ServingOptionLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid ServingOptionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class SiteLocalization
    {
        public Guid SiteId { get; set; }
        public Guid AccountLanguageId { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string CountryCode { get; set; }
    }

    public class TaxLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public Guid TaxId { get; set; }
        public string Name { get; set; }
    }
}
