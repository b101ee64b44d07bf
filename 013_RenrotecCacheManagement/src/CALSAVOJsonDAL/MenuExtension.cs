/*
 * Maps CALSAVO Menus records into two Renrotec menu shapes. GetAllItems copies the plain fields,
 * while GetAllItems2 also attaches each menu's eligible tax ids, taken from the cached MenuTaxes
 * list through _cacheManager.
 */
using Renrotec.DAL;
using Renrotec.DAL.DTO.MenuItems;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MenuExtension
    {
        public static List<Renrotec.DAL.Menu> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Menus> menus)
        {
            return menus.Select(m => new Renrotec.DAL.Menu()
            {
                Description = m.Description,
                MenuId = m.MenuId,
                Name = m.Name,
                ReceiptPrefix = m.ReceiptPrefix,
            }).ToList();
        }

        /// <summary>
        /// Runs one MenuTaxes lookup per menu. EligibleTaxIds holds the TaxId of each entry that
        /// GetItemsByMenuId returns, in that order, so a menu with two tax links gets two ids.
        /// </summary>
        public static List<Renrotec.DAL.DTO.MenuItems.Menu> GetAllItems2(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Menus> menus)
        {
            return menus.Select(m => new Renrotec.DAL.DTO.MenuItems.Menu()
            {
                Description = m.Description,
                MenuId = m.MenuId,
                Name = m.Name,
                ReceiptPrefix = m.ReceiptPrefix,
                EligibleTaxIds = _cacheManager.CALSAVOJson.CacheData.MenuTaxes.GetItemsByMenuId(m.MenuId).Select(mt => mt.TaxId).ToList(),
            }).ToList();
        }

        private static readonly CacheManager _cacheManager = CacheManager.Instance;
    }
}
