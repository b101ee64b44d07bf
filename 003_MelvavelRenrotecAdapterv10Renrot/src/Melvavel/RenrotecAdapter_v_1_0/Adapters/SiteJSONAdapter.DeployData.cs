/*
 * Builds one JSON menu cache for a batch of sites. It flattens the requested site ids and loads
 * account-wide lists once from the first site's account. For each site it then assembles a
 * MenuCache with data definitions, game settings, interface styling and menu definitions. The
 * menuItems list grows in stages: category items, the jukebox item, combos, related items and
 * convenience-center items. Later sections read that list, and the resolved pricing junctions feed
 * CreateMenuDefinition. The account-level DAL fields are disposed after the loop, and the
 * containers are serialized as one object for a single site or as an array for several.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using Composite = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using DTO = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO;
using MELVAVEL.DAL.ViewModels;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.Common.Infrastructure.Utils;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators;
using Melvavel.RenrotecAdapter_v_1_0.ObjectRelationalMapper.Resolvers;
using AutoMapper;
using System.Data.Entity;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class SiteJSONAdapter : IDeployAdapter<String>
    {
        #region IDeployAdapter<string> Members

        /// <summary>
        /// The dictionary keys are never read; only the site ids in its values matter. The result
        /// is an empty string when none of those sites is deployable; otherwise it is the
        /// serialized cache.
        /// </summary>
        public string GetDeployDataForIds(Dictionary<Guid,List<Guid>> deployData)
        {
            Log.Debug("GenerateJSONMenuCache called.");

            // t1 is taken once for the whole call, so the timings logged later are cumulative
            // across sites rather than per site.
            DateTime t1 = DateTime.Now;

            List<Guid> siteIds = new List<Guid>();
            // Concatenates every value list in dictionary order, keeping duplicates; for example
            // {A:[s1,s2], B:[s3]} gives [s1,s2,s3].
            foreach (var item in deployData)
            {
                siteIds.AddRange(item.Value);
            }

            // These lists are filled once from the first site's account and then shared by every
            // site iteration. ActivePmsPaymentOptions is narrowed per site into a separate local
            // list further down.
            List<PaymentOption> ActivePmsPaymentOptions = new List<PaymentOption>();
            List<PromoItem> promos = new List<PromoItem>();
            List<PromoMenuItemTrigger> triggers = new List<PromoMenuItemTrigger>();
            List<ConvenienceCenterCategory> activeConvenienceCenterCategories = new List<ConvenienceCenterCategory>();
            List<Printer> printers = new List<Printer>();
            List<Program> programs = new List<Program>();


            // The placeholder instance is replaced by the query result: the location type whose
            // EnumName matches LocationTypes.Site. Its id later selects which locations are
            // emitted and is stamped onto each mapped location.
            LocationType orderEntryLocation = new LocationType();
            using (LocationTypeDal locationTypeDal = ContextLocationTypeDal)
                orderEntryLocation = locationTypeDal.SelectRecordAll().FirstOrDefault(lt => lt.EnumName == LocationTypes.Site.ToString());

            // siteDal stays open until serialization finishes, because the site entities'
            // navigation properties are read throughout the loop.
            using (SiteDal siteDal = ContextSiteDal)
            {
                var siteEntities = siteDal.GetAllDeployableEntities(siteIds.ToList());

                // Returning here happens before any account-wide data is loaded.
                if (siteEntities.Count == 0)
                    return string.Empty;

                // Every site in the batch is served the account-wide data (payment options,
                // promos, convenience centers, printers, programs, combos) of this first site's
                // account.
                Guid accountId = siteEntities[0].AccountId;

                // Sorting by Name here fixes the order in which payment options appear in every
                // site's cache.
                ActivePmsPaymentOptions = poDal.GetAllDeployableEntitiesForAccount(siteEntities[0].AccountId)
                                               .OrderBy(x => x.Name)
                                               .ToList();

                // All promo items of the account are taken straight from the DbSet. They are
                // mapped unchanged for every site and scanned for menu-item triggers in the
                // Promotions section.
                promos = piDal.DataContext.PromoItems.Where(pi => pi.AccountId == accountId).ToList();

                activeConvenienceCenterCategories = cccDal.GetAllDeployableEntitiesForAccount(siteEntities[0].AccountId).ToList();
                // Printers and programs are loaded for the whole account and split per site by
                // SiteId when each site's cache is built.
                printers = pDal.GetAllDeployableEntitiesForAccount(siteEntities[0].AccountId).ToList();
                programs = prDal.GetAllDeployableEntitiesForAccount(siteEntities[0].AccountId).ToList();

                // Holds one container per site, in the order of siteEntities.
                var collapsedMenuConfigurations = new List<MenuCacheContainer>();

                foreach (Site site in siteEntities)
                {
                    var mCache = new MenuCache();

                    mCache.DataDefinitions = new DataDefinition();
                    // Only hours whose OperationId is OperationType.ForTapHours are mapped into
                    // the site definition.
                    mCache.SiteDefinitions = new SiteDefinition
                    {
                        SiteId = site.SiteId,
                        SiteHours = Mapper.Map<IEnumerable<SiteHour>, List<DTO.Configuration.SiteHour>>(site.SiteHours.Where(h => h.OperationId == OperationType.ForTapHours)),
                    };

                    #region SiteData
                    // A new AreaDal is created per site. It reuses _melvavelContext when one is
                    // set, and every area, menu and item query below goes through its DataContext.
                    var areaDal = new AreaDal();
                    if (_melvavelContext != null)
                        areaDal.DataContext = _melvavelContext;
                    // These queries only read data, so disabling automatic change detection spares
                    // EF the DetectChanges scans on each query.
                    areaDal.DataContext.Configuration.AutoDetectChangesEnabled = false;
                    areaDal.DataContext.Configuration.AutoDetectChangesEnabled = false;

                    // site.AreaSites is an in-memory collection, so this is a LINQ-to-objects join
                    // against the Areas set. The query is deferred and runs again each time it is
                    // enumerated, here for areaIds and for the Areas mapping.
                    var onlySiteAreas = from aSites in site.AreaSites
                                        join x in areaDal.DataContext.Areas on aSites.AreaId equals x.AreaId
                                        where aSites.SiteId == site.SiteId
                                        select x;

                    // Materialized so the later EF queries can translate areaIds.Contains into a
                    // SQL IN list.
                    List<Guid> areaIds = onlySiteAreas.Select(a => a.AreaId).ToList();

                    mCache.DataDefinitions.Areas = MenuCacheExpandResolver<Composite.Areas, Area, Composite.Area>.PopulateMenuCache(onlySiteAreas.Distinct());
                    // ToList before Distinct makes the duplicate removal happen in memory. A day
                    // part linked to several areas or menus comes back as the same tracked
                    // instance within one context, so it is emitted once.
                    mCache.DataDefinitions.DayParts = MenuCacheExpandResolver<Composite.DayParts, DayPart, Composite.DayPart>.PopulateMenuCache(
                        (from dayPart in areaDal.DataContext.DayParts
                         join adpm in areaDal.DataContext.AreaDayPartMenus on dayPart.DayPartId equals adpm.DayPartId
                         where areaIds.Contains(adpm.AreaId)
                         select dayPart).ToList().Distinct());

                    // The query stays deferred and is used twice: mapped directly, and nested as a
                    // subquery that selects the menus.
                    IQueryable<AreaDayPartMenu> areaDayPartMenus = areaDal.DataContext.AreaDayPartMenus
                                                .Include("Menu")
                                                .Where(adpm => areaIds.Contains(adpm.AreaId));

                    mCache.DataDefinitions.AreaDayPartMenus = MenuCacheExpandResolver<Composite.AreaDayPartMenus, AreaDayPartMenu, Composite.AreaDayPartMenu>.PopulateMenuCache(areaDayPartMenus.Distinct());
                    mCache.DataDefinitions.Printers = Mapper.Map<IEnumerable<Printer>, List<Composite.Printer>>(printers.Where(p => p.SiteId == site.SiteId));
                    mCache.DataDefinitions.Programs = Mapper.Map<IEnumerable<Program>, List<Composite.Program>>(programs.Where(p => p.SiteId == site.SiteId));

                    // The menu-id filter is composed into the same SQL query. The list is
                    // materialized because menus is reused for category lookup, pricing junctions
                    // and CreateMenuDefinition.
                    List<Menu> menus = areaDal.DataContext.Menus
                        .Include("MenuMediaItems")
                        .Include("MenuMediaItems.MediaItemPresentationType")
                        .Where(x => areaDayPartMenus.Select(a => a.MenuId).Contains(x.MenuId)).ToList();

                    mCache.DataDefinitions.Menus = MenuCacheExpandResolver<Composite.Menus, Menu, Composite.Menu>.PopulateMenuCache(menus);

                    // menus is a List, so this is an in-memory join that reads the
                    // MenuMenuCategories set. It yields one category id per link, so an id repeats
                    // when several menus share a category.
                    IEnumerable<Guid> menumenucategories = menus.Join(
                        areaDal.DataContext.MenuMenuCategories,
                        m => m.MenuId,
                        mmc => mmc.MenuId,
                        (m, mmc) => mmc.MenuItemCategoryId);

                    // Deferred query reused for the category mapping, the tag mapping and the
                    // subquery that selects category items.
                    IQueryable<MenuItemCategory> menuItemCategories = areaDal.DataContext.MenuItemCategories
                        .Include("MenuItemCategoryTag")
                        .Include("MenuItemCategoryMediaItems")
                        .Include("MenuItemCategoryMediaItems.MediaItemPresentationType")
                        .Where(mic => menumenucategories.Contains(mic.MenuItemCategoryId));

                    mCache.DataDefinitions.MenuItemCategories = MenuCacheExpandResolver<Composite.MenuItemCategories, MenuItemCategory, Composite.MenuItemCategory>.PopulateMenuCache(menuItemCategories);
                    // One tag per category, with Distinct collapsing categories that share the
                    // same tag instance.
                    mCache.DataDefinitions.MenuItemCategoryTags = MenuCacheExpandResolver<Composite.MenuItemCategoryTags, MenuItemCategoryTag, Composite.MenuItemCategoryTag>.PopulateMenuCache(menuItemCategories.Select(mic => mic.MenuItemCategoryTag).Distinct());

                    // The .Value access runs inside the SQL translation, so it does not throw in
                    // memory for null category ids. The query stays deferred until the menu-item
                    // query below executes it.
                    IQueryable<Guid?> menuitemCategoryMenuItemIds = areaDal.DataContext.MenuItemCategoryItems.Where(mici => menuItemCategories.Select(x => x.MenuItemCategoryId).Contains(mici.MenuItemCategoryId.Value)).Select(mici => mici.MenuItemId);

                    #endregion

                    #region Final Data Definition Cleanup
                    // Eager-loads the item graph that mapping and later sections walk: combos,
                    // rules, components and their serving options, pricing junctions, prep
                    // categories, media and related items.
                    var miQuery = areaDal.DataContext.MenuItems
                                  .Include("MenuItemOverrides")
                                  .Include("Combo")
                                  .Include("Combo.ComboQualifiers")
                                  .Include("MenuItemComponentCategoryRules")
                                  .Include("MenuItemComponentCategoryRules.Rule")
                                  .Include("PricingLevelJunctions.PricingLevel")
                                  .Include("PricingOverrideJunctions.PricingOverride")
                                  .Include("MenuItemComponents")
                                  .Include("MenuItemComponents.Component")
                                  .Include("MenuItemComponents.Component.ComponentCategory")
                                  .Include("MenuItemComponents.Component.ComponentMediaItems")
                                  .Include("MenuItemComponents.Component.MenuItemComponentServingOptions")
                                  .Include("MenuItemComponents.Component.MenuItemComponentServingOptions.PricingLevelJunction")
                                  .Include("MenuItemComponents.Component.MenuItemComponentServingOptions.PricingLevelJunction.PricingLevel")
                                  .Include("MenuItemComponents.Component.MenuItemComponentServingOptions.PricingOverrideJunctions.PricingOverride")
                                  .Include("MenuItemComponents.Component.PricingLevelJunctions.PricingLevel")
                                  .Include("MenuItemComponents.Component.PricingOverrideJunctions.PricingOverride")
                                  .Include("MenuItemComponentServingOptions")
                                  .Include("MenuItemPrepCategories")
                                  .Include("MenuItemPrepCategories.PrepCategory")
                                  .Include("MenuItemMediaItems")
                                  .Include("MenuItemComponentServingOptions")
                                  .Include("MenuItemComponentServingOptions.PricingLevelJunction")
                                  .Include("MenuItemComponentServingOptions.PricingLevelJunction.PricingLevel")
                                  .Include("MenuItemComponentServingOptions.PricingOverrideJunctions.PricingOverride")
                                  .Include("RelatedMenuItems");

                    // Executes as one SQL query with the category-item and category subqueries
                    // nested, giving the items that belong to the site's menu categories.
                    var menuitemlist = miQuery.Where(mi => menuitemCategoryMenuItemIds.Contains(mi.MenuItemId)).Distinct();
                    List<MenuItem> menuItems = menuitemlist.ToList();

                    // The account's jukebox item is added even when it belongs to no category on
                    // the site's menus.
                    if (site.Account != null && site.Account.JukeboxAccountSettings != null && site.Account.JukeboxAccountSettings.MenuItem != null)
                        menuItems.Add(site.Account.JukeboxAccountSettings.MenuItem);

                    // ensure combo meals are always brought in for Accommodation
                    var comboEntities = (from combo in miDal.DataContext.Combos
                                         join mi in miDal.DataContext.MenuItems
                                         on combo.MenuItemId equals mi.MenuItemId
                                         where mi.AccountId == accountId
                                         select combo).ToList();

                    // Deferred and evaluated twice: once for the site filter below and once for
                    // qualifiers. An item with several combos appears once per matching combo.
                    var comboMenuItems = miDal.SelectRecordAll().Where(mi => mi.AccountId == accountId).Join(comboEntities, mi => mi.MenuItemId, combos => combos.MenuItemId, (mi, combos) => mi);

                    // With accommodation enabled, the site gets accommodation items plus combo
                    // items bound to no category, prep category or sub-item type. Otherwise it
                    // gets only non-accommodation combo items. For example, a combo item with
                    // IsAccommodation false is added for a site where accommodation is off.
                    menuItems.AddRange(comboMenuItems
                                        .Where(mi => site.AccommodationEnabled ?
                                                (mi.IsAccommodation) || (mi.Combo != null && !mi.Category.Any() && !mi.PrepCategories.Any() && mi.SubMenuItemType == null) // additional check to ensure exclusion of Items Bound
                                                :
                                                !mi.IsAccommodation)
                                            .ToList()
                                            );

                    // Qualifiers come from every combo item of the account, not only those that
                    // passed the site filter above.
                    var qualifiers = comboMenuItems.SelectMany(m => m.Combo).SelectMany(m => m.ComboQualifiers)
                                                  .Select(m => m.Qualifier);

                    mCache.DataDefinitions.Qualifiers = Mapper.Map<List<Composite.Qualifier>>(qualifiers);

                    // This is a lazy projection, not a snapshot. Every later enumeration sees
                    // items appended to menuItems afterwards, including related items added in the
                    // loop below.
                    IEnumerable<Guid> existingMenuItemIds = menuItems.Select(mi => mi.MenuItemId);

                    // Iterating a ToList copy lets the loop append to menuItems without
                    // invalidating the enumeration. Appended items are not visited, so relations
                    // are followed one level deep.
                    menuItems.ToList().ForEach(mi =>
                    {
                        if (mi.RelatedMenuItems != null)
                        {
                            foreach (var assoc in mi.RelatedMenuItems)
                            {
                                // Type is stored as a short, so the enum is cast for the
                                // comparison. Association types other than Relation and Trigger
                                // add nothing.
                                switch (assoc.Associated_RelatedMenuItem.Type)
                                {
                                    case ((short)AssociatedRelatedMenuItemType.Relation):
                                        {
                                            // Checks whether the related item is already present.
                                            // The ids are compared to AssociatedMenuItemId.
                                            // An item is added only when
                                            // its criteria are absent, or when they are both
                                            // active and set.
                                            var associatedRelatedMenuItem = menuItems.Where(m => m.MenuItemId == assoc.AssociatedMenuItemId).FirstOrDefault();
                                            if (associatedRelatedMenuItem == null && (assoc.Criteria == null || (assoc.Criteria != null
                                                && assoc.Criteria.IsActive && assoc.Criteria.IsSet)))
                                                menuItems.Add(assoc.AssociatedMenuItem);
                                            // This runs whether or not the item was added. If the
                                            // associated item is the same instance met later in
                                            // the snapshot, the null check above then skips its
                                            // own relations.
                                            assoc.AssociatedMenuItem.RelatedMenuItems = null;
                                        }
                                        break;

                                    case ((short)AssociatedRelatedMenuItemType.Trigger):
                                        {
                                            // A trigger uses the same add rule as a relation but
                                            // leaves the associated item's own RelatedMenuItems
                                            // untouched.
                                            var relateMenuItems = menuItems.Where(m => m.MenuItemId == assoc.AssociatedMenuItemId).FirstOrDefault();
                                            if (relateMenuItems == null && (assoc.Criteria == null || (assoc.Criteria != null
                                                && assoc.Criteria.IsActive && assoc.Criteria.IsSet)))
                                                menuItems.Add(assoc.AssociatedMenuItem);
                                        }
                                        break;
                                }
                            }
                        }
                    });

                    // Mapping happens only after all entity-level additions, so combos, jukebox
                    // and related items are included in the cache.
                    mCache.DataDefinitions.MenuItems = MenuCacheExpandResolver<Composite.MenuItems, MenuItem, Composite.MenuItem>.PopulateMenuCache(menuItems);

                    // Exclusions are looked up against the menu-driven item ids gathered so far.
                    // Items with no exclusions keep whatever AdjustmentExclusions the mapper produced.
                    var menuItemAdjustmentExclusions = GetSiteMenuItemAdjustmentExclusionsDictionary(miDal, site.SiteId, existingMenuItemIds);
                    mCache.DataDefinitions.MenuItems.MenuItem.ForEach(mi =>
                    {
                        if (menuItemAdjustmentExclusions.ContainsKey(mi.MenuItemId))
                            mi.AdjustmentExclusions = menuItemAdjustmentExclusions[mi.MenuItemId];
                    });

                    // Flattens every active category's item links. Items already in menuItems are
                    // skipped, and the same MenuItem instance reached through several categories
                    // is kept once.
                    var convenienceCenterMenuItems = activeConvenienceCenterCategories.SelectMany(cc => cc.ConvenienceCenterCategoryMenuItems, (cc, ccmi) => new { cc, ccmi })
                                                                                      .Where(a => !existingMenuItemIds.Contains(a.ccmi.MenuItemId))
                                                                                      .Select(a => a.ccmi.MenuItem)
                                                                                      .Distinct();

                    // These items are appended to the mapped list directly. That happens after the
                    // adjustment-exclusion pass, so they keep whatever the mapper produced.
                    mCache.DataDefinitions.MenuItems.MenuItem.AddRange(Mapper.Map<IEnumerable<MenuItem>, List<Composite.MenuItem>>(convenienceCenterMenuItems.ToArray()));
                    // They are also added to the entity list by reference, so the
                    // convenience-center grouping, courses, components, serving options and rules
                    // below account for them.
                    menuItems.AddRange(convenienceCenterMenuItems.Where(mi => !menuItems.Contains(mi)).ToArray());

                    // Excluded items stay in the cache; the step below only marks their mapped
                    // copies inactive.
                    List<Guid> excludedMenuItemIds = new List<Guid>();
                    using (MenuItemDal exclusionDal = ContextMenuItemDal)
                    {
                        excludedMenuItemIds = exclusionDal.DataContext.SiteMenuItemExclusions.Where(mix => mix.SiteId == site.SiteId).Select(mix => mix.MenuItemId).ToList();
                    }

                    // Select is lazy, so the ToList is what actually runs the IsActive assignment
                    // on each matching mapped item.
                    mCache.DataDefinitions.MenuItems.MenuItem.Where(mi => excludedMenuItemIds.Contains(mi.MenuItemId))
                                                             .Select(mi =>
                                                             {
                                                                 mi.IsActive = false;
                                                                 return mi;
                                                             })
                                                             .ToList();
                    #endregion

                    #region ConvenienceCenter
                    // Categories are rebuilt from each item's ConvenienceCenterCategoryId rather
                    // than from the link table. A category with no matching item is left out. For
                    // example, category C with items X and Y yields one entry listing X and Y with
                    // their own display orders.
                    mCache.DataDefinitions.ConvenienceCenterCategories = new List<Composite.ConvenienceCenterCategory>();
                    var allConvenienceCenterMenuItems = menuItems.Where(mi => mi.ConvenienceCenterCategoryId != null);
                    foreach (var ccc in activeConvenienceCenterCategories)
                    {
                        // The .Value access cannot throw because allConvenienceCenterMenuItems
                        // already drops items with a null category id.
                        var ccMenuItemsList = allConvenienceCenterMenuItems.Where(mi => mi.ConvenienceCenterCategoryId.Value == ccc.ConvenienceCenterCategoryId);

                        // Count() runs the filter once, and the foreach below runs it again.
                        if (ccMenuItemsList.Count() > 0)
                        {
                            Composite.ConvenienceCenterCategory cccCategory = new Composite.ConvenienceCenterCategory();
                            cccCategory.ConvenienceCenterCategoryId = ccc.ConvenienceCenterCategoryId;
                            cccCategory.Description = ccc.Description;
                            cccCategory.Name = ccc.Name;
                            cccCategory.DisplayOrder = ccc.DisplayOrder;

                            List<Composite.ConvenienceCenterCategoryMenuItem> cccMenuItemList = new List<Composite.ConvenienceCenterCategoryMenuItem>();
                            foreach (var mi in ccMenuItemsList)
                            {
                                cccMenuItemList.Add(new Composite.ConvenienceCenterCategoryMenuItem()
                                {
                                    ConvenienceCenterCategoryId = ccc.ConvenienceCenterCategoryId,
                                    MenuItemId = mi.MenuItemId,
                                    DisplayOrder = mi.DisplayOrder
                                });
                            }

                            cccCategory.ConvenienceCenterCategoryMenuItems = cccMenuItemList;

                            mCache.DataDefinitions.ConvenienceCenterCategories.Add(cccCategory);
                        }
                    }

                    #endregion ConvenienceCenter

                    #region Promotions

                    // Trigger rows are fetched only when at least one promo is shown on menu-item
                    // selection. They are then matched against every mapped item id, including
                    // inactive and convenience-center items.
                    if (promos.Any(p => p.PromoDisplayEventType.EnumValue == (int)PromoDisplayEventTypes.MenuItemTriggerSelected))
                    {
                        var menuItemIds = mCache.DataDefinitions.MenuItems.MenuItem.Select(mi => mi.MenuItemId).ToList();

                        triggers = triggerDal.DataContext.PromoMenuItemTriggers.Where(pmit => menuItemIds.Contains(pmit.MenuItemId)).ToList();

                        // For each trigger promo, its id is appended to every cached item it
                        // triggers. For example, promo P with triggers on A and B gives
                        // A.TriggerPromoIds=[P] and B.TriggerPromoIds=[P]. An item can collect
                        // several promo ids.
                        foreach (var promo in promos)
                        {
                            if (promo.PromoDisplayEventType.EnumValue != (int)PromoDisplayEventTypes.MenuItemTriggerSelected)
                                continue;

                            foreach (var id in triggers.Where(t => t.PromoItemId == promo.PromoItemId).Select(m => m.MenuItemId))
                            {
                                // FirstOrDefault means that if an item id appears twice in the
                                // mapped list, only the first copy receives the promo id.
                                Composite.MenuItem menuItem = mCache.DataDefinitions.MenuItems.MenuItem.FirstOrDefault(mi => mi.MenuItemId == id);
                                if (menuItem != null)
                                {
                                    if (menuItem.TriggerPromoIds == null)
                                        menuItem.TriggerPromoIds = new List<Guid>();

                                    menuItem.TriggerPromoIds.Add(promo.PromoItemId);
                                }
                            }
                        }
                    }

                    #endregion Promotions

                    #region PrepCategories-Courses
                    // Courses come from the prep categories of every item, and Distinct emits each
                    // course instance once.
                    var prepCategoryCourses = menuItems.SelectMany(mi => mi.MenuItemPrepCategories, (mi, mip) => mip.PrepCategory.Course).Distinct();
                    mCache.DataDefinitions.Courses = MenuCacheExpandResolver<Composite.Courses, Course, global::Renrotec.WinApi.DTO.MenuCache.Composite.Course>.PopulateMenuCache(prepCategoryCourses);
                    #endregion Prep Categories / Courses

                    #region MenuItems-ComponentCategories
                    // Components are gathered from all items, with Distinct collapsing components
                    // shared by several items.
                    var components = menuItems.SelectMany(mi => mi.MenuItemComponents)
                                                .Select(am => am.Component)
                                                .Distinct()
                                                .ToList();

                    // The filter replaces the in-memory serving-option collection on each
                    // component entity before mapping, so mapped components carry only active
                    // options.
                    components = components.Select(c =>
                        {
                            c.MenuItemComponentServingOptions = c.MenuItemComponentServingOptions
                                .Where(cmicso => cmicso.IsActive).ToList();

                            return c;
                        }).ToList();


                    mCache.DataDefinitions.Components = MenuCacheExpandResolver<Composite.Components, Component, Composite.Component>.PopulateMenuCache(components);

                    mCache.DataDefinitions.ComponentCategories = MenuCacheExpandResolver<Composite.ComponentCategories, ComponentCategory, Composite.ComponentCategory>.PopulateMenuCache(components.Select(c => c.ComponentCategory).Distinct());
                    // Lazy over the mapped categories; the Rules section uses it to keep only
                    // rules for categories present in the cache.
                    IEnumerable<Guid> existingComponentCategoryIds = mCache.DataDefinitions.ComponentCategories.ComponentCategory.Select(c => c.ComponentCategoryId);

                    // Only components that have both a category and a category tag contribute a
                    // tag.
                    mCache.DataDefinitions.ComponentCategoryTags = MenuCacheExpandResolver<Composite.ComponentCategoryTags, ComponentCategoryTag, Composite.ComponentCategoryTag>.PopulateMenuCache(components.Where(c => c.ComponentCategory != null && c.ComponentCategory.ComponentCategoryTag != null)
                                                                                                        .Select(c => c.ComponentCategory.ComponentCategoryTag)
                                                                                                        .Distinct());

                    #endregion MenuItems-ComponentCategories

                    #region PricingLevels
                    var pricingLevelPopulator = new PricingLevelPopulator();

                    // The single assignment is the using body, so the populated levels are mapped
                    // before pricingDal is disposed.
                    using (var pricingDal = ContextMenuItemDal)
                        mCache.DataDefinitions.PricingLevels = MenuCacheExpandResolver<Composite.PricingLevels, PricingLevel, Composite.PricingLevel>.PopulateMenuCache(pricingLevelPopulator.PopulateJson<PricingLevel>(pricingDal.DataContext, siteEntities[0].AccountId, site.SiteId));
                    #endregion PricingLevels

                    #region MenuItems-PricingOverrideJunctions
                    // Junctions whose override is missing or inactive lose their override id.
                    // Every junction then drops the embedded override object, leaving override
                    // data to the PricingOverrides list. For example, an active override keeps its
                    // id, while an inactive one ends with both id and object null.
                    mCache.DataDefinitions.MenuItems.MenuItem.ForEach(mi =>
                        {
                            foreach (var poj in mi.PricingOverrideJunctions)
                            {
                                if (poj.PricingOverride == null || poj.PricingOverride.IsActive == false)
                                    poj.PricingOverrideId = null;
                                poj.PricingOverride = null;
                            }
                        });
                    // Applies the same pruning to the mapped components' junctions.
                    mCache.DataDefinitions.Components.Component.ForEach(c =>
                    {
                        foreach (var poj in c.PricingOverrideJunctions)
                        {
                            if (poj.PricingOverride == null || poj.PricingOverride.IsActive == false)
                                poj.PricingOverrideId = null;
                            poj.PricingOverride = null;
                        }
                    });
                    #endregion MenuItems-PricingOverrideJunctions

                    #region PricingOverrides
                    // Deferred, so the set is enumerated again by each branch of the query below.
                    var menuJunctions = menus.SelectMany(m => m.PricingOverrideJunctions, (m, p) => p);

                    // Junctions are matched on MenuId, MenuItemId, MenuItemComponentId,
                    // MenuItemServingOptionId and ComponentId. A global junction (SiteId null) is
                    // replaced by this site's matching junctions, if any; otherwise it stays. This
                    // site's junctions with no global match are added. Only active results
                    // survive, and junctions of other sites are dropped. For example, global G and
                    // site S on item X give S; a global H alone gives H; if S is inactive, X gets
                    // neither.
                    var junctions = menuJunctions.Where(w => w.SiteId == null)
                                           .GroupJoin(menuJunctions.Where(w => w.SiteId == site.SiteId), p => new { p.MenuId, p.MenuItemId, p.MenuItemComponentId, p.MenuItemServingOptionId, p.ComponentId },
                                                        op => new { op.MenuId, op.MenuItemId, op.MenuItemComponentId, op.MenuItemServingOptionId, op.ComponentId }, (p, grp) => new { p, grp })
                                           .SelectMany(a => a.grp.DefaultIfEmpty(), (a, subGrp) => subGrp ?? a.p)
                                           .Where(w => w.IsActive)
                                  .Union(menuJunctions.Where(w => w.SiteId == site.SiteId)
                                           .GroupJoin(menuJunctions.Where(w => w.SiteId == null), op => new { op.MenuId, op.MenuItemId, op.MenuItemComponentId, op.MenuItemServingOptionId, op.ComponentId },
                                                        p => new { p.MenuId, p.MenuItemId, p.MenuItemComponentId, p.MenuItemServingOptionId, p.ComponentId }, (op, grp) => new { op, grp })
                                           .SelectMany(a => a.grp.DefaultIfEmpty(), (a, subGrp) => new { a, subGrp })
                                           .Where(a => a.subGrp == null)
                                           .Select(a => a.a.op)
                                           .Where(w => w.IsActive))
                                  .ToList();

                    // Overrides referenced by the surviving junctions, each instance once.
                    var pricingOverridesFromJunctions = junctions.Select(po => po.PricingOverride).Distinct();

                    mCache.DataDefinitions.PricingOverrides = MenuCacheExpandResolver<Composite.PricingOverrides, PricingOverride, Composite.PricingOverride>.PopulateMenuCache(pricingOverridesFromJunctions);
                    #endregion PricingOverrides

                    #region ServingOptions
                    var menuServingOptions = menuItems.SelectMany(mi => mi.MenuItemComponentServingOptions, (mi, micso) => new {mi, micso})
                                                        .Where(a => a.micso.IsActive)
                                                        .Select(a => a.micso.ServingOption);
                    var componentServingOptions = components.SelectMany(c => c.MenuItemComponentServingOptions, (c, micso) => new {c, micso})
                                                            .Where(a => a.micso.IsActive)
                                                            .Select(a => a.micso.ServingOption);
                    // Active options from items and from components are merged, and Union removes
                    // the same instance reached both ways.
                    var servingOptions = menuServingOptions.Union(componentServingOptions)
                                                           .Distinct()
                                                           .ToList();

                    mCache.DataDefinitions.ServingOptions = MenuCacheExpandResolver<Composite.ServingOptions, ServingOption, Composite.ServingOption>.PopulateMenuCache(servingOptions);

                    // Categories of the collected options, each instance once.
                    mCache.DataDefinitions.ServingOptionCategories = MenuCacheExpandResolver<Composite.ServingOptionCategories, ServingOptionCategory, Composite.ServingOptionCategory>.PopulateMenuCache(servingOptions
                                                                                                                                                                                    .Select(so => so.ServingOptionCategory)
                                                                                                                                                                                    .Distinct());

                    // Only options whose category has a tag contribute one.
                    var servingOptionCategoryTags = servingOptions.Where(so => so.ServingOptionCategory != null && so.ServingOptionCategory.ServingOptionCategoryTag != null)
                                                                  .Select(so => so.ServingOptionCategory.ServingOptionCategoryTag)
                                                                  .Distinct();
                    mCache.DataDefinitions.ServingOptionCategoryTags = MenuCacheExpandResolver<Composite.ServingOptionCategoryTags, ServingOptionCategoryTag, Composite.ServingOptionCategoryTag>.PopulateMenuCache(servingOptionCategoryTags);
                    #endregion ServingOptions

                    #region Rules
                    // Rules are kept only for component categories that made it into the cache.
                    // Union removes a rule reached from both an item and a component.
                    var menuItemComponentRules = menuItems.SelectMany(m => m.MenuItemComponentCategoryRules.Where(miccr => existingComponentCategoryIds.Contains(miccr.ComponentCategoryId)), (m, miccr) => miccr.Rule);
                    var componentComponentRules = components.SelectMany(c => c.MenuItemComponentCategoryRules.Where(miccr => existingComponentCategoryIds.Contains(miccr.ComponentCategoryId)), (c, miccr) => miccr.Rule);
                    mCache.DataDefinitions.Rules = MenuCacheExpandResolver<Composite.Rules, Rule, Composite.Rule>.PopulateMenuCache(menuItemComponentRules.Union(componentComponentRules));
                    #endregion

                    // Takes the locations of every area linked to the site through its AreaSites,
                    // restricted to the Site location type.
                    var onlySiteLocations = site.AreaSites.SelectMany(aSites => aSites.Area.Locations, 
                                                                             (aSites,l) => new { aSites, l })
                                                               .Where(a => a.l.LocationTypeId == orderEntryLocation.LocationTypeId)
                                                               .Select(a => a.l)
                                                               .Distinct();
                    mCache.DataDefinitions.Locations = MenuCacheExpandResolver<Composite.Locations, Location, Composite.Location>.PopulateMenuCache(onlySiteLocations);
                    // Mapped locations are stamped with the enum name "Site" and the type id,
                    // overwriting what mapping produced.
                    mCache.DataDefinitions.Locations.Location.ForEach( l => {
                                              l.LocationTypeEnumName = "Site";
                                              l.LocationTypeId = orderEntryLocation.LocationTypeId; });

                    // Every site receives all of the account's promo items.
                    mCache.DataDefinitions.PromoItems = MenuCacheExpandResolver<Composite.PromoItems, PromoItem, Composite.PromoItem>.PopulateMenuCache(promos);

                    //Populate the PaymentOptions Data Defintions
                    List<PaymentOption> activePmsPaymentOptions = new List<PaymentOption>();
                    // A site with a Manual PMS interface gets only Manual-interface options. Any
                    // other setting gets the full account list.
                    if (site.PaymentSiteSetting.PmsInterface == MELVAVEL.DAL.Models.SiteSettings.PaymentSiteSetting.PmsInterfaces.Manual)
                        activePmsPaymentOptions = ActivePmsPaymentOptions.Where(po => po.Interface == PaymentOptionInterface.Manual).ToList();

                    else activePmsPaymentOptions = ActivePmsPaymentOptions;

                    mCache.DataDefinitions.PaymentOptions = new List<DTO.Configuration.PaymentOption>();
                    mCache.DataDefinitions.PaymentOptions = Mapper.Map<List<MELVAVEL.DAL.Models.PaymentOption>, List<DTO.Configuration.PaymentOption>>(activePmsPaymentOptions);

                    EnableDisablePaymentOptionsPerSite(mCache.DataDefinitions.PaymentOptions, site);

                    #region Games
                    // If GameSiteSettings, SiteGames or Account is null, the
                    // NullReferenceException is caught and the game section keeps whatever was set
                    // before the failure.
                    try
                    {
                        mCache.GameDefinitions.Enabled = site.GameSiteSettings.IsEnabled;
                        if (mCache.GameDefinitions.Enabled)
                        {
                            var siteGames = site.SiteGames.Select(sg => sg.Game).ToList();
                            mCache.GameDefinitions.Games = Mapper.Map<List<MELVAVEL.DAL.Models.Games.Game>, List<Composite.Game>>(siteGames);

                            var gameSettings = site.Account.GameAccountSettings;

                            if (gameSettings != null)
                            {
                                // PurchaseMenuItemId is set only when the account's game settings
                                // name a menu item.
                                if (gameSettings.MenuItemId != null)
                                    mCache.GameDefinitions.PurchaseMenuItemId = (Guid)gameSettings.MenuItemId;
                            }
                        }

                    }
                    catch (NullReferenceException)
                    {
                    }
                    #endregion Games

                    #region InterfaceDefinitions

                    // The interface styling lists are all selected by the site's concept id.
                    Guid? conceptId = (Guid?)site.ConceptId;

                    mCache.InterfaceDefinitions = new InterfaceDefinition();
                    mCache.InterfaceDefinitions.InterfaceFonts =
                        Mapper.Map<IEnumerable<UIFontSettingViewModel>, List<Composite.InterfaceFont>>(
                            ContextUIFontSettingDal.SelectAllSettingsByConcept(conceptId));

                    // Only settings of the Color type are mapped into the interface colors.
                    mCache.InterfaceDefinitions.InterfaceColors =
                        Mapper.Map<IEnumerable<UIColorSettingViewModel>, List<Composite.InterfaceColor>>(
                            ContextUIColorSettingDal.SelectAllSettingsByConceptAndType(conceptId, (int)Enums.UIColor.ColorTypes.Color));

                    mCache.InterfaceDefinitions.InterfaceMargins =
                        Mapper.Map<IEnumerable<UIMarginSettingViewModel>, List<Composite.InterfaceMargin>>(
                            ContextUIMarginSettingDal.SelectAllSettingsByConcept(conceptId));

                    mCache.InterfaceDefinitions.InterfaceDimensions =
                        Mapper.Map<IEnumerable<UIDimensionSettingViewModel>, List<Composite.InterfaceDimension>>(
                            ContextUIDimensionSettingDal.SelectAllSettingsByConcept(conceptId));

                    mCache.InterfaceDefinitions.MediaShowMediaItems =
                        Mapper.Map<IEnumerable<MELVAVEL.DAL.Models.Media.MediaShowItem>, List<Composite.MediaShowMediaItem>>(site.Account.MediaShowItems);

                    #endregion InterfaceDefinitions

                    
                    #region MenuDefinitions
                    // t1 is set before the loop, so for the second and later sites the logged time
                    // includes the earlier sites.
                    DateTime t2 = DateTime.Now;
                    Log.DebugFormat("Complete through Data Definitions: {0}ms", t2.Subtract(t1).TotalMilliseconds);

                    mCache.SiteId = site.SiteId;
                    // CreateMenuDefinition runs only after the data definitions are complete. It
                    // receives the entity menus and the site-resolved pricing junctions.
                    mCache.MenuDefinitions = CreateMenuDefinition(mCache, menus, junctions);
                    mCache.MenuGeneratedDate = DateTime.UtcNow;

                    Log.DebugFormat("Complete through MenuDefinitions: {0}ms", DateTime.Now.Subtract(t1).TotalMilliseconds);

                    // Menu items as placed in the generated menu definitions, each instance once.
                    // An item reached through several categories may appear as several instances
                    // with different display orders.
                    var miciDisplayOrders = mCache.MenuDefinitions.Menu.SelectMany(m => m.MenuMenuCategories.MenuMenuCategory,
                                                                    (m, mcat) => new { m, mcat })
                                                       .SelectMany(a => a.mcat.MenuItemCategory.MenuItemCategoryItems.MenuItemCategoryItem,
                                                                    (a, micis) => micis.MenuItem)
                                                       .Distinct();

                    // Mapped items whose DisplayOrder differs from their menu-definition placement
                    // get overwritten. For example, a data-definition order of 5 and a menu order
                    // of 2 becomes 2, taken from the first placement found. The ToList forces the
                    // lazy Select to run.
                    var modifiedDisplayOrders = mCache.DataDefinitions.MenuItems.MenuItem.Join(miciDisplayOrders,
                                                                            mi => mi.MenuItemId,
                                                                            mici => mici.MenuItemId,
                                                                            (mi, mici) => new { mi, mici })
                                                                .Where(a => a.mi.DisplayOrder != a.mici.DisplayOrder)
                                                                .Select(a => a.mi.MenuItemId);
                    mCache.DataDefinitions.MenuItems.MenuItem.Where(mi => modifiedDisplayOrders.Contains(mi.MenuItemId))
                                                               .Select(mi =>
                                                               {
                                                                   mi.DisplayOrder = miciDisplayOrders.First(mici => mici.MenuItemId == mi.MenuItemId).DisplayOrder;
                                                                   return mi;
                                                               })
                                                               .ToList();
                    #endregion

                    collapsedMenuConfigurations.Add(new MenuCacheContainer
                    {
                        RenrotecMenuConfiguration = mCache
                    });
                }

                // The account-level DAL fields are disposed only after every site has been built,
                // since each iteration queries them.
                miDal.Dispose();
                poDal.Dispose();
                piDal.Dispose();
                cccDal.Dispose();
                pDal.Dispose();
                prDal.Dispose();

                // siteEntities is non-empty at this point and each site adds one container, so
                // Count is at least 1. Exactly one site serializes as a single object; several
                // serialize as an array.
                if (collapsedMenuConfigurations.Count > 1)
                    return ObjUtils.JSONSerializeObject(collapsedMenuConfigurations);
                else
                    return ObjUtils.JSONSerializeObject(collapsedMenuConfigurations[0]);
            }
        }

        /// <summary>
        /// The site JSON builds no CALSAVO file, so the flag is not read.
        /// </summary>
        public string GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData, bool generateCALSAVOJsonFile)
        {
            return GetDeployDataForIds(deployData);
        }
        #endregion



    }
}
