/*
 * Builds in-memory menu lookups from the CALSAVOJson cache data held by the CacheManager
 * singleton, so that data must already be loaded before InitializeCache runs. It projects the DAL
 * menu items into DTO MenuItem objects and keeps them both in a flat list and in config.Menu keyed
 * by id. It then fills dictionaries and lookups on config for menu item categories, component
 * categories, components, component links, serving options and sales categories. On success the
 * status becomes Ready and Timestamp is set. Any exception is logged and sets
 * ErrorsInitializingCache instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Renrotec.DAL;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.Configuration;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

using Component = Renrotec.DAL.DTO.MenuItems.Component;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;

namespace Renrotec.CacheManagement
{
    internal class MenuItems : BaseCacheData, ICacheData
    {
        /// <summary>
        /// A flat version of all the menu items
        /// </summary>
        private readonly List<MenuItem> menuItems = new List<MenuItem>();
        internal List<MenuItem> MenuItemsList { get { return menuItems; } }

        /// <summary>
        /// This static field is read once, when the type is first used, and every instance shares
        /// it.
        /// </summary>
        static readonly CacheManager _cacheManager = CacheManager.Instance;

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                Log.Debug(@"InitializeCache for MenuItems: STARTS - Shallow load only");

                // Cleared first so that a repeated initialization replaces the list instead of
                // appending a second copy of every item.
                menuItems.Clear();

                List<DAL.MenuItem> dalMenuItems = MenuItemExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.MenuItems);
                // Keyed by MenuItemTypeId so each menu item can resolve its type in one lookup;
                // duplicate type ids make ToDictionary throw, and the catch block below handles
                // that.
                Dictionary<Guid, MenuItemType> menuItemTypes = MenuItemTypeExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.MenuItemTypes).ToDictionary(mit => mit.MenuItemTypeId);

                // This is a deferred LINQ query, so the projection runs again each time result is
                // enumerated.
                var result =
                    from r in dalMenuItems
                    select new Renrotec.DAL.DTO.MenuItems.MenuItem
                    {
                        // A null MenuItemTypeId maps to Simple with Guid.Empty as the id;
                        // otherwise the ExternalCode of the matching type is cast to the DTO enum,
                        // and an id missing from menuItemTypes throws KeyNotFoundException.
                        MenuItemId = r.MenuItemId,
                        IsSoldByWeight = r.IsSoldByWeight,
                        TareWeight = r.TareWeight,
                        Name = r.Name,
                        ButtonLabel = r.ButtonLabel,
                        Barcode = r.Barcode,
                        Description = r.Description,
                        StartDate = r.StartDate,
                        EndDate = r.EndDate,
                        ExternalCode = r.ExternalCode,
                        IsBYO = r.IsBYO,
                        IsActive = r.IsActive,
                        IsTaxable = r.IsTaxable,
                        IsPrepared = r.IsPrepared,
                        IsRefillable = r.IsRefillable,
                        Type = (r.MenuItemTypeId == null ? DAL.DTO.MenuItemType.Simple : (DAL.DTO.MenuItemType)menuItemTypes[(Guid)r.MenuItemTypeId].ExternalCode),
                        MenuItemTypeId = (r.MenuItemTypeId == null ? Guid.Empty : (Guid)r.MenuItemTypeId),
                        DisplayOrder = r.DisplayOrder,
                        BackgroundColor = r.BackgroundColor,
                        Taxes = (from t in r.MenuItemTaxes
                                 select new DAL.DTO.MenuItems.Tax()
                                 {
                                     // Each MenuItemTax link is flattened into a Tax DTO copied
                                     // from its Tax record.
                                     TaxId = t.Tax.TaxId,
                                     DisplayName = t.Tax.DisplayName,
                                     DisplaySeparately = t.Tax.DisplaySeparately,
                                     TaxRate = t.Tax.TaxRate
                                 }).ToList(),
                        AgeVerificationRequired = r.AgeVerificationRequired,
                        NumberOfPlacements = r.NumberOfPlacements,
                        PrepDescription = r.PrepDescription,
                        PrepType = r.PrepType,
                        PrepCategory = (from mip in r.MenuItemPrepCategories
                                        select new DAL.DTO.MenuItems.MenuItemPrepCategory()
                                        {
                                            // Only the first prep category link is kept, and
                                            // PrepCategory is null when there is none;
                                            // ExternalCode is null when the link has no
                                            // PrepCategory.
                                            MenuItemPrepCategoryId = mip.MenuItemPrepCategoryId,
                                            PrepTimeInSeconds = mip.PrepTimeInSeconds,
                                            ExternalCode = mip.PrepCategory?.ExternalCode
                                        }).FirstOrDefault(),
                        AllowSaveToFavorite = r.AllowSaveToFavorite,
                        PrintOnCheck = r.PrintOnCheck,
                        RedemptionCount = r.RedemptionCount,
                        SalesCategoryId = r.SalesCategoryId,
                        SalesCategoryExternalCode = r.SalesCategory.ExternalCode,
                        SiteMenuItemLocationRoutes =
                        (from smilr in r.SiteMenuItemLocationRoutes
                         select new DAL.DTO.MenuItems.SiteMenuItemLocationRoute
                         {
                             // Location is resolved from the cached locations by LocationId for
                             // each route.
                             IsActive = smilr.IsActive,
                             LocationId = smilr.LocationId,
                             MenuItemId = smilr.MenuItemId,
                             printAtLocalPrinter = smilr.printAtLocalPrinter,
                             SiteId = smilr.SiteId,
                             SiteMenuItemLocationRouteId = smilr.SiteMenuItemLocationRouteId,
                             Location = LocationExtension.GetItemByLocationId(_cacheManager.CALSAVOJson.CacheData.Locations, smilr.LocationId)
                         }).ToList(),
                        CoverCount = r.CoverCount,
                        ExternalTaxCodes = r.ExternalTaxCodes,
                        IsSystemGenerated = r.IsSystemGenerated
                    };
                // AddRange and the ToDictionary below each enumerate result, so the list and
                // config.Menu.MenuItems hold separate MenuItem instances with the same values.
                menuItems.AddRange(result);  // deep copy
                // A duplicate MenuItemId makes ToDictionary throw, which skips every later step.
                config.Menu.MenuItems = result.ToDictionary(m => m.MenuItemId);

                // This must run after config.Menu.MenuItems is set, because the indexer resolves
                // each link to its item. Links missing either id are dropped, a link to an unknown
                // item throws, and a category with no items gives an empty sequence from the
                // lookup.
                config.Menu.MenuItemsByMenuItemCategoryId = 
                    MenuItemCategoryItemExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.MenuItemCategoryItems)
                    .Where(mici => mici.MenuItemCategoryId.HasValue && mici.MenuItemId.HasValue).Select(mici => new {MenuItemCategoryId=mici.MenuItemCategoryId.Value, MenuItemId=mici.MenuItemId.Value})
                    .ToLookup(v => v.MenuItemCategoryId, v => config.Menu.MenuItems[v.MenuItemId]);
                
                // Component categories are keyed by id and keep only the name and display order.
                config.Menu.ComponentCategories =
                    ComponentCategoryExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.ComponentCategories)
                    .Select(cc => new Renrotec.DAL.DTO.MenuItems.ComponentCategory 
                    {
                        ComponentCategoryId = cc.ComponentCategoryId, 
                        Name = cc.Name, 
                        DisplayOrder = cc.DisplayOrder
                    })
                    .ToDictionary(cc => cc.ComponentCategoryId);

                // Each component's ComponentCategory is fetched from the cached component
                // categories, not from the dictionary built just above.
                config.Menu.Components =
                    ComponentExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.Components)
                    .Select(c => new Component 
                    {
                        ComponentId = c.ComponentId,
                        ComponentCategoryId = c.ComponentCategoryId,
                        Name = c.Name,
                        Description = c.Description,
                        StartDateTime = c.StartDateTime,
                        EndDateTime = c.EndDateTime,
                        DisplayOrder = c.DisplayOrder,
                        ExternalCode = c.ExternalCode,
                        IsActive = c.IsActive,
                        KitchenDisplayOrder = c.KitchenDisplayOrder,
                        PrepDescription = c.PrepDescription,
                        PrepType = c.PrepType,
                        ComponentCategory = ComponentCategoryExtension.GetItemByComponentCategoryId(_cacheManager.CALSAVOJson.CacheData.ComponentCategories, c.ComponentCategoryId),
                        CoverCount = c.CoverCount
                    })
                    .ToDictionary(c => c.ComponentId);

                // Groups component links by menu item, so one item can yield several components,
                // each with its count and default flag.
                config.Menu.MenuItemComponentsByMenuItemId =
                    MenuItemComponentExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.MenuItemComponents)
                    .Select(mic => new Renrotec.DAL.DTO.MenuItems.MenuItemComponentData
                    {
                        MenuItemComponentId = mic.MenuItemComponentId,
                        MenuItemId = mic.MenuItemId, 
                        ComponentId = mic.ComponentId, 
                        ComponentCount = mic.ComponentCount, 
                        IsDefault = mic.IsDefault
                    })
                    .ToLookup(mic => mic.MenuItemId);

                // This and the next block project the same serving-option rows twice. Each keeps
                // only the rows whose key is set, so a row with both ids appears in both lookups,
                // while a row with MenuItemId set and ComponentId null appears only here.
                config.Menu.MenuItemComponentServingOptionsByMenuItemId =
                    MenuItemComponentServingOptionExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.MenuItemComponentServingOptions)
                    .Where(micso => micso.MenuItemId.HasValue)
                    .Select(micso => new Renrotec.DAL.DTO.MenuItems.MenuItemComponentServingOptionData
                    {
                        MenuItemComponentServingOptionId = micso.MenuItemComponentServingOptionId,
                        MenuItemId = micso.MenuItemId,
                        ComponentId = micso.ComponentId,
                        ServingOptionId = micso.ServingOptionId,
                        IsDefault = micso.IsDefault
                    })
                    .ToLookup(mic => mic.MenuItemId.Value);

                // Rows with a null ComponentId are dropped before grouping, so Value is never read
                // from a null key.
                config.Menu.MenuItemComponentServingOptionsByComponentId =
                    MenuItemComponentServingOptionExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.MenuItemComponentServingOptions)
                    .Where(micso => micso.ComponentId.HasValue)
                    .Select(micso => new Renrotec.DAL.DTO.MenuItems.MenuItemComponentServingOptionData
                    {
                        MenuItemComponentServingOptionId = micso.MenuItemComponentServingOptionId,
                        MenuItemId = micso.MenuItemId,
                        ComponentId = micso.ComponentId,
                        ServingOptionId = micso.ServingOptionId,
                        IsDefault = micso.IsDefault
                    })
                    .ToLookup(mic => mic.ComponentId.Value);

                // Serving options are keyed directly by id, and a duplicate id throws.
                config.Menu.ServingOptions =
                    ServingOptionExtension.GetAllItems2(_cacheManager.CALSAVOJson.CacheData.ServingOptions)
                    .ToDictionary(s => s.ServingOptionId);

                // Sales categories are stored on config.Definitions rather than config.Menu.
                config.Definitions.SalesCategories =
                    SalesCategoryExtension.GetAllItems2(_cacheManager.CALSAVOJson.CacheData.SalesCategories)
                    .ToDictionary(sc => sc.SalesCategoryId);
                

                // This line is reached only after every lookup above was built without an
                // exception.
                status = CacheStatus.Ready;
                // Timestamp records the local time at which this build finished.
                Timestamp = DateTime.Now;
                Log.Debug(@"InitializeCache for MenuItems: ENDS");
            }
            catch (Exception e)
            {
                Log.Error(e);
                // The status is not set to Ready here, and any config fields assigned before the
                // exception keep their new values.
                ErrorsInitializingCache = true;
            }
        }
    }
}
