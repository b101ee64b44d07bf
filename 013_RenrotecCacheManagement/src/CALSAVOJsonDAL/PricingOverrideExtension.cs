/*
 * Converts cached PricingOverrides source records into DAL pricing override objects: all of them,
 * one by ID, or those linked to a component or menu item. The linked lookups first ask the shared
 * cache's PricingOverrideJunctions list for junction rows, take their override IDs, then keep the
 * overrides whose ID is among them. The DTO shapes turn missing amounts into 0, while GetAllItems
 * keeps them null.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using Renrotec.DAL.DTO.MenuItems;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class PricingOverrideExtension
    {
        /// <summary>
        /// Shared singleton used only to reach the junction list for the linked lookups.
        /// </summary>
        static readonly CacheManager _cacheManager = CacheManager.Instance;
        public static List<DAL.PricingOverride> GetAllItems(this List<PricingOverrides> pricingOverrides)
        {
            // Casting to float? keeps a missing adjustment or fixed price as null instead of
            // turning it into 0.
            return pricingOverrides.Select(po => new DAL.PricingOverride()
            {
                Description = po.Description,
                DollarAmountAdjustment = (float?)po.DollarAmountAdjustment,
                FixedPrice = (float?)po.FixedPrice,
                Name = po.Name,
                PercentAdjustment = (float?)po.PercentAdjustment,
                PricingOverrideId = po.PricingOverrideId
            }).ToList();
        }


        public static DAL.DTO.MenuItems.PricingOverride GetItemByPricingOverrideId(this List<PricingOverrides> pricingOverrides, Guid pricingOverrideId)
        {
            // A missing amount becomes 0 here, so a FixedPrice of null and a stored 0 look the
            // same in this shape. If no override has the ID, FirstOrDefault returns the type's
            // default value.
            return pricingOverrides.Where(po => po.PricingOverrideId == pricingOverrideId).Select(po => new DAL.DTO.MenuItems.PricingOverride()
            {
                Description = po.Description,
                DollarAmountAdjustment = (float)(po.DollarAmountAdjustment ?? 0),
                FixedPrice = (float)(po.FixedPrice ?? 0),
                Name = po.Name,
                PercentAdjustment = (float)(po.PercentAdjustment ?? 0),
                PricingOverrideId = po.PricingOverrideId

            }).FirstOrDefault();
        }
        public static List<DAL.DTO.MenuItems.PricingOverride> GetItemsByComponentId(this List<PricingOverrides> pricingOverrides, Guid componentId)
        {
            // Select is lazy, so Contains below re-enumerates the junction IDs once for each
            // override; duplicate junction rows do not duplicate results because the filter runs
            // over the overrides.
            var pricingOverrideJunctions = _cacheManager.CALSAVOJson.CacheData.PricingOverrideJunctions.GetItemsByComponentId(componentId).Select(plj => plj.PricingOverrideId);

            // Results keep the order of the overrides list, not the order of the junction rows.
            return pricingOverrides.Where(pl => pricingOverrideJunctions.Contains(pl.PricingOverrideId)).Select(po => new DAL.DTO.MenuItems.PricingOverride()
            {
                Description = po.Description,
                DollarAmountAdjustment = (float)(po.DollarAmountAdjustment ?? 0),
                FixedPrice = (float)(po.FixedPrice ?? 0),
                Name = po.Name,
                PercentAdjustment = (float)(po.PercentAdjustment ?? 0),
                PricingOverrideId = po.PricingOverrideId

            }).ToList();
        }
        public static List<DAL.DTO.MenuItems.PricingOverride> GetItemsByMenuItemId(this List<PricingOverrides> pricingOverrides, Guid menuItemId)
        {
            // Same two-step match as GetItemsByComponentId, with the junction rows found by menu
            // item instead.
            var pricingOverrideJunctions = _cacheManager.CALSAVOJson.CacheData.PricingOverrideJunctions.GetItemsByMenuItemId(menuItemId).Select(plj => plj.PricingOverrideId);

            return pricingOverrides.Where(pl => pricingOverrideJunctions.Contains(pl.PricingOverrideId)).Select(po => new DAL.DTO.MenuItems.PricingOverride()
            {
                Description = po.Description,
                DollarAmountAdjustment = (float)(po.DollarAmountAdjustment ?? 0),
                FixedPrice = (float)(po.FixedPrice ?? 0),
                Name = po.Name,
                PercentAdjustment = (float)(po.PercentAdjustment ?? 0),
                PricingOverrideId = po.PricingOverrideId

            }).ToList();
        }
    }
}
