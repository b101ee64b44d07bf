/*
 * Builds the component, component-category, tag, pricing-level and pricing-override sections of a
 * site's menu cache from account data. PopulateComponents loads the account's components with
 * their related rows, narrows serving options to the site, maps them into the cache and returns
 * the entities along with the category ids it wrote. PopulatePricingLevels fills the pricing
 * levels, then prunes the level lists already on cached menu items and components, so those
 * sections must be populated first. It then merges account-wide and site-specific override
 * junctions from the given menus and caches the overrides they point to.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using Melvavel.RenrotecAdapter_v_1_0.ObjectRelationalMapper.Resolvers;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.Models;
using StackExchange.Profiling;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class NewSiteJSONAdapter : IDeployAdapter<string>
	{
		/// <summary>
		/// Returns the loaded component entities; existingComponentCategoryIds receives the ids of
		/// the categories written to the cache.
		/// </summary>
		private List<MELVAVEL.DAL.Models.Component> PopulateComponents(MELVAVEL.DAL.Infrastructure.DatabaseContext.MelvavelContext db, List<MELVAVEL.DAL.Models.MenuItem> menuItems, Renrotec.Integration.DTO.MenuCache.MenuCache mCache, Guid accountId, MELVAVEL.DAL.Models.Site site, out HashSet<Guid> existingComponentCategoryIds)
        {
            // Eager-loads the data the mappings below read (categories, media, pricing junctions
            // and serving-option pricing), so the list is materialised once before the in-memory
            // filtering.
            var components = db.Components
                .Where(c => c.AccountId == accountId)
                .Include(c => c.ComponentCategory)
                .Include(c => c.ComponentCategory.ComponentCategoryMediaItems)
				.Include(c => c.ComponentMediaItems)
                .Include(c => c.PricingLevelJunctions.Select(plj => plj.PricingLevel))
                .Include(c => c.PricingOverrideJunctions.Select(poj => poj.PricingOverride))
                .Include(c => c.MenuItemComponentServingOptions.Select(micso => micso.PricingLevelJunction.PricingLevel))
                .Include(c => c.MenuItemComponentServingOptions.Select(micso => micso.PricingOverrideJunctions.Select(poj => poj.PricingOverride)))
                .ToList();
            
            foreach (var component in components)
            {
                // Replaces each component's serving-option collection with the active options that
                // are either account-wide (no SiteId) or tied to this site, so the cache mapping
                // sees only those.
                component.MenuItemComponentServingOptions =
                    component.MenuItemComponentServingOptions.Where(c => c.IsActive)
                        .Where(c => c.SiteId == null || c.SiteId == site.SiteId)
                        .ToList();
            }

            using (MiniProfiler.StepStatic("components"))
            {
                mCache.DataDefinitions.Components = PopulateMenuCache<Components, MELVAVEL.DAL.Models.Component, Renrotec.Integration.DTO.MenuCache.Composite.Component>(components);
            }

            using (MiniProfiler.StepStatic("componentcategories"))
            {
                // Distinct removes repeated category objects so each category shared by several
                // components is mapped once.
                mCache.DataDefinitions.ComponentCategories =
                    PopulateMenuCache<ComponentCategories, MELVAVEL.DAL.Models.ComponentCategory, Renrotec.Integration.DTO.MenuCache.Composite.ComponentCategory>(
                        components.Select(c => c.ComponentCategory).Distinct());
            }

            using (MiniProfiler.StepStatic("componentcategoryids"))
            {
                // Ids are read from the cached categories rather than the entities, so the set
                // matches exactly what was written to the cache.
                existingComponentCategoryIds = mCache.DataDefinitions.ComponentCategories.ComponentCategory.Select(c => c.ComponentCategoryId).ToHashSet();
            }
            using (MiniProfiler.StepStatic("ComponentCategoryTags"))
            {
                // Components with no category, or whose category has no tag, are skipped before
                // the tags are mapped.
                mCache.DataDefinitions.ComponentCategoryTags =
                    PopulateMenuCache<ComponentCategoryTags, MELVAVEL.DAL.Models.ComponentCategoryTag, Renrotec.Integration.DTO.MenuCache.Composite.ComponentCategoryTag>(
                        components.Where(c => c.ComponentCategory != null && c.ComponentCategory.ComponentCategoryTag != null)
                            .Select(c => c.ComponentCategory.ComponentCategoryTag)
                            .Distinct());
            }

            return components;
        }

		/// <summary>
		/// Must run after the cache's menu items and components are populated, because it trims
		/// their pricing-level lists; pricingOverrideJunctions receives the merged junction list
		/// behind the override section.
		/// </summary>
		private void PopulatePricingLevels(MELVAVEL.DAL.Infrastructure.DatabaseContext.MelvavelContext db, List<MELVAVEL.DAL.Models.Menu> menus, MELVAVEL.DAL.Models.Site site, Guid accountId,
            Renrotec.Integration.DTO.MenuCache.MenuCache mCache, out List<MELVAVEL.DAL.Models.PricingOverrideJunction> pricingOverrideJunctions)
		{
            var plp = new PricingLevelPopulator();

            // The data accessor is disposed as soon as the site's pricing levels have been read.
            using (var dal = ContextMenuItemDal)
            {
                mCache.DataDefinitions.PricingLevels =
                    PopulateMenuCache<PricingLevels, MELVAVEL.DAL.Models.PricingLevel, Renrotec.Integration.DTO.MenuCache.Composite.PricingLevel>(
                        plp.PopulateJson<MELVAVEL.DAL.Models.PricingLevel>(dal.DataContext, accountId, site.SiteId));
            }

            // Drops from each cached menu item any pricing level whose id was not populated for
            // this site; an item listing levels A and B when only A was populated keeps just A.
            mCache.DataDefinitions.MenuItems.MenuItem.ForEach(
                mi => 
                mi.PricingLevels.PricingLevel.RemoveAll(
                    pl => !mCache.DataDefinitions.PricingLevels.PricingLevel.Select(p => p.PricingLevelId).Contains(pl.PricingLevelId))
           );

            // Applies the same pruning to the cached components.
            mCache.DataDefinitions.Components.Component.ForEach(
                c => c.PricingLevels.PricingLevel.RemoveAll(
                    pl => !mCache.DataDefinitions.PricingLevels.PricingLevel.Select(p => p.PricingLevelId).Contains(pl.PricingLevelId))
           );

            // Flattens the override junctions of all given menus into one sequence, which is
            // enumerated several times below.
            var pricingOverrideJunctionsRaw = menus.SelectMany(m => m.PricingOverrideJunctions, (m, p) => p);

            // Junctions are matched on MenuId, MenuItemId, MenuItemComponentId,
            // MenuItemServingOptionId and ComponentId. The first half keeps each account-wide
            // junction unless site junctions share its key, in which case those take its place;
            // the second half adds site junctions with no account-wide counterpart. The active
            // filter runs after substitution, so an inactive site junction hides its account-wide
            // one. Example: account-wide A plus inactive site S on key K1, account-wide B alone on
            // K2 and site C alone on K3, all others active, give [B, C].
            pricingOverrideJunctions = pricingOverrideJunctionsRaw.Where(w => w.SiteId == null)
                .GroupJoin(
                pricingOverrideJunctionsRaw.Where(w => w.SiteId == site.SiteId),
                pricingOverrideJunctionRaw => new { pricingOverrideJunctionRaw.MenuId,
                                             pricingOverrideJunctionRaw.MenuItemId,
                                             pricingOverrideJunctionRaw.MenuItemComponentId,
                                             pricingOverrideJunctionRaw.MenuItemServingOptionId,
                                             pricingOverrideJunctionRaw.ComponentId },
                pricingOverrideJunction => new { pricingOverrideJunction.MenuId,
                                             pricingOverrideJunction.MenuItemId,
                                             pricingOverrideJunction.MenuItemComponentId,
                                             pricingOverrideJunction.MenuItemServingOptionId,
                                             pricingOverrideJunction.ComponentId },
                (pricingOverrideJunctionRaw, grp) => new { p = pricingOverrideJunctionRaw, grp })
                .SelectMany(a => a.grp.DefaultIfEmpty(), (a, subGrp) => subGrp ?? a.p)
                .Where(w => w.IsActive)
                .Union
                (
                pricingOverrideJunctionsRaw.Where(w => w.SiteId == site.SiteId)
                .GroupJoin(
                    pricingOverrideJunctionsRaw.Where(w => w.SiteId == null),
                    pricingOverrideJunction => new { pricingOverrideJunction.MenuId,
                                             pricingOverrideJunction.MenuItemId,
                                             pricingOverrideJunction.MenuItemComponentId,
                                             pricingOverrideJunction.MenuItemServingOptionId,
                                             pricingOverrideJunction.ComponentId },
                    pricingOverrideJunctionRaw => new { pricingOverrideJunctionRaw.MenuId,
                                             pricingOverrideJunctionRaw.MenuItemId,
                                             pricingOverrideJunctionRaw.MenuItemComponentId,
                                             pricingOverrideJunctionRaw.MenuItemServingOptionId,
                                             pricingOverrideJunctionRaw.ComponentId },
                    (pricingOverrideJunction, grp) => new { op = pricingOverrideJunction, grp })
                .SelectMany(a => a.grp.DefaultIfEmpty(), (a, subGrp) => new { a, subGrp })
                .Where(a => a.subGrp == null)
                .Select(a => a.a.op)
                .Where(w => w.IsActive))
                .ToList();

            // Several junctions can point to the same override; Distinct keeps one per object
            // before mapping.
            var pricingOverrides = pricingOverrideJunctions.Select(po => po.PricingOverride).Distinct();

            // Uses the resolver's static PopulateMenuCache rather than the adapter's own helper
            // used for the other sections.
            mCache.DataDefinitions.PricingOverrides =
                MenuCacheExpandResolver<PricingOverrides, MELVAVEL.DAL.Models.PricingOverride, Renrotec.Integration.DTO.MenuCache.Composite.PricingOverride>
                    .PopulateMenuCache(pricingOverrides);
		}
    }
}
