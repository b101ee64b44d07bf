/*
 * Maps downloaded adjustment menu item exclusion records into data-access objects, either the
 * whole list or only the rows for one adjustment reason. The per-reason lookup is what the
 * adjustment reason DTO mapping uses to fill its excluded menu item ids.
 */
namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using Renrotec.DAL;

    public static class AdjustmentMenuItemExclusionTaxExtension
    {
        /// <summary>Get all items</summary>
        /// <param name="adjustmentMenuItemExclusions"></param>
        /// <returns>List of AdjustmentMenuItemExclusion</returns>
        public static List<AdjustmentMenuItemExclusion> GetAllItems(this List<AdjustmentMenuItemExclusions> adjustmentMenuItemExclusions)
        {
            // Each exclusion row becomes a new object holding only the reason id and menu item id;
            // duplicates in the input stay as duplicates.
            return adjustmentMenuItemExclusions.Select(amie => new AdjustmentMenuItemExclusion()
            {
                AdjustmentReasonId = amie.AdjustmentReasonId,
                MenuItemId = amie.MenuItemId,
            }).ToList();
        }

        /// <summary>GetItemsByAdjustmentReasonID</summary>
        /// <param name="adjustmentMenuItemExclusions"></param>
        /// <param name="adjustmentReasonID"></param>
        /// <returns>List of AdjustmentMenuItemExclusion</returns>
        public static List<AdjustmentMenuItemExclusion> GetItemsByAdjustmentReasonID(this List<AdjustmentMenuItemExclusions> adjustmentMenuItemExclusions, Guid adjustmentReasonID)
        {
            // Scans the whole list on each call and keeps every row whose reason id equals the
            // argument; with no match the result is an empty list, never null, so callers can
            // chain Select on it.
            return adjustmentMenuItemExclusions.Where(amie => amie.AdjustmentReasonId == adjustmentReasonID).Select(amie => new AdjustmentMenuItemExclusion()
            {
                AdjustmentReasonId = amie.AdjustmentReasonId,
                MenuItemId = amie.MenuItemId,
            }).ToList();
        }


    }
}
