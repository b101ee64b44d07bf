/*
 * Builds a MenuDefinition tree of collapsed menus, categories and items from cached menu data and
 * database menu entities, attaching pricing overrides to whole items, serving options and
 * components. Each cached menu gets its own parallel task. That task first gathers the menu's
 * category links and three override lists from the database menus. A nested parallel loop then
 * builds each category's items from those lists. Results from both loops are collected in
 * concurrent bags, so menus and categories come out in no fixed order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using MELVAVEL.DAL.Models;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class NewSiteJSONAdapter : IDeployAdapter<string>
    {
        /// <summary>
        /// mCache decides which menus and serving options appear, menus supplies categories, items
        /// and junctions, and poJunctions filters which PricingOverrideIds are kept. Log and Mapper
        /// are called from several threads at once.
        /// </summary>
        private MenuDefinition CreateMenuDefinition(MenuCache mCache, List<MELVAVEL.DAL.Models.Menu> menus,
            IEnumerable<PricingOverrideJunction> poJunctions)
        {
            var o = new MenuDefinition();
            Log.Debug("CreateMenuDefinition");
            // A ConcurrentBag is used because parallel tasks add to it, and the later ToList
            // yields whatever order the bag gives.
            var collapsedMenuDefinitions = new ConcurrentBag<CollapsedMenuDefinition>();
            Parallel.ForEach(mCache.DataDefinitions.Menus.Menu, menu =>
            {
                Log.DebugFormat("CreateMenuDefinition: {0}", menu.Name);
                var d = new CollapsedMenuDefinition();
                d.MenuId = menu.MenuId;
                d.ExternalCode = menu.ExternalCode;
                d.MenuMenuCategories = new MenuMenuCategories();
                var menuMenuCategoryContainers = new ConcurrentBag<MenuMenuCategoryContainer>();

                // Gathers category links from every database menu whose link MenuId matches this
                // cached menu. Distinct removes repeats of the same link object.
                List<MenuMenuCategory> l = menus
                    .SelectMany(mnu => mnu.MenuMenuCategories, (mnu, mmc) => new { mnu, mmc })
                    .Where(a => a.mmc.MenuId == menu.MenuId)
                    .Select(a => a.mmc)
                    .Distinct()
                    .ToList();

                // Item-level overrides are junctions with neither a serving option nor a
                // component, kept only if poJunctions has an item-level junction with the same
                // PricingOverrideId. Each match becomes its own entry with a one-element override
                // list, so an item with two overrides yields two entries.
                var pojs = menus
                    .SelectMany(mnu => mnu.PricingOverrideJunctions, (mnu, poj) => new { mnu, poj })
                    .Where(a => a.mnu.MenuId == menu.MenuId &&
                        a.poj.MenuItemServingOptionId == null &&
                        a.poj.ComponentId == null &&
                        poJunctions.Any(poj => (poj.MenuItemServingOptionId == null &&
                                poj.ComponentId == null && poj.PricingOverrideId == a.poj.PricingOverrideId)))
                    .Select(a => new
                    {
                        a.poj.MenuItemId,
                        PricingOverrides = new CollapsedPricingOverrides
                        {
                            PricingOverride =
                                new List<CollapsedPricingOverride> {Mapper.Map<MELVAVEL.DAL.Models.PricingOverride, CollapsedPricingOverride>(a.poj.PricingOverride)}
                        }
                    })
                    .Distinct()
                    .ToList();

                // Ids of the serving options present in the cache; serving-option overrides
                // pointing at any other option are dropped below.
                var servingOptionIds = mCache.DataDefinitions.ServingOptions.ServingOption
                    .Select(so => so.ServingOptionId)
                    .ToList();

                // A serving-option override needs an active serving option listed in the cache.
                // poJunctions must also hold an active serving-option junction with the same
                // PricingOverrideId, but that junction's serving option need not be the same one.
                // Each row carries one mapped override.
                var pojSO = menus
                    .SelectMany(mnu => mnu.PricingOverrideJunctions, (mnu, poj) => new { mnu, poj })
                    .Where(a => a.mnu.MenuId == menu.MenuId &&
                                a.poj.MenuItemServingOptionId != null &&
                                servingOptionIds.Contains(a.poj.MenuItemComponentServingOption.ServingOptionId) &&
                                a.poj.MenuItemComponentServingOption.IsActive
                                && (poJunctions.Any(poj =>
                                    (poj.MenuItemServingOptionId != null && poj.MenuItemComponentServingOption.IsActive &&
                                     poj.PricingOverrideId == a.poj.PricingOverrideId)))
                    )
                    .Select(
                        a =>
                            new
                            {
                                a.poj.MenuItemComponentServingOption.IsDefault,
                                a.poj.MenuItemComponentServingOption.IsActive,
                                a.poj.MenuItemComponentServingOption.MenuItemId,
                                a.poj.MenuItemComponentServingOption.ComponentId,
                                a.poj.MenuItemComponentServingOption.ServingOptionId,
                                PricingOverrides =
                                    new List<CollapsedPricingOverride>
                                    {
                                        Mapper.Map<MELVAVEL.DAL.Models.PricingOverride, CollapsedPricingOverride>(a.poj.PricingOverride)
                                    }
                            }).Distinct()
                    .ToList();

                // A component override is kept only when poJunctions matches both ComponentId and
                // PricingOverrideId. ComponentId.Value cannot throw here because the filter
                // excludes null.
                var pojC = menus
                    .SelectMany(mnu => mnu.PricingOverrideJunctions, (mnu, poj) => new { mnu, poj })
                    .Where(a => a.mnu.MenuId == menu.MenuId &&
                        a.poj.ComponentId != null &&
                        poJunctions.Any(poj => (poj.ComponentId == a.poj.ComponentId &&
                                poj.PricingOverrideId == a.poj.PricingOverrideId)))
                    .Select(a => new
                    {
                        ComponentId = a.poj.ComponentId.Value,
                        PricingOverrides = new CollapsedPricingOverrides
                        {
                            PricingOverride =
                                new List<CollapsedPricingOverride> {Mapper.Map<MELVAVEL.DAL.Models.PricingOverride, CollapsedPricingOverride>(a.poj.PricingOverride)}
                        }
                    })
                    .Distinct()
                    .ToList();
                // Categories of this menu are built in parallel into menuMenuCategoryContainers,
                // which only this menu's task and its nested tasks touch.
                Parallel.ForEach(l, mmc =>
                {
                    Log.DebugFormat("MenuItemCategory: {0}", mmc.MenuItemCategory.Name);
                    var m = new CollapsedMenuItemCategory();
                    m.MenuItemCategoryId = mmc.MenuItemCategoryId;
                    m.ExternalCode = mmc.MenuItemCategory.ExternalCode;
                    m.MenuItemCategoryItems = new MenuItemCategoryItems();
                    List<MenuItemCategoryItem> l2 = mmc.MenuItemCategory.MenuItemCategoryItems.ToList();

                    // Category items are sorted by category id, then DisplayOrder, before each is
                    // projected into a container holding one collapsed item.
                    m.MenuItemCategoryItems.MenuItemCategoryItem =
                        l2.OrderBy(mici => mici.MenuItemCategoryId).ThenBy(mici => mici.DisplayOrder)
                            .Select(micItem =>
                            {
                                var j = new CollapsedMenuItemContainer();
                                // MenuItemId.Value throws InvalidOperationException when a
                                // category item has no menu item id, so every row here must carry
                                // one.
                                var o1 = new CollapsedOrderedMenuItem
                                {
                                    MenuItemId = micItem.MenuItemId.Value,
                                    ExternalCode = micItem.MenuItem.ExternalCode,
                                    DisplayOrder = micItem.DisplayOrder ?? micItem.MenuItem.DisplayOrder,
                                    MenuItemComponentServingOptions =
                                        GetMenuDefinitionServingOptionPricingOverride(pojSO
                                            .Where(p => p.MenuItemId != null && p.MenuItemId.Value == micItem.MenuItemId && p.IsActive)
                                            .Select(
                                                p => new CollapsedServingOption
                                                {
                                                    IsDefault = p.IsDefault,
                                                    ServingOptionId = p.ServingOptionId,
                                                    PricingOverrides = p.PricingOverrides
                                                }).ToList()),
                                    PricingOverrides = pojs.Where(
                                        p => p.MenuItemId == micItem.MenuItemId)
                                                .Select(p => p.PricingOverrides)
                                                .FirstOrDefault(),
                                    Components = GetMenuDefinitionComponentPricingOverride(micItem.MenuItem.MenuItemComponents
                                            .Join(pojC, component => component.ComponentId,
                                                p => p.ComponentId, (component, p) => new { component, p })
                                            .Where(a => a.component.MenuItemId == micItem.MenuItemId)
                                            .Select(
                                                a =>
                                                    new CollapsedComponent
                                                    {
                                                        ComponentId = a.p.ComponentId,
                                                        PricingOverrides = a.p.PricingOverrides
                                                    })
                                            .ToList())
                                };

                                j.MenuItem = o1;
                                return j;
                            }).AsParallel().ToList();
                    // IsFeatured is read from the menu-category link rather than the category, so
                    // one category can be featured in one menu and not in another.
                    menuMenuCategoryContainers.Add(new MenuMenuCategoryContainer() { MenuItemCategory = m, IsFeatured = mmc.IsFeatured });
                });
                // This runs after the nested Parallel.ForEach has returned, so every category of
                // this menu is already in the bag.
                d.MenuMenuCategories.MenuMenuCategory = menuMenuCategoryContainers.ToList();
                collapsedMenuDefinitions.Add(d);
            });
            // The outer loop has finished here, and menus appear in bag order, not in the order of
            // mCache.
            o.Menu = collapsedMenuDefinitions.ToList();
            return o;
        }
    }
}
