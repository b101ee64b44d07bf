/*
 * Fills one site's menu cache data definitions with its serving options, their categories and
 * tags, and its order-entry locations, and sets payment options from the site's payment settings.
 * Rows are read through the given database context and turned into composite DTO containers by the
 * shared PopulateMenuCache helper, which maps with AutoMapper and always gives the container a
 * list. Locations then take their guest identifier flag from the site's area links, so that step
 * needs the locations list to be set first.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Infrastructure;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using MELVAVELConfiguration = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration;
using Composite = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using AutoMapper;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class NewSiteJSONAdapter : IDeployAdapter<string>
    {
        private void PopulateServingOptions(MelvavelContext db, List<MenuItem> menuItems, List<Component> components, MenuCache menuCache, Site site)
        {
            // Serving options are reached through menu item links or component links of the site's
            // account, keeping links for all sites (null SiteId) or for this site. Union and
            // Distinct make an option linked several ways appear once.
            var servingOptions = db.MenuItemComponentServingOptions
            .Where(micso => micso.MenuItem.AccountId == site.AccountId)
            .Union(db.MenuItemComponentServingOptions
            .Where(micso => micso.Component.AccountId == site.AccountId))
            .Where(micso => micso.SiteId == null || micso.SiteId == site.SiteId)
            .Where(micso => micso.ServingOption != null)
            .Select(micso => micso.ServingOption)
            .Distinct()
            .Include(so => so.ServingOptionCategory.ServingOptionCategoryTag)
            .ToList();

            menuCache.DataDefinitions.ServingOptions = PopulateMenuCache<Composite.ServingOptions, ServingOption, Composite.ServingOption>(servingOptions);

            // A category may be null here, but PopulateMenuCache drops null entries before
            // mapping, so none reaches the cache.
            IEnumerable<ServingOptionCategory> servingOptionCategories = servingOptions.Select(so => so.ServingOptionCategory).Distinct();

            menuCache.DataDefinitions.ServingOptionCategories = PopulateMenuCache<Composite.ServingOptionCategories, ServingOptionCategory, Composite.ServingOptionCategory>(servingOptionCategories);

            // The category null check comes first because reading the tag through a null category
            // would throw.
            IEnumerable<ServingOptionCategoryTag> servingOptionCategoryTags = servingOptions
                .Where(so => so.ServingOptionCategory != null && so.ServingOptionCategory.ServingOptionCategoryTag != null)
                .Select(so => so.ServingOptionCategory.ServingOptionCategoryTag)
                .Distinct();

            menuCache.DataDefinitions.ServingOptionCategoryTags = PopulateMenuCache<Composite.ServingOptionCategoryTags, ServingOptionCategoryTag, Composite.ServingOptionCategoryTag>(servingOptionCategoryTags);
        }

        /// <summary>
        /// Picks locations in any area linked to the site that carry the order-entry location type.
        /// The query does not run until PopulateMenuCache enumerates it.
        /// </summary>
        private void PopulateLocations(MelvavelContext db, MenuCache menuCache, Site site, Guid orderEntryLocationTypeId)
        {
            var locations = db.Areas.Where(a => a.AreaSites.Any(ars => ars.SiteId == site.SiteId))
                .SelectMany(a => a.Locations)
                .Where(l => l.LocationLocationTypes.Any(llt => llt.LocationTypeId == orderEntryLocationTypeId))
                .Include(l => l.LocationLocationTypes)
                .Distinct();

            menuCache.DataDefinitions.Locations = PopulateMenuCache<Composite.Locations, Location, Composite.Location>(locations);

            // Maps each of the site's areas to its guest identifier flag. ToDictionary throws if
            // the site has two links to the same area.
            var isIdentifierRequiredByAreaTable = db.AreaSites.Where(ars => ars.SiteId == site.SiteId).ToDictionary(ars => ars.AreaId, ars => ars.Area.IsGuestIdentifierRequired);
            foreach (var location in menuCache.DataDefinitions.Locations.Location)
            {
                bool isAlsoRequiredForAreaLevel;

                // A location whose area is not in the table gets false rather than keeping its
                // mapped value.
                if (isIdentifierRequiredByAreaTable.TryGetValue(location.AreaId, out isAlsoRequiredForAreaLevel))
                {
                    location.IsGuestIdentifierRequired = isAlsoRequiredForAreaLevel;
                }
                else
                {
                    location.IsGuestIdentifierRequired = false;
                }

            }
        }


        /// <summary>
        /// Builds the container through its parameterless constructor and fills it with SetList. A
        /// null, empty or all-null source yields an empty list, so callers can enumerate the result
        /// without null checks.
        /// </summary>
        private static TContainer PopulateMenuCache<TContainer, TSource, TDestination>(IEnumerable<TSource> source) where TContainer : ICompositeEntity<TDestination>
        {
            TContainer result = Activator.CreateInstance<TContainer>();

            List<TDestination> destination = new List<TDestination>();
            if (source != null)
            {
                destination = Mapper.Map<IEnumerable<TSource>, List<TDestination>>(source.Where(s => s != null));
            }

            if (destination == null || destination.Count == 0)
            {
                destination = new List<TDestination>();
            }

            result.SetList(destination);
            return result;
        }

        /// <summary>
        /// Cash, card, gift card and deposit options take IsActive straight from the matching site
        /// setting, both on and off.
        /// </summary>
        private void EnableDisablePaymentOptionsPerSite(List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.PaymentOption> paymentOptions, Site site)
        {
            foreach (var receiptPaymentType in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionTypeEnum.Cash))
            {
                receiptPaymentType.IsActive = site.PaymentSiteSetting.IsCashEnabled;
            }

            foreach (var receiptPaymentType in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionTypeEnum.Card))
            {
                receiptPaymentType.IsActive = site.PaymentSiteSetting.IsCreditCardEnabled;
            }

            foreach (var receiptPaymentType in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionTypeEnum.GiftCard))
            {
                receiptPaymentType.IsActive = site.PaymentSiteSetting.IsGiftCardEnabled;
            }

            foreach (var receiptPaymentType in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionTypeEnum.Deposit))
            {
                receiptPaymentType.IsActive = site.PaymentSiteSetting.IsDepositEnabled;
            }
            // Alternate options are only switched off here. When the setting is enabled, each
            // keeps its current IsActive, so an inactive one stays inactive. Other option types
            // are not touched.
            if (!site.PaymentSiteSetting.IsAlternateEnabled)
            {
                foreach (var receiptPaymentType in paymentOptions.Where(p => p.PaymentOptionType.EnumValue == (int)PaymentOptionTypeEnum.Alternate))
                {
                    receiptPaymentType.IsActive = false;
                }
            }
        }
    }
}
