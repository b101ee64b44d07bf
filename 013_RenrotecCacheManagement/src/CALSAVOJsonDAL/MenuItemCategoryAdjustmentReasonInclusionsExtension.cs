/*
 * Projects cached CALSAVO adjustment-reason inclusion records into data-layer
 * MenuItemCategoryAdjustmentReasonInclusion objects. Only the adjustment reason id and the
 * MenuItemcategoryId field are copied, either for every record or for the records matching one
 * reason id.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuItemCategoryAdjustmentReasonInclusionsExtension
    {
        /// <summary>
        /// Keeps source order and any duplicate pairs. An empty list gives an empty list, and each
        /// call builds new objects in a new list.
        /// </summary>
        public static List<MenuItemCategoryAdjustmentReasonInclusion> GetAllItems(this List<MenuItemCategoryAdjustmentReasonInclusions> menuItemCategoryAdjustmentReasonInclusions)
        {
            return menuItemCategoryAdjustmentReasonInclusions.Select(micari =>new MenuItemCategoryAdjustmentReasonInclusion
                {
                    AdjustmentReasonId = micari.AdjustmentReasonId,
                    MenuItemCategoryId = micari.MenuItemcategoryId,
                }).ToList();
        }

        /// <summary>
        /// Filters by exact Guid match before projecting, so an id with no matching rows returns an
        /// empty list rather than null.
        /// </summary>
        public static List<MenuItemCategoryAdjustmentReasonInclusion> GetItemByAdjustmentReasonID(this List<MenuItemCategoryAdjustmentReasonInclusions> menuItemCategoryAdjustmentReasonInclusions , System.Guid adjustmentReasonId)
        {
            return  menuItemCategoryAdjustmentReasonInclusions.Where(micari => micari.AdjustmentReasonId == adjustmentReasonId)
                .Select(micari => new MenuItemCategoryAdjustmentReasonInclusion
                    {
                        AdjustmentReasonId = micari.AdjustmentReasonId,
                        MenuItemCategoryId = micari.MenuItemcategoryId
                    }).ToList();
        }
    }
}
