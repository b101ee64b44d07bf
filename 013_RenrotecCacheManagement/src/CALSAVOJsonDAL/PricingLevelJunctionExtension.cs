/*
 * Converts cached PricingLevelJunctions source records into the two DAL junction shapes, either
 * all at once or filtered by one of five IDs. Each method walks the given list in order, copies
 * fields across, and turns each null optional ID into Guid.Empty so the results carry plain Guids.
 * The filtered methods also attach the matching pricing level, read through the shared
 * CacheManager instance, so they depend on that cache's PricingLevels list being reachable when
 * they run. Every result is built with ToList, so lookups happen at call time and later changes to
 * the source list do not show in a returned list.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using Renrotec.DAL.DTO.MenuItems;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class PricingLevelJunctionExtension
    {
        /// <summary>
        /// Singleton captured once when the class is first used; every filtered method below reads
        /// pricing levels through it instead of taking them as a parameter.
        /// </summary>
        static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>
        /// Full conversion to the DAL.PricingLevelJunction shape; unlike the filtered methods it
        /// copies TaxCategoryID and leaves PricingLevel unset, so no cache lookup happens here. An
        /// empty list gives an empty result, and a null list makes Select throw
        /// ArgumentNullException.
        /// </summary>
        public static List<DAL.PricingLevelJunction> GetAllItems(this List<PricingLevelJunctions> pricingLevelJunctions)
        {
            // The four nullable IDs pass through the null check, so a record with MenuItemId null
            // comes out with MenuItemId equal to Guid.Empty; PricingLevelId is filled from the
            // source's PricingLvelId.
            return pricingLevelJunctions.Select(plj => new DAL.PricingLevelJunction()
            {
                ComponentId = (plj.ComponentId == null ? Guid.Empty : plj.ComponentId.Value),
                MenuId = plj.MenuId,
                MenuItemComponentId = (plj.MenuItemComponentId == null ? Guid.Empty : plj.MenuItemComponentId.Value),
                MenuItemComponentServingOptionId = (plj.MenuItemComponentServingOptionId == null ? Guid.Empty : plj.MenuItemComponentServingOptionId.Value),
                MenuItemId = (plj.MenuItemId == null ? Guid.Empty : plj.MenuItemId.Value),
                PricingLevelId = plj.PricingLvelId,
                PricingLevelJunctionId = plj.PricingLevelJunctionId,
                TaxCategoryID = plj.TaxCategoryID
            }).ToList();
        }


        /// <summary>
        /// Returns the junctions for one serving option, each with its PricingLevel looked up by
        /// PricingLvelId; TaxCategoryID is not copied in this shape.
        /// </summary>
        public static List<DAL.DTO.MenuItems.PricingLevelJunction> GetItemsByMenuItemComponentServingOptionId(this List<PricingLevelJunctions> pricingLevelJunctions, Guid menuItemComponentServingOptionId)
        {
            // The filter compares a nullable ID with a Guid, so records whose ID is null never
            // match, even when Guid.Empty is passed, although the projection would have shown them
            // as Guid.Empty.
            return pricingLevelJunctions.Where(plj => plj.MenuItemComponentServingOptionId == menuItemComponentServingOptionId).Select(plj => new DAL.DTO.MenuItems.PricingLevelJunction()
            {
                ComponentId = (plj.ComponentId == null ? Guid.Empty : plj.ComponentId.Value),
                MenuId = plj.MenuId,
                MenuItemComponentId = (plj.MenuItemComponentId == null ? Guid.Empty : plj.MenuItemComponentId.Value),
                MenuItemComponentServingOptionId = (plj.MenuItemComponentServingOptionId == null ? Guid.Empty : plj.MenuItemComponentServingOptionId.Value),
                MenuItemId = (plj.MenuItemId == null ? Guid.Empty : plj.MenuItemId.Value),
                PricingLevelId = plj.PricingLvelId,
                PricingLevelJunctionId = plj.PricingLevelJunctionId,
                PricingLevel = _cacheManager.CALSAVOJson.CacheData.PricingLevels.GetItemByPricingLvelId(plj.PricingLvelId)

            }).ToList();
        }

        /// <summary>
        /// Same projection as the serving option lookup, keyed on ComponentId.
        /// </summary>
        public static List<DAL.DTO.MenuItems.PricingLevelJunction> GetItemsByComponentId(this List<PricingLevelJunctions> pricingLevelJunctions, Guid componentId)
        {
            // One pricing level lookup runs per matching record; output order follows the source
            // list, and several records for the same component each yield their own entry.
            return pricingLevelJunctions.Where(plj => plj.ComponentId == componentId).Select(plj => new DAL.DTO.MenuItems.PricingLevelJunction()
            {
                ComponentId = (plj.ComponentId == null ? Guid.Empty : plj.ComponentId.Value),
                MenuId = plj.MenuId,
                MenuItemComponentId = (plj.MenuItemComponentId == null ? Guid.Empty : plj.MenuItemComponentId.Value),
                MenuItemComponentServingOptionId = (plj.MenuItemComponentServingOptionId == null ? Guid.Empty : plj.MenuItemComponentServingOptionId.Value),
                MenuItemId = (plj.MenuItemId == null ? Guid.Empty : plj.MenuItemId.Value),
                PricingLevelId = plj.PricingLvelId,
                PricingLevelJunctionId = plj.PricingLevelJunctionId,
                PricingLevel = _cacheManager.CALSAVOJson.CacheData.PricingLevels.GetItemByPricingLvelId(plj.PricingLvelId)

            }).ToList();
        }

        /// <summary>
        /// Keyed on MenuItemComponentId, so records with a null MenuItemComponentId are left out by
        /// the same nullable comparison.
        /// </summary>
        public static List<DAL.DTO.MenuItems.PricingLevelJunction> GetItemsByMenuItemComponentId(this List<PricingLevelJunctions> pricingLevelJunctions, Guid menuItemComponentId)
        {
            return pricingLevelJunctions.Where(plj => plj.MenuItemComponentId == menuItemComponentId).Select(plj => new DAL.DTO.MenuItems.PricingLevelJunction()
            {
                ComponentId = (plj.ComponentId == null ? Guid.Empty : plj.ComponentId.Value),
                MenuId = plj.MenuId,
                MenuItemComponentId = (plj.MenuItemComponentId == null ? Guid.Empty : plj.MenuItemComponentId.Value),
                MenuItemComponentServingOptionId = (plj.MenuItemComponentServingOptionId == null ? Guid.Empty : plj.MenuItemComponentServingOptionId.Value),
                MenuItemId = (plj.MenuItemId == null ? Guid.Empty : plj.MenuItemId.Value),
                PricingLevelId = plj.PricingLvelId,
                PricingLevelJunctionId = plj.PricingLevelJunctionId,
                PricingLevel = _cacheManager.CALSAVOJson.CacheData.PricingLevels.GetItemByPricingLvelId(plj.PricingLvelId)

            }).ToList();
        }

        /// <summary>
        /// Keyed on MenuItemId, with the same null exclusion and per-record pricing level lookup.
        /// </summary>
        public static List<DAL.DTO.MenuItems.PricingLevelJunction> GetItemsByMenuItemId(this List<PricingLevelJunctions> pricingLevelJunctions, Guid menuItemId)
        {
            return pricingLevelJunctions.Where(plj => plj.MenuItemId == menuItemId).Select(plj => new DAL.DTO.MenuItems.PricingLevelJunction()
            {
                ComponentId = (plj.ComponentId == null ? Guid.Empty : plj.ComponentId.Value),
                MenuId = plj.MenuId,
                MenuItemComponentId = (plj.MenuItemComponentId == null ? Guid.Empty : plj.MenuItemComponentId.Value),
                MenuItemComponentServingOptionId = (plj.MenuItemComponentServingOptionId == null ? Guid.Empty : plj.MenuItemComponentServingOptionId.Value),
                MenuItemId = (plj.MenuItemId == null ? Guid.Empty : plj.MenuItemId.Value),
                PricingLevelId = plj.PricingLvelId,
                PricingLevelJunctionId = plj.PricingLevelJunctionId,
                PricingLevel = _cacheManager.CALSAVOJson.CacheData.PricingLevels.GetItemByPricingLvelId(plj.PricingLvelId)

            }).ToList();
        }

        /// <summary>
        /// Keyed on MenuId, which is copied as is rather than through the null-to-Guid.Empty step
        /// used for the other IDs.
        /// </summary>
        public static List<DAL.DTO.MenuItems.PricingLevelJunction> GetItemsByMenuId(this List<PricingLevelJunctions> pricingLevelJunctions, Guid menuId)
        {
            return pricingLevelJunctions.Where(plj => plj.MenuId == menuId).Select(plj => new DAL.DTO.MenuItems.PricingLevelJunction()
            {
                ComponentId = (plj.ComponentId == null ? Guid.Empty : plj.ComponentId.Value),
                MenuId = plj.MenuId,
                MenuItemComponentId = (plj.MenuItemComponentId == null ? Guid.Empty : plj.MenuItemComponentId.Value),
                MenuItemComponentServingOptionId = (plj.MenuItemComponentServingOptionId == null ? Guid.Empty : plj.MenuItemComponentServingOptionId.Value),
                MenuItemId = (plj.MenuItemId == null ? Guid.Empty : plj.MenuItemId.Value),
                PricingLevelId = plj.PricingLvelId,
                PricingLevelJunctionId = plj.PricingLevelJunctionId,
                PricingLevel = _cacheManager.CALSAVOJson.CacheData.PricingLevels.GetItemByPricingLvelId(plj.PricingLvelId)

            }).ToList();
        }
    }
}
