/*
 * Converts cached menu tax rows, each pairing a menu id with a tax id, into DAL MenuTax objects.
 * The methods return all rows, the rows for one tax or the rows for one menu. Each copies the same
 * two fields, keeps the input order and makes no cache lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using MenuTax = Renrotec.DAL.MenuTax;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class MenuTaxExtension
	{
        public static List<MenuTax> GetAllItems(this List<MenuTaxes> menuTaxes)
        {
            return menuTaxes.Select(mt =>
                new MenuTax()
                {
                    MenuId = mt.MenuId,
                    TaxId = mt.TaxId
                }).ToList();
        }

        /// <summary>
        /// Answers which menus carry the given tax, the reverse of GetItemsByMenuId. A tax that no
        /// menu uses gives an empty list.
        /// </summary>
        public static List<MenuTax> GetItemsByTaxId(this List<MenuTaxes> menuTaxes, Guid taxId)
        {
            return menuTaxes.Where(mt => mt.TaxId == taxId).Select(mt =>
                new MenuTax()
                {
                    MenuId = mt.MenuId,
                    TaxId = mt.TaxId
                }).ToList();
        }


        public static List<MenuTax> GetItemsByMenuId(this List<MenuTaxes> menuTaxes, Guid menuId)
        {
            return menuTaxes.Where(mt => mt.MenuId == menuId).Select(mt =>
                new MenuTax()
                {
                    MenuId = mt.MenuId,
                    TaxId = mt.TaxId
                }).ToList();
        }

    }
}
