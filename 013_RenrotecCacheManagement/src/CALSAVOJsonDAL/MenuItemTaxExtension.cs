/*
 * Converts cached menu-item tax link rows into DAL MenuItemTax objects. GetAllItems copies every
 * row's ids only. GetItemsByMenuItemId returns one menu item's rows, each with its Tax looked up
 * in the shared CacheManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class MenuItemTaxExtension
	{
		/// <summary>
		/// Holds the cache singleton. It is used only by the per-menu-item lookup, which reads the
		/// current Taxes list on each call.
		/// </summary>
		private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<Renrotec.DAL.MenuItemTax> GetAllItems(this List<MenuItemTaxes> menuItemTaxes)
        {
            return menuItemTaxes.Select(mit =>
                new Renrotec.DAL.MenuItemTax()
                {
                    MenuItemId = mit.MenuItemId,
                    MenuItemTaxId = mit.MenuItemTaxId,
                    TaxId = mit.TaxId
                }).ToList();
        }
        /// <summary>
        /// Tax is resolved per row through GetItemByTaxId. A menu item without tax rows gives an
        /// empty list, and no lookups are made.
        /// </summary>
        public static List<Renrotec.DAL.MenuItemTax> GetItemsByMenuItemId(this List<MenuItemTaxes> menuItemTaxes, Guid menuItemId)
        {
            return menuItemTaxes.Where(mit => mit.MenuItemId == menuItemId)
                .Select(mit => new Renrotec.DAL.MenuItemTax()
                {
                    MenuItemId = mit.MenuItemId,
                    MenuItemTaxId = mit.MenuItemTaxId,
                    TaxId = mit.TaxId,
					Tax = _cacheManager.CALSAVOJson.CacheData.Taxes.GetItemByTaxId(mit.TaxId)
                }).ToList();
        }




    }
}
