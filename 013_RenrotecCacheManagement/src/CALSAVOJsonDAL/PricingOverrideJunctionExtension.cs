/*
 * Turns cached pricing override junction records into data-layer objects, either all of them as a
 * flat copy or a subset filtered by serving option, component or menu item. Every nullable id is
 * flattened to Guid.Empty, so the output cannot tell a missing link from an empty one. The three
 * filtered methods also attach the matching pricing override from the shared cache's pricing
 * override collection. They differ only in the field they filter on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class PricingOverrideJunctionExtension
    {
        /// <summary>
        /// Shared singleton cache. The filtered methods read the pricing override collection from
        /// it while building each junction.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Flat copy with no filtering and no override lookup: each input row gives exactly one
        /// output row in the same order, and an empty input gives an empty list.
        /// </summary>
        public static List<DAL.PricingOverrideJunction> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.PricingOverrideJunctions>
            pricingOverrideJunctions)
        {
            var items = pricingOverrideJunctions.Select(poj => new Renrotec.DAL.PricingOverrideJunction()
            {
                ComponentId = poj.ComponentId == null ? Guid.Empty : (Guid)poj.ComponentId,
                MenuId = poj.MenuId == null ? Guid.Empty : (Guid)poj.MenuId,
                MenuItemComponentId =  poj.MenuItemComponentId == null ? Guid.Empty : (Guid)poj.MenuItemComponentId,
                MenuItemId = poj.MenuItemId == null ? Guid.Empty : (Guid)poj.MenuItemId,
                MenuItemServingOptionId = poj.MenuItemServingOptionId == null ? Guid.Empty : (Guid)poj.MenuItemServingOptionId,
                PricingOverrideId = poj.PricingOverrideId == null ? Guid.Empty : (Guid)poj.PricingOverrideId,
                PricingOverrideJunctionId = poj.PricingOverrideJunctionId
            });

            return items.ToList();
        }

        public static List<Renrotec.DAL.DTO.MenuItems.PricingOverrideJunction> GetItemsByServingOptionId(
            this List<MELVAVEL.DTOAdapter.CALSAVOModels.PricingOverrideJunctions> pricingOverrideJunctions, Guid servingOptionId)
        {
            // This uses lifted Guid? equality, so rows whose MenuItemServingOptionId is null never
            // match. For servingOptionId X and rows holding X, null and Y, only the first is kept.
            // The override lookup runs for each kept row when ToList materializes the query, and a
            // null PricingOverrideId is passed as Guid.Empty.
            var items = pricingOverrideJunctions.Where(poj => poj.MenuItemServingOptionId == servingOptionId)
                .Select(poj => new DAL.DTO.MenuItems.PricingOverrideJunction()
                {
                    ComponentId = poj.ComponentId == null ? Guid.Empty : (Guid)poj.ComponentId,
                    MenuId = poj.MenuId == null ? Guid.Empty : (Guid)poj.MenuId,
                    MenuItemComponentId = poj.MenuItemComponentId == null ? Guid.Empty : (Guid)poj.MenuItemComponentId,
                    MenuItemId = poj.MenuItemId == null ? Guid.Empty : (Guid)poj.MenuItemId,
                    MenuItemServingOptionId = poj.MenuItemServingOptionId == null ? Guid.Empty : (Guid)poj.MenuItemServingOptionId,
                    PricingOverrideId = poj.PricingOverrideId == null ? Guid.Empty : (Guid)poj.PricingOverrideId,
                    PricingOverrideJunctionId = poj.PricingOverrideJunctionId,
                    PricingOverride = _cacheManager.CALSAVOJson.CacheData.PricingOverrides.GetItemByPricingOverrideId(poj.PricingOverrideId == null ? Guid.Empty : (Guid)poj.PricingOverrideId)
                });

            return items.ToList();
        }

        public static List<DAL.DTO.MenuItems.PricingOverrideJunction> GetItemsByComponentId(
            this List<MELVAVEL.DTOAdapter.CALSAVOModels.PricingOverrideJunctions> pricingOverrideJunctions, Guid componentId)
        {
            // Same mapping as the serving option filter, but keyed on ComponentId. Rows with a
            // null ComponentId are dropped by the lifted comparison, even when componentId is
            // Guid.Empty.
            var items = pricingOverrideJunctions.Where(poj => poj.ComponentId == componentId)
                .Select(poj => new DAL.DTO.MenuItems.PricingOverrideJunction()
                {
                    ComponentId = poj.ComponentId == null ? Guid.Empty : (Guid)poj.ComponentId,
                    MenuId = poj.MenuId == null ? Guid.Empty : (Guid)poj.MenuId,
                    MenuItemComponentId = poj.MenuItemComponentId == null ? Guid.Empty : (Guid)poj.MenuItemComponentId,
                    MenuItemId = poj.MenuItemId == null ? Guid.Empty : (Guid)poj.MenuItemId,
                    MenuItemServingOptionId = poj.MenuItemServingOptionId == null ? Guid.Empty : (Guid)poj.MenuItemServingOptionId,
                    PricingOverrideId = poj.PricingOverrideId == null ? Guid.Empty : (Guid)poj.PricingOverrideId,
                    PricingOverrideJunctionId = poj.PricingOverrideJunctionId,
                    PricingOverride = _cacheManager.CALSAVOJson.CacheData.PricingOverrides.GetItemByPricingOverrideId(poj.PricingOverrideId == null ? Guid.Empty : (Guid)poj.PricingOverrideId)
                });
            return items.ToList();
        }

        public static List<DAL.DTO.MenuItems.PricingOverrideJunction> GetItemsByMenuItemId(
            this List<MELVAVEL.DTOAdapter.CALSAVOModels.PricingOverrideJunctions> pricingOverrideJunctions, Guid menuItemId)
        {
            // Keyed on MenuItemId with the same null rules. Duplicate input rows produce duplicate
            // junctions, and each one gets its own override lookup.
            var items = pricingOverrideJunctions.Where(poj => poj.MenuItemId == menuItemId)
                .Select(poj => new DAL.DTO.MenuItems.PricingOverrideJunction()
                {
                    ComponentId = poj.ComponentId == null ? Guid.Empty : (Guid)poj.ComponentId,
                    MenuId = poj.MenuId == null ? Guid.Empty : (Guid)poj.MenuId,
                    MenuItemComponentId = poj.MenuItemComponentId == null ? Guid.Empty : (Guid)poj.MenuItemComponentId,
                    MenuItemId = poj.MenuItemId == null ? Guid.Empty : (Guid)poj.MenuItemId,
                    MenuItemServingOptionId = poj.MenuItemServingOptionId == null ? Guid.Empty : (Guid)poj.MenuItemServingOptionId,
                    PricingOverrideId = poj.PricingOverrideId == null ? Guid.Empty : (Guid)poj.PricingOverrideId,
                    PricingOverrideJunctionId = poj.PricingOverrideJunctionId,
                    PricingOverride = _cacheManager.CALSAVOJson.CacheData.PricingOverrides.GetItemByPricingOverrideId(poj.PricingOverrideId == null ? Guid.Empty : (Guid)poj.PricingOverrideId),
                });
            // Materializing here means later changes to the cached list do not alter the returned
            // junctions' membership.
            return items.ToList();
        }
    }
}
