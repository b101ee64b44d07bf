/*
 * Builds the menu-item part of a site's menu cache from one account's database rows. It loads the
 * account's menu items and components and applies this site's overrides and site-specific
 * component and serving-option rows to those entities. It then maps them into
 * mCache.DataDefinitions, and later steps add more to the mapped items: default combo qualifier
 * items, scheduled price changes, parsed link data, adjustment exclusions, site exclusions and
 * promo triggers. Convenience center items are appended partway through, so the steps before that
 * point never touch them. The entity edits must finish before the mapping, and every composite
 * edit must come after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Entity;
using System.Linq;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using Melvavel.RenrotecAdapter_v_1_0.ObjectRelationalMapper.Resolvers;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using MELVAVEL.DAL.Models.Media;
using MELVAVEL.DAL.Models.MenuItems;
using log4net;
using EnumerableExtensions = System.Linq.EnumerableExtensions;
using MELVAVEL.DAL.Models;


using Item = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.MenuItem;
using Composite = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using MenuItem = MELVAVEL.DAL.Models.MenuItem;
using Site = MELVAVEL.DAL.Models.Site;
using Component = MELVAVEL.DAL.Models.Component;
using ConvenienceCenterCategory = MELVAVEL.DAL.Models.ConvenienceCenterCategory;
using PromoItem = MELVAVEL.DAL.Models.PromoItem;
using Course = MELVAVEL.DAL.Models.Course;
using MenuItemOverride = MELVAVEL.DAL.Models.MenuItems.MenuItemOverride;
using AdjustmentMenuItemExclusion = MELVAVEL.DAL.Models.MenuItems.AdjustmentMenuItemExclusion;
using EntityState = System.Data.Entity.EntityState;
using AutoMapper;

using Newtonsoft.Json;
using StackExchange.Profiling;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class NewSiteJSONAdapter : IDeployAdapter<string>
    
    {
        /// <summary>
        /// Fills mCache with qualifiers, menu items, convenience center categories and courses for
        /// the given site and account. It returns the edited menu item entities, including the
        /// appended convenience center items. promoItems receives every promo of the account.
        /// menuItemIdsBeingPublished receives the ids from the account query only, taken before any
        /// convenience items are added.
        /// </summary>
        private List<MenuItem> PopulateMenuItems(MelvavelContext db, Site site, Guid accountId,
            Renrotec.Integration.DTO.MenuCache.MenuCache mCache, List<ConvenienceCenterCategory> convenienceCenterCats,
		    out List<PromoItem> promoItems, out HashSet<Guid> menuItemIdsBeingPublished)
		{
		    List<MenuItem> menuItems;
            Dictionary<Guid, Component> dbComponents;
		    using (MiniProfiler.StepStatic("MenuItems table"))
            {
                // Eager-loads every menu item of the account with its combo, pricing, component,
                // serving option, prep, media, type and related-item graphs, so the loop below can
                // filter these collections in memory. The method has no save call; edits to these
                // entities only shape the cache.
                menuItems = db.MenuItems
                    .Where(mi => mi.AccountId == accountId)
                    .Include(mi => mi.Combo)
                    .Include(mi => mi.Combo.Select(c => c.ComboQualifiers))
                    .Include(mi => mi.MenuItemComponentCategoryRules)
                    .Include(mi => mi.MenuItemComponentCategoryRules.Select(micor => micor.Rule))
                    .Include(mi => mi.PricingLevelJunctions.Select(plj => plj.PricingLevel))
                    .Include(mi => mi.PricingOverrideJunctions.Select(poj => poj.PricingOverride))
                    .Include(mi => mi.MenuItemComponents)
                    .Include(mi => mi.MenuItemPrepCategories)
                    .Include(mi => mi.MenuItemPrepCategories.Select(mipc => mipc.PrepCategory))
                    .Include(mi => mi.MenuItemMediaItems)
                    .Include(mi => mi.MenuItemComponentServingOptions)
                    .Include(mi => mi.MenuItemComponentServingOptions.Select(micso => micso.PricingLevelJunction))
                    .Include(mi => mi.MenuItemComponentServingOptions.Select(micso => micso.PricingLevelJunction.PricingLevel))
                    .Include(mi => mi.MenuItemComponentServingOptions.Select(micso => micso.PricingOverrideJunctions.Select(pojmics => pojmics.PricingOverride)))
                    .Include(mi => mi.MenuItemType)
                    .Include(mi => mi.RelatedMenuItems)
                    .ToList();

                // Keyed by ComponentId so the loop can attach full component graphs to each kept
                // menu item component. ToDictionary throws if two components share an id.
                dbComponents = db.Components
                    .Where(c => c.AccountId == accountId)
                    .Include(c=>c.ComponentCategory)
                    .Include(c => c.ComponentMediaItems)
                    .Include(c => c.MenuItemComponentServingOptions)
                    .Include(c => c.MenuItemComponentServingOptions.Select(micso => micso.PricingLevelJunction))
                    .Include(c => c.MenuItemComponentServingOptions.Select(micso => micso.PricingLevelJunction.PricingLevel))
                    .Include(c => c.MenuItemComponentServingOptions.Select(micso => micso.PricingOverrideJunctions.Select(micsopo => micsopo.PricingOverride)))
                    .Include(c => c.PricingLevelJunctions.Select(plj => plj.PricingLevel))
                    .Include(c => c.PricingOverrideJunctions.Select(pojc => pojc.PricingOverride))
                    .ToDictionary(c => c.ComponentId);
            }

            // This ist he full list of all the menuitemids
            var menuItemIdsBeingPublishedLocal = menuItemIdsBeingPublished = menuItems.Select(mi => mi.MenuItemId).ToHashSet();
            // Only qualifiers used by at least one combo of an account menu item are loaded; they
            // are mapped to composite qualifiers and stored on mCache.
            using (MiniProfiler.StepStatic("Combo qualifiers"))

            {
                // Each qualifier's category includes reach down to the category items, so the
                // mapping sees the full contents of included and excluded categories.
                var qualifiers = db.Qualifiers
                .Where
                (
                    q => q.ComboQualifiers.Any(cq => cq.Combo.MenuItem.AccountId == accountId)
                )
                .Include(q => q.QualifierAreas)
                .Include(q => q.QualifierMenuItems)
                .Include(q => q.QualifierMenuItemExclusions)
                .Include(q => q.QualifierMenuItemCategories.Select(qmic => qmic.MenuItemCategory.MenuItemCategoryItems))
                .Include(q => q.QualifierMenuItemCategoryExclusions.Select(qmic => qmic.MenuItemCategory.MenuItemCategoryItems))
                .ToList();

                mCache.DataDefinitions.Qualifiers = Mapper.Map<List<Composite.Qualifier>>(qualifiers);
            }



            // build Dictionary<menuItemId, MenuItemOverride> for fast correlations
            Dictionary<Guid, MenuItemOverride> siteMenuItemOverridesDict;
            // One override per menu item for this site; ToDictionary throws ArgumentException if
            // the same menu item has two override rows for the site.
            using (MiniProfiler.StepStatic("MenuItemOverrides"))
                siteMenuItemOverridesDict = db.MenuItemOverrides
                    .Where(mio => mio.MenuItem.AccountId == accountId)
                    .Where(mio => mio.SiteId == site.SiteId)
                    .ToDictionary(mio => mio.MenuItemId);

            using (MiniProfiler.StepStatic("looping over MenuItems"))
                foreach (var mi in menuItems)
                {

                    // only perform override if MenuItem is active
                    // otherwise, we will still use the parent value because the overrides weren't being saved for these fields when the MenuItem was deactivated
                    MenuItemOverride overrideMi;
                    // The override is applied only when the account-level item is active. An
                    // inactive item keeps all its account values even if an override row exists.
                    if (mi.IsActive && siteMenuItemOverridesDict.TryGetValue(mi.MenuItemId, out overrideMi))
                    {
                        // Each field is passed both the account value and the site override value,
                        // and OverrideValue's result replaces the entity field in memory.
                        mi.Name = OverrideValue(mi.Name, overrideMi.Name);
                        mi.ButtonLabel = OverrideValue(mi.ButtonLabel, overrideMi.ButtonLabel);
                        mi.Description = OverrideValue(mi.Description, overrideMi.Description);
                        mi.StartDate = OverrideValue(mi.StartDate, overrideMi.StartDate);
                        mi.EndDate = OverrideValue(mi.EndDate, overrideMi.EndDate);
                        mi.IsBYO = OverrideValue(mi.IsBYO, overrideMi.IsBYO);
                        mi.IsRefillable = OverrideValue(mi.IsRefillable, overrideMi.IsRefillable);
                        mi.DisplayOrder = OverrideValue(mi.DisplayOrder, overrideMi.DisplayOrder);
                        mi.AgeVerificationRequired = OverrideValue(mi.AgeVerificationRequired, overrideMi.AgeVerificationRequired);
                        mi.ExternalCode = OverrideValue(mi.ExternalCode, overrideMi.ExternalCode);
                        mi.NumberOfPlacements = OverrideValue(mi.NumberOfPlacements, overrideMi.NumberOfPlacements);
                        mi.PrepDescription = OverrideValue(mi.PrepDescription, overrideMi.PrepDescription);
                        mi.PrepType = OverrideValue(mi.PrepType, overrideMi.PrepType);
                        mi.AllowSaveToFavorite = OverrideValue(mi.AllowSaveToFavorite, overrideMi.AllowSaveToFavorite);
                        // Because this also takes the override's IsActive, an item that passed the
                        // IsActive check above can end up inactive for this site.
                        mi.IsActive = OverrideValue(mi.IsActive, overrideMi.IsActive);
                        mi.BackgroundColor = OverrideValue(mi.BackgroundColor, overrideMi.BackgroundColor);
                        mi.IsTaxable = OverrideValue(mi.IsTaxable, overrideMi.IsTaxable);
                        mi.IsPrepared = OverrideValue(mi.IsPrepared, overrideMi.IsPrepared);
                        mi.AllowTakeAway = OverrideValue(mi.AllowTakeAway, overrideMi.AllowTakeAway);
                        mi.UseAutoWalkthrough = OverrideValue(mi.UseAutoWalkthrough, overrideMi.UseAutoWalkthrough);
                        mi.RefillPrice = OverrideValue(mi.RefillPrice, overrideMi.RefillPrice);
                        mi.IsFeatured = OverrideValue(mi.IsFeatured, overrideMi.IsFeatured);
                        mi.PrintOnCheck = OverrideValue(mi.PrintOnCheck, overrideMi.PrintOnCheck);
                        mi.ConvenienceCenterCategoryId = OverrideValue(mi.ConvenienceCenterCategoryId, overrideMi.ConvenienceCenterCategoryId);
                        mi.RedemptionCount = OverrideValue(mi.RedemptionCount, overrideMi.RedemptionCount);
                        mi.AllowForWebOrdering = OverrideValue(mi.AllowForWebOrdering, overrideMi.AllowForWebOrdering);
                        mi.RequiresStaffToOrder = OverrideValue(mi.RequiresStaffToOrder, overrideMi.RequiresStaffToOrder);
                        mi.EnableSeatNumber = OverrideValue(mi.EnableSeatNumber, overrideMi.EnableSeatNumber);
                        mi.RestrictedPermissionRequired = OverrideValue(mi.RestrictedPermissionRequired, overrideMi.RestrictedPermissionRequired);
                        mi.Barcode = OverrideValue(mi.Barcode, overrideMi.Barcode);


                    }

                    // Keeps a related-item link only if the link and its target are both active,
                    // the target is in the account's published id set, and the target's optional
                    // start/end window contains the current UTC time. Example: a target with
                    // EndDate set to yesterday is dropped, and a target with no dates passes.
                    mi.RelatedMenuItems = mi.RelatedMenuItems.AsEnumerable()
                    .Where(w =>
                        w.IsActive && w.RelatedMenuItem.IsActive &&
                        menuItemIdsBeingPublishedLocal.Contains(w.RelatedMenuItem.MenuItemId) &&
                        (!w.RelatedMenuItem.StartDate.HasValue ||
                         w.RelatedMenuItem.StartDate.Value <= DateTime.UtcNow) &&
                        (!w.RelatedMenuItem.EndDate.HasValue || w.RelatedMenuItem.EndDate.Value >= DateTime.UtcNow))
                        .ToList();

                    // 1. This select is used to select all non-site specific items and join with their site override (if applicable)
                    var micsos =
                        mi.MenuItemComponentServingOptions.Where(w => !w.SiteId.HasValue)
                            .GroupJoin(mi.MenuItemComponentServingOptions.Where(wx => wx.SiteId == site.SiteId),
                                micso => micso.ServingOptionId, oMicso => oMicso.ServingOptionId,
                                (micso, grp) => new { micso, grp })
                            .SelectMany(
                                a => a.grp.DefaultIfEmpty(),
                                (a, subGrp) => subGrp ?? a.micso);
                    // 2. This select is used to select all site specific item
                    var siteSpecificMicsos = mi.MenuItemComponentServingOptions.Where(w => w.SiteId == site.SiteId);

                    // 3. Merge #1 and #2 together and filter out inactive records
                    mi.MenuItemComponentServingOptions = micsos
                        .Union(siteSpecificMicsos)
                        .Where(m => m.IsActive).ToList();

                    // 1. This select is used to select all non-site specific items and join with their site override (if applicable)
                    var mics =
                        mi.MenuItemComponents.Where(w => !w.SiteId.HasValue)
                            .GroupJoin(mi.MenuItemComponents.Where(wx => wx.SiteId == site.SiteId), mic => mic.ComponentId,
                                oMic => oMic.ComponentId,
                                (mic, grp) => new { mic, grp })
                            .SelectMany(
                                a => a.grp.DefaultIfEmpty(),
                                (a, subGrp) => subGrp ?? a.mic);
                    // 2. This select is used to select all site specific item
                    var siteSpecificMics = mi.MenuItemComponents.Where(w => w.SiteId == site.SiteId);

                    // 3. Merge #1 and #2 together and filter out inactive records
                    mi.MenuItemComponents = mics
                        .Union(siteSpecificMics)
                        .Where(m => m.IsActive).ToList();

                    // Attaches the preloaded component graph. Every kept component must belong to
                    // the account, or the dictionary indexer throws KeyNotFoundException.
                    foreach (var mic in mi.MenuItemComponents)
                        mic.Component = dbComponents[mic.ComponentId];
                }

            // Maps the edited entities into the composite menu item list. Every later step in this
            // method reads or changes that composite list rather than the entities.
            using (MiniProfiler.StepStatic("Creating MenuItems composite object"))
                mCache.DataDefinitions.MenuItems = MenuCacheExpandResolver<Composite.MenuItems, MenuItem, Composite.MenuItem>.PopulateMenuCache(menuItems);

            // this is fill out the default combo qualifier list
            using (MiniProfiler.StepStatic("Default Combo Qualifier Item Ids"))
            {
                // Only composite items whose MenuItemTypeId equals this fixed value get default
                // combo qualifier items.
                var comboMenuItemTypeId = new Guid("02F2BBEA-861D-4C08-B2FF-2D2B4B51E8A7");
                foreach (var mi in mCache.DataDefinitions.MenuItems.MenuItem.Where(p => p.MenuItemTypeId == comboMenuItemTypeId))
                {
                    // Loads the combo row for each matching item with a separate query. Items
                    // without a combo row get no defaults.
                    var combo = db.Combos.FirstOrDefault(p => p.MenuItemId == mi.MenuItemId);
                    if (combo != null)
{
                        // Collects every qualifier menu item flagged IsDefault across all of the
                        // combo's qualifiers and turns each into a (QualifierId, MenuItemId) pair
                        // appended to the item.
                        var defaultComboQualMenuItems = combo.ComboQualifiers
                            .SelectMany(d => d.Qualifier.QualifierMenuItems.Where(e => e.IsDefault.Value))
                            .Select(q => new DefaultComboQualifierMenuItemTuple { QualifierId = q.QualifierId, MenuItemId = q.MenuItemId });
                        mi.DefaultComboQualifierMenuItemIds.AddRange(defaultComboQualMenuItems);
                    }
                }
            }


            // Get Price Changes for menu items
            using (MiniProfiler.StepStatic("Menu Item Schedule Price Changes"))
                foreach (var mi in mCache.DataDefinitions.MenuItems.MenuItem)
                {

                    // first, we will get the price changes for just the site
                    if (db.MenuItemSchedulePriceChanges.Any(p => p.MenuItemId == mi.MenuItemId && p.SiteId == site.SiteId && p.ExpirationDate > DateTime.Now))
                    {
                        // Projection to the tuple happens in the query, so only these four fields
                        // are read.
                        var siteSpecificQuery = db.MenuItemSchedulePriceChanges
                            .Where(p => p.MenuItemId == mi.MenuItemId && p.SiteId == site.SiteId && p.ExpirationDate > DateTime.Now)
                            .Select
                                (s => new MenuItemSchedulePriceChangeTuple
                                {
                                    MenuItemId = s.MenuItemId,
                                    PriceChange = s.PriceChange,
                                    EffectiveDate = s.EffectiveDate,
                                    ExpirationDate = s.ExpirationDate
                                }
                                );
                        mi.MenuItemSchedulePriceChanges.AddRange(siteSpecificQuery);
                    }
                    // otherwise, we will get for the entire account
                    else
                    {
                        // Fallback for items with no unexpired site-specific changes; rows
                        // belonging to other sites are never included.
                        var accountSpecificQuery = db.MenuItemSchedulePriceChanges
                            .Where(p => p.MenuItemId == mi.MenuItemId && p.SiteId == null && p.ExpirationDate > DateTime.Now)
                            .Select
                                (s => new MenuItemSchedulePriceChangeTuple
                                {
                                    MenuItemId = s.MenuItemId,
                                    PriceChange = s.PriceChange,
                                    EffectiveDate = s.EffectiveDate,
                                    ExpirationDate = s.ExpirationDate
                                }
                                );
                        mi.MenuItemSchedulePriceChanges.AddRange(accountSpecificQuery);
                    }
                }

            // deserialize LinkToData
            using (MiniProfiler.StepStatic("Menu Item LinkToData DeserializeObject"))
                foreach (var mi in mCache.DataDefinitions.MenuItems.MenuItem.Where(p => !String.IsNullOrEmpty(p.LinkToData)))
                {
                    // Only LinkToType and MenuItemCategoryId are copied into LinkToDataJson; any
                    // other fields in the stored JSON are dropped. Invalid JSON makes JsonConvert
                    // throw and stops the whole method.
                    var linkToData = JsonConvert.DeserializeObject<CollapsedLinkToData>(mi.LinkToData);
                    mi.LinkToDataJson = new CollapsedLinkToData { LinkToType = linkToData.LinkToType, MenuItemCategoryId = linkToData.MenuItemCategoryId };
                }

            using (MiniProfiler.StepStatic("SiteMenuItemExclusions"))
            {
                // The exclusion query is kept as an IQueryable so it can be listed here and also
                // nested inside the Programs query below.
                IQueryable<AdjustmentMenuItemExclusion> adjustmentMenuItemExclusionsQuery =
                    db.AdjustmentMenuItemExclusions.Where(mie => mie.MenuItem.AccountId == accountId);

                List<AdjustmentMenuItemExclusion> exclusions =
                        adjustmentMenuItemExclusionsQuery.ToList();

                var distinctExclusionReasons =
                    exclusions.Select(a => a.AdjustmentReasonId).Distinct().ToHashSet();

                // Ids of adjustment reasons whose programs belong to other sites of the account
                // and that also appear in the exclusion query.
                var otherSiteProgramAdjustmentReasonIds = db.Programs
                    .Where(p => p.AccountId == accountId)
                    .Where(p => p.SiteId != site.SiteId)
                    .Where(p => p.AdjustmentReasonId != null)
                    .Where(p =>
                        adjustmentMenuItemExclusionsQuery.Select(a => a.AdjustmentReasonId)
                            .Contains(p.AdjustmentReasonId.Value))
                    .Select(p => p.AdjustmentReasonId.Value).ToHashSet();

                // Maps menu item id to the adjustment reason ids excluded for it. Duplicate
                // exclusion rows would repeat a reason id in the list.
                var dict = new Dictionary<Guid, List<Guid>>();

                var menuItemIdsWithExclusions1 = exclusions.Select(i => i.MenuItemId).Distinct();
                foreach (var menuItemId in menuItemIdsWithExclusions1)
                {
                    if (!dict.ContainsKey(menuItemId))
                    {
                        List<Guid> reasonids =
                            exclusions.Where(r => r.MenuItemId == menuItemId)
                                .Select(r => r.AdjustmentReasonId)
                                .ToList();
                        dict.Add(menuItemId, reasonids);
                    }
                }


                // Only composite items with exclusion rows get AdjustmentExclusions set; the
                // others keep whatever the mapping gave them.
                foreach (var mi in mCache.DataDefinitions.MenuItems.MenuItem)
                {
                    if (dict.ContainsKey(mi.MenuItemId))
                        mi.AdjustmentExclusions = dict[mi.MenuItemId];
                }
            }

            // Deferred query over the passed categories that picks menu items that are active and
            // either have no start date or have started by now (UTC). Any end date is not checked.
            // It is enumerated twice below.
            var convCenterMenuItems = convenienceCenterCats
                .SelectMany(cc => cc.ConvenienceCenterCategoryMenuItems, (cc, ccmi) => new { cc, ccmi })
                .Where(a => (!a.ccmi.MenuItem.StartDate.HasValue || a.ccmi.MenuItem.StartDate <= DateTime.UtcNow) && a.ccmi.MenuItem.IsActive)
                .Select(a => a.ccmi.MenuItem)
                .Distinct();

            using (MiniProfiler.StepStatic("Convenience center"))
            {
                // Convenience items are mapped straight from their entities, so they skip the site
                // overrides, the serving-option and component merging and the enrichment steps
                // above. They are added to the composite list.
                mCache.DataDefinitions.MenuItems.MenuItem.AddRange(Mapper.Map<IEnumerable<MenuItem>, List<Item>>(convCenterMenuItems.ToArray()));
                // Entities are appended to the returned list only when every category link of the
                // item points to an active category. An item with one inactive category still
                // appears in the composite list but not in the returned entities.
                menuItems.AddRange(convCenterMenuItems.Where(mi => mi.ConvenienceCenterCategoryMenuItems.All(ccmi => ccmi.ConvenienceCenterCategory.IsActive)).ToArray());
            }

            // this is removed site exclusion based on who or what the individual publishing
            using(MiniProfiler.StepStatic("SiteExcludedMenuItems"))
            using (var dal = RenrotecCacheDataRepository.GetRenrotecCacheDataRepository(accountId))
            {
                // Site exclusions are applied after the convenience items are appended, so those
                // items can be deactivated too. Only the composite IsActive changes; the entities
                // are left as they are.
                var siteExcludedMenuItemIds = db.SiteMenuItemExclusions
                    .Where(smie => smie.SiteId == site.SiteId)
                    .Select(smie => smie.MenuItemId)
                    .ToHashSet();
                foreach (var mi in mCache.DataDefinitions.MenuItems.MenuItem)
                    if (siteExcludedMenuItemIds.Contains(mi.MenuItemId))
                        mi.IsActive = false;
            }

            using (MiniProfiler.StepStatic("ConvenienceCenter hack"))
            {
                // Rebuilds the composite categories from the entity list, which includes the
                // convenience items added above. ConvenienceCenterCategoryId here may already be a
                // site override value.
                mCache.DataDefinitions.ConvenienceCenterCategories = new List<Composite.ConvenienceCenterCategory>();
                var convCenterItems = menuItems.Where(mi => mi.ConvenienceCenterCategoryId.HasValue);
                foreach (var ccc in convenienceCenterCats)
                {
                    // Deferred filter matching items to the current category; it is evaluated once
                    // by Count and again by the foreach.
                    var mis = convCenterItems.Where(mi => mi.ConvenienceCenterCategoryId.Value == ccc.ConvenienceCenterCategoryId);
                    // Categories with no matching items are left out of the cache altogether.
                    if (mis.Count() > 0)
{
                        Composite.ConvenienceCenterCategory cccObj = new Composite.ConvenienceCenterCategory();
                        cccObj.ConvenienceCenterCategoryId = ccc.ConvenienceCenterCategoryId;
                        cccObj.Description = ccc.Description;
                        cccObj.Name = ccc.Name;
                        cccObj.DisplayOrder = ccc.DisplayOrder;
                        List<Composite.ConvenienceCenterCategoryMenuItem> miList = new List<Composite.ConvenienceCenterCategoryMenuItem>();
                        foreach (var mi in mis)
                        {
                            // Each category entry takes the menu item's own DisplayOrder, which
                            // may already be overridden for this site.
                            miList.Add(new Composite.ConvenienceCenterCategoryMenuItem() { ConvenienceCenterCategoryId = ccc.ConvenienceCenterCategoryId, MenuItemId = mi.MenuItemId, DisplayOrder = mi.DisplayOrder });
                        }
                        cccObj.ConvenienceCenterCategoryMenuItems = miList;
                        mCache.DataDefinitions.ConvenienceCenterCategories.Add(cccObj);
                    }
                }
            }

            using (MiniProfiler.StepStatic("PromoItems"))
            {
                // Assigns the promoItems out value with every promo of the account, whatever its
                // display event type.
                promoItems = db.PromoItems
                    .Where(p => p.AccountId == accountId)
                    .Include(p => p.PromoDisplayEventType)
                    .Include(p => p.PromoType)
                    .Include(p => p.PromoMediaItems.Select(pmi => pmi.MediaItemPresentationType))
                    .ToList();

                // Trigger rows are loaded only when at least one promo is triggered by a menu
                // item.
                if (promoItems.Any(p => p.PromoDisplayEventType.EnumValue == (int)PromoDisplayEventTypeEnum.MenuItemTrigger))
                {
                    // Loads trigger rows for any menu item of the account in one query, then
                    // matches them to promos in memory.
                    var promoMenuItemTriggers = db.PromoMenuItemTriggers
                        .Where(p => db.MenuItems.Where(mi => mi.AccountId == accountId).Any(mi => mi.MenuItemId == p.MenuItemId))
                        .ToList();

                    foreach (var promo in promoItems)
                    {
                        if (promo.PromoDisplayEventType.EnumValue == (int)PromoDisplayEventTypeEnum.MenuItemTrigger)
                        {
                            foreach (var id in promoMenuItemTriggers.Where(t => t.PromoItemId == promo.PromoItemId).Select(m => m.MenuItemId))
                            {
                                // Trigger ids pointing at items absent from the composite list are
                                // skipped. The promo id goes on the first composite item with that
                                // id, and the list is created on first use.
                                var item = mCache.DataDefinitions.MenuItems.MenuItem.FirstOrDefault(mi => mi.MenuItemId == id);
                                if (item != null)
                                {
                                    if (item.TriggerPromoIds == null)
                                        item.TriggerPromoIds = new List<Guid>();
                                    item.TriggerPromoIds.Add(promo.PromoItemId);
                                }
                            }
                        }
                    }
                }
            }

            using (MiniProfiler.StepStatic("Courses"))
            {
                // Collects the distinct course of every prep category across the returned
                // entities, which includes the convenience items appended earlier, and maps the
                // courses into mCache.
                var courses = menuItems.SelectMany(mi => mi.MenuItemPrepCategories, (mi, mip) => mip.PrepCategory.Course).Distinct();

                // Courses
                mCache.DataDefinitions.Courses = MenuCacheExpandResolver<Composite.Courses, Course, global::Renrotec.WinApi.DTO.MenuCache.Composite.Course>.PopulateMenuCache(courses);
            }
            // Returns the entity list after all in-memory edits and convenience additions. The
            // caller also receives the promo items and the published id set through the out
            // parameters.
            return menuItems;
		}
    }
}
