/*
 * Builds Combo objects from cached Combos records. Each combo's menu item and qualifiers are
 * attached by looking them up in other cached lists through the shared CacheManager instance, so
 * the result reflects those lists at call time.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ComboExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<Combo> GetAllItems(this List<CALSAVOModels.Combos> combos)
        {
            return (from c in combos
                select new Combo
                {
                    Active = c.Active,
                    AdjustmentReasonId = c.AdjustmentReasonId,
                    ApplyAsMenuItemDiscounts = c.ApplyAsMenuItemDiscounts,
                    ComboId = c.ComboId,
                    ComboTypeId = c.ComboTypeId,
                    MenuItemId = c.MenuItemId,
                    MenuItem = _cacheManager.CALSAVOJson.CacheData.MenuItems.GetItemByMenuItemId2(c.MenuItemId),
                    ComboQualifiers = _cacheManager.CALSAVOJson.CacheData.ComboQualifiers.GetItemsByComboId(c.ComboId),
                    BypassComboLast = c.BypassComboLast,
                    QualifierPriceEnforcement = c.QualifierPriceEnforcement,
                    IsAutoComboEnabled = c.IsAutoComboEnabled,
                    IsAutoComboInStaffUI = c.IsAutoComboInStaffUI
                }).ToList();
        }
    }
}
