/*
 * Maps cached MenuItemComponentServingOptions rows, which tie a menu item and a component to a
 * serving option with a default flag. The two filtered queries, by component and by menu item,
 * build the same DTO. For each kept row they drop the raw ids and attach the serving option plus
 * two pricing junction lists, all read through the shared CacheManager instance. Because ToList
 * runs each query at once, every lookup happens during the call rather than when the result is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemComponentServingOptionExtension
    {
        /// <summary>
        /// Read once at class initialisation; the CacheData chain is followed again for every row.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<MenuItemComponentServingOption> GetAllItems(
            this List<MenuItemComponentServingOptions> menuItemComponentServingOptions)
        {
            // Unlike the queries below, keeps ComponentId, MenuItemId and ServingOptionId as plain
            // ids and performs no lookups.
            return menuItemComponentServingOptions
                .Select(micso => new MenuItemComponentServingOption
                {
                    IsDefault = micso.IsDefault,
                    MenuItemComponentServingOptionId = micso.MenuItemComponentServingOptionId,
                    ComponentId = micso.ComponentId,
                    MenuItemId = micso.MenuItemId,
                    ServingOptionId = micso.ServingOptionId,
                })
                .ToList();
        }

        public static List<Renrotec.DAL.DTO.MenuItems.MenuItemComponentServingOption> GetItemsByComponentId(
            this List<MenuItemComponentServingOptions> menuItemComponentServingOptions, Guid componentId)
        {
            // Each matching row costs three lookups. Level junctions are keyed by this link row's
            // id, but override junctions by ServingOptionId. As a result, two rows for different
            // components that share one serving option receive the same override junctions but
            // separate level junctions.
            return menuItemComponentServingOptions
                .Where(micso => micso.ComponentId == componentId)
                .Select(micso => new Renrotec.DAL.DTO.MenuItems.MenuItemComponentServingOption
                {
                    IsDefault = micso.IsDefault,
                    MenuItemComponentServingOptionId = micso.MenuItemComponentServingOptionId,
                    PricingLevelJunctions = _cacheManager.CALSAVOJson.CacheData.PricingLevelJunctions
                        .GetItemsByMenuItemComponentServingOptionId(micso.MenuItemComponentServingOptionId),
                    PricingOverrideJunctions = _cacheManager.CALSAVOJson.CacheData.PricingOverrideJunctions
                        .GetItemsByServingOptionId(micso.ServingOptionId),
                    ServingOption = _cacheManager.CALSAVOJson.CacheData.ServingOptions
                        .GetItemByServingOptionId(micso.ServingOptionId),
                })
                .ToList();
        }

        public static List<Renrotec.DAL.DTO.MenuItems.MenuItemComponentServingOption> GetItemsByMenuItemId(
            this List<MenuItemComponentServingOptions> menuItemComponentServingOptions, Guid menuItemId)
        {
            // Builds the same objects as GetItemsByComponentId and differs only in the filter
            // field, so a field added to one mapping is absent from the other until it is copied
            // over.
            return menuItemComponentServingOptions
                .Where(micso => micso.MenuItemId == menuItemId)
                .Select(micso => new Renrotec.DAL.DTO.MenuItems.MenuItemComponentServingOption
                {
                    IsDefault = micso.IsDefault,
                    MenuItemComponentServingOptionId = micso.MenuItemComponentServingOptionId,
                    PricingLevelJunctions = _cacheManager.CALSAVOJson.CacheData.PricingLevelJunctions
                        .GetItemsByMenuItemComponentServingOptionId(micso.MenuItemComponentServingOptionId),
                    PricingOverrideJunctions = _cacheManager.CALSAVOJson.CacheData.PricingOverrideJunctions
                        .GetItemsByServingOptionId(micso.ServingOptionId),
                    ServingOption = _cacheManager.CALSAVOJson.CacheData.ServingOptions
                        .GetItemByServingOptionId(micso.ServingOptionId),
                })
                .ToList();
        }
    }
}
