/*
 * Maps cached MenuItemComponents rows, the links between a menu item and its components with a
 * count and a default flag. GetAllItems copies the raw ids. The two menu item queries attach the
 * component from the shared cache, and the first of them also attaches the pricing level junctions
 * keyed by the link row's own id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemComponentExtension
    {
        /// <summary>
        /// Read once at class initialisation; CacheData is followed again per row.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<MenuItemComponent> GetAllItems(
            this List<MenuItemComponents> menuItemComponents)
        {
            return menuItemComponents
                .Select(mic => new MenuItemComponent
                {
                    ComponentCount = mic.ComponentCount,
                    IsDefault = mic.IsDefault,
                    MenuItemComponentId = mic.MenuItemComponentId,
                    ComponentId = mic.ComponentId,
                    MenuItemId = mic.MenuItemId,
                })
                .ToList();
        }

        public static List<Renrotec.DAL.DTO.MenuItems.MenuItemComponent> GetItemsByMenuItemId(
            this List<MenuItemComponents> menuItemComponents, Guid menuItemId)
        {
            // This DTO keeps no ComponentId or MenuItemId, only the resolved Component, and costs
            // two cache lookups per matching row. For example, three components on one menu item
            // mean three component lookups and three junction lookups.
            return menuItemComponents
                .Where(mic => mic.MenuItemId == menuItemId)
                .Select(mic => new Renrotec.DAL.DTO.MenuItems.MenuItemComponent
                {
                    ComponentCount = mic.ComponentCount,
                    IsDefault = mic.IsDefault,
                    MenuItemComponentId = mic.MenuItemComponentId,
                    Component = _cacheManager.CALSAVOJson.CacheData.Components.GetItemByComponentId(mic.ComponentId),
                    PricingLevelJunctions = _cacheManager.CALSAVOJson.CacheData.PricingLevelJunctions
                        .GetItemsByMenuItemComponentId(mic.MenuItemComponentId),
                })
                .ToList();
        }

        public static List<MenuItemComponent> GetItemsByMenuItemId2(
            this List<MenuItemComponents> menuItemComponents, Guid menuItemId)
        {
            // Returns the flat type with both raw ids kept, attaches the component through
            // GetItemByComponentId2 and sets no pricing junctions.
            return menuItemComponents
                .Where(mic => mic.MenuItemId == menuItemId)
                .Select(mic => new MenuItemComponent
                {
                    ComponentCount = mic.ComponentCount,
                    IsDefault = mic.IsDefault,
                    MenuItemComponentId = mic.MenuItemComponentId,
                    ComponentId = mic.ComponentId,
                    MenuItemId = mic.MenuItemId,
                    Component = _cacheManager.CALSAVOJson.CacheData.Components.GetItemByComponentId2(mic.ComponentId),
                })
                .ToList();
        }
    }
}
