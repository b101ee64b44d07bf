/*
 * Builds a MenuDefinition from a MenuCache, the DAL menus and a set of pricing override junctions,
 * producing one collapsed definition for each menu in the cache. For each cached menu it flattens
 * the DAL menus' categories and pricing junctions down to that menu's id. It then splits the
 * junctions into three override sets: plain item pricing, serving option pricing and component
 * pricing. It walks each category's items and attaches the matching overrides to each item.
 * GetMenuDefinitionComponentPricingOverride trims a component list to the entries that actually
 * carry overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DAL;
using MELVAVEL.DAL.Models;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using MELVAVEL.Common;
using AutoMapper;
using Newtonsoft.Json;


namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class SiteJSONAdapter : IDeployAdapter<string>
    {
        // simple transform for MenuDefinition
        private MenuDefinition CreateMenuDefinition(MenuCache mCache, IEnumerable<MELVAVEL.DAL.Models.Menu> menus, IEnumerable<PricingOverrideJunction> poJunctions)
        {
            var menuDefinition = new MenuDefinition();

            Log.Debug("CreateMenuDefinition");

            // The list is created before the loop, so an empty cache still yields a definition
            // with an empty Menu list rather than null.
            menuDefinition.Menu = new List<CollapsedMenuDefinition>();

            foreach (var menu in mCache.DataDefinitions.Menus.Menu)
            {
                Log.DebugFormat("CreateMenuDefinition: {0}", menu.Name);
                // transform code: optimization for 'devicecache'
                // 1, create a list of MenuMenuCategories
                // 2. create a flattened (distinct) lists of PricingOverride
                // 3. create a flattened (distinct) lists of PricingOverride (with ServingOptions)
                var c = new CollapsedMenuDefinition { MenuId = menu.MenuId, MenuMenuCategories = new MenuMenuCategories { MenuMenuCategory = new List<MenuMenuCategoryContainer>() } };

                // flattened menu menu categories
                var mmcs = (from mnu in menus from mmc in mnu.MenuMenuCategories select new { mnu, mmc }).Where(a => a.mmc.MenuId == menu.MenuId).Select(a => a.mmc).Distinct();

                // flattened menu pricing overrides
                var pojs = (from mnu in menus from poj in mnu.PricingOverrideJunctions select new { mnu, poj }).Where( a =>
                {
                    // default pricing
                    if (a.mnu.MenuId == menu.MenuId)
                    {
                        // Default item pricing is a junction with neither a serving option nor a
                        // component, and its MenuItemId must appear somewhere in poJunctions.
                        return !a.poj.MenuItemServingOptionId.HasValue && !a.poj.ComponentId.HasValue && poJunctions.Any(p => p.MenuItemId == a.poj.MenuItemId);
                    }
                    else
                    {
                        // Junctions from other menus are dropped here, so each cached menu only
                        // sees its own pricing.
                        return false;
                    }
                }).Select(a => new {mId = a.poj.MenuItemId, po = new CollapsedPricingOverrides {PricingOverride = new List<CollapsedPricingOverride> { Mapper.Map<MELVAVEL.DAL.Models.PricingOverride, CollapsedPricingOverride>(a.poj.PricingOverride) } } }).Distinct();

                // list of ServingOption Id's
                var servingOptionIds = mCache.DataDefinitions.ServingOptions.ServingOption.Select(so => so.ServingOptionId).ToList();

                // flattened ServingOption pricing overrides
                var pojSO = (from mnu in menus from poj in mnu.PricingOverrideJunctions select new { mnu, poj }).Where(a =>
                {
                    // A serving option override is kept only if it is active, its ServingOptionId
                    // is one of the cache's serving options, and the item is in poJunctions; the
                    // three queries are deferred, so each is re-run where the item loop below uses
                    // it.
                    if (a.mnu.MenuId == menu.MenuId)
                    {
                        // serving option pricing
                        return a.poj.MenuItemServingOptionId.HasValue &&
                            servingOptionIds.Contains(a.poj.MenuItemComponentServingOption.ServingOptionId) &&
                            a.poj.MenuItemComponentServingOption.IsActive &&
                            // pricing overrides (items in this menu)
                            poJunctions.Any(p => p.MenuItemId == a.poj.MenuItemId);
                    }
                    else
                    {
                        return false;
                    }
                }).Select(a => new 
                {   
                    a.poj.MenuItemComponentServingOption.IsDefault,
                    a.poj.MenuItemComponentServingOption.IsActive, 
                    a.poj.MenuItemComponentServingOption.MenuItemId,
                    a.poj.MenuItemComponentServingOption.ComponentId,
                    // join with serving option id
                    a.poj.MenuItemComponentServingOption.ServingOptionId,
                    PricingOverrides = new List<CollapsedPricingOverride>() { Mapper.Map<MELVAVEL.DAL.Models.PricingOverride, CollapsedPricingOverride>(a.poj.PricingOverride) } 
                }).Distinct();

                // flattened component pricing overrides
                var pojC = (from mnu in menus from poj in mnu.PricingOverrideJunctions select new { mnu, poj }).Where(a =>
                {
                    // pricing overrides
                    if (a.mnu.MenuId == menu.MenuId)
                    {
                        // Component pricing is any junction with a ComponentId; the selected mId
                        // is that ComponentId, not the MenuItemId, which the Components join below
                        // relies on.
                        return a.poj.ComponentId.HasValue && poJunctions.Any(p => p.MenuItemId == a.poj.MenuItemId);
                    }
                    else
                    {
                        return false;
                    }
                }).Select(a => new {mId = a.poj.ComponentId.Value, po = new CollapsedPricingOverrides { PricingOverride = new List<CollapsedPricingOverride> { Mapper.Map<MELVAVEL.DAL.Models.PricingOverride, CollapsedPricingOverride>(a.poj.PricingOverride) } } }).Distinct();

                // loop thru each flattened menu menu category
                foreach (var mmc in mmcs)
                {
                    // Each flattened category becomes one CollapsedMenuItemCategory holding its
                    // items.
                    Log.DebugFormat("MenuItemCategory: {0}", mmc.MenuItemCategory.Name);

                    var micc = new CollapsedMenuItemCategory { MenuItemCategoryId = mmc.MenuItemCategoryId, MenuItemCategoryItems = new MenuItemCategoryItems() };

                    // Items are ordered first by category id, then by DisplayOrder.
                    var mics = mmc.MenuItemCategory.MenuItemCategoryItems.ToList();

                    // create collection of MenuItems
                    micc.MenuItemCategoryItems.MenuItemCategoryItem = mics.OrderBy(mici => mici.MenuItemCategoryId).ThenBy(mici => mici.DisplayOrder).Select(micItem =>
                    {
                        // DisplayOrder falls back to the menu item's own order when the category
                        // item has none, e.g. null on the category item and 3 on the item gives 3.
                        // PricingOverrides is null when the item has no default override.
                        // Components come from joining the item's components with the component
                        // overrides on ComponentId.
                        var mi = new CollapsedMenuItemContainer
                        {
                            MenuItem = new CollapsedOrderedMenuItem
                            {
                                MenuItemId = micItem.MenuItemId.Value,
                                DisplayOrder = (int)(micItem.DisplayOrder == null ? micItem.MenuItem.DisplayOrder : micItem.DisplayOrder.Value),
                                MenuItemComponentServingOptions = GetMenuDefinitionServingOptionPricingOverride(pojSO.Where(p => p.MenuItemId.HasValue && p.MenuItemId.Value == micItem.MenuItemId && p.IsActive).Select(p => new CollapsedServingOption { IsDefault = p.IsDefault, ServingOptionId = p.ServingOptionId, PricingOverrides = p.PricingOverrides }).ToList()),
                                PricingOverrides = pojs.Where(p => p.mId == micItem.MenuItemId).Select(p => p.po).FirstOrDefault(),
                                Components = GetMenuDefinitionComponentPricingOverride(micItem.MenuItem.MenuItemComponents.Join(pojC, component => component.ComponentId, p => p.mId, (component, p) => new {component, p}).Where(a => a.component.MenuItemId == micItem.MenuItemId).Select(a => new CollapsedComponent { ComponentId = a.p.mId, PricingOverrides = a.p.po}).ToList()),
                            }
                        };

                        return mi;
                    }).ToList();

                    // The category's IsFeatured flag is carried over from the DAL menu category
                    // link.
                    var menuMenuCategory = new MenuMenuCategoryContainer { MenuItemCategory = micc, IsFeatured = mmc.IsFeatured };

                    c.MenuMenuCategories.MenuMenuCategory.Add(menuMenuCategory);
                }

                // Every cached menu is added, even one with no matching categories, which gives an
                // empty category list.
                menuDefinition.Menu.Add(c);
            }
            return menuDefinition;
        }


        /// <summary>
        /// Keeps only components that are non-null and have a non-empty PricingOverride list, and
        /// returns null instead of an empty list when none qualify. For example, a component A with
        /// overrides and a component B without gives [A], while an empty input gives null.
        /// </summary>
        private List<CollapsedComponent> GetMenuDefinitionComponentPricingOverride (IEnumerable<CollapsedComponent> values)
        {
            List<CollapsedComponent> cmpnt = null;
            foreach (var v in values)
            {
                if (v != null && v.PricingOverrides != null && !IsNullOrEmpty(v.PricingOverrides.PricingOverride))
                {
                // The list is only created on the first component that qualifies, which is why the
                // result stays null when nothing matches.
                cmpnt = cmpnt != null ? cmpnt : new List<CollapsedComponent>();

                cmpnt.Add(v);
            }
            }
            return (cmpnt);
        }


    }
}
