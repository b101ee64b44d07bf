/*
 * Maps cached Taxes records to two tax shapes: the flat Tax, and the DTO.MenuItems.Tax, which also
 * lists the menu ids a tax applies to. The richer methods reach the MenuItemTaxes and MenuTaxes
 * caches through the CacheManager singleton, so those caches must hold data before the methods
 * run. In every mapping, the source's DsiplayOrder feeds DisplayOrder.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using Taxes = MELVAVEL.DTOAdapter.CALSAVOModels.Taxes;
    public static class TaxExtension
    {
        /// <summary>
        /// Read by GetItemsByMenuItemId and GetAllItems2 to reach the MenuItemTaxes and MenuTaxes
        /// caches.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<Tax> GetAllItems(this List<Taxes> taxes)
        {
            return taxes.Select(t => new Tax()
            {
                TaxId = t.TaxId,
                TaxRate = t.TaxRate,
                Name = t.Name,
                DisplaySeparately = t.DisplaySeparately,
                DisplayOrder = t.DsiplayOrder,
                DisplayName = t.DisplayName
            }).ToList();
        }

        /// <summary>
        /// Returns the first tax with that id, mapped to Tax, or null when none matches.
        /// </summary>
        public static Tax GetItemByTaxId(this List<Taxes> taxes, Guid taxId)
        {
            return taxes.Where(t => t.TaxId == taxId)
                    .Select(t => new Tax()
                    {
                        TaxId = t.TaxId,
                        TaxRate = t.TaxRate,
                        Name = t.Name,
                        DisplaySeparately = t.DisplaySeparately,
                        DisplayOrder = t.DsiplayOrder,
                        DisplayName = t.DisplayName
                    }).FirstOrDefault();
        }

        public static List<Renrotec.DAL.DTO.MenuItems.Tax> GetItemsByMenuItemId(this List<Taxes> taxes, Guid menuItemId)
        {
            // The Select is lazy, so the linked tax ids are read from the link records each time
            // Contains runs in the filter below.
            var menuItemTaxes = _cacheManager.CALSAVOJson.CacheData.MenuItemTaxes.GetItemsByMenuItemId(menuItemId).Select(mit => mit.TaxId);
            // Keeps only taxes linked to the menu item, in the order of the taxes list. For
            // example, with links to taxes A and C among A, B and C, the result is A then C. A
            // null DsiplayOrder becomes 0, and each tax gets a new EligibleMenuIds list built from
            // its MenuTaxes records.
            return taxes.Where(t => menuItemTaxes.Contains(t.TaxId))
                        .Select(t => new Renrotec.DAL.DTO.MenuItems.Tax()
                        {
                            TaxId = t.TaxId,
                            TaxRate = t.TaxRate,
                            Name = t.Name,
                            DisplaySeparately = t.DisplaySeparately,
                            DisplayOrder = t.DsiplayOrder ?? 0,
                            DisplayName = t.DisplayName,
                            EligibleMenuIds = _cacheManager.CALSAVOJson.CacheData.MenuTaxes.GetItemsByTaxId(t.TaxId).Select(mt => mt.MenuId).ToList()
                        })
                        .ToList();
        }

        /// <summary>
        /// Maps every tax to the MenuItems shape with the same rules as GetItemsByMenuItemId but
        /// without the menu item filter, so it runs one MenuTaxes lookup per tax.
        /// </summary>
        public static List<Renrotec.DAL.DTO.MenuItems.Tax> GetAllItems2(this List<Taxes> taxes)
        {
            return taxes.Select(t => new Renrotec.DAL.DTO.MenuItems.Tax()
                        {
                            TaxId = t.TaxId,
                            TaxRate = t.TaxRate,
                            Name = t.Name,
                            DisplaySeparately = t.DisplaySeparately,
                            DisplayOrder = t.DsiplayOrder ?? 0,
                            DisplayName = t.DisplayName,
                            EligibleMenuIds = _cacheManager.CALSAVOJson.CacheData.MenuTaxes.GetItemsByTaxId(t.TaxId).Select(mt => mt.MenuId).ToList()
                        })
                        .ToList();
        }
    }
}
