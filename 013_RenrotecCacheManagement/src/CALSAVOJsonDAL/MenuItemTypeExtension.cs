/*
 * Copies cached menu item type rows into DAL MenuItemType objects. It returns either all rows or
 * the one with a given id, and copies the same five fields either way without using the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class MenuItemTypeExtension
	{
		public static List<Renrotec.DAL.MenuItemType> GetAllItems(this List<MenuItemTypes> menuItemTypes)
		{
			return menuItemTypes.Select(mit =>
				new Renrotec.DAL.MenuItemType()
				{
					Description = mit.Description,
					EnumName = mit.EnumName,
					ExternalCode = mit.ExternalCode,
					MenuItemTypeId = mit.MenuItemTypeId,
					Name = mit.Name
				}).ToList();
		}

        /// <summary>
        /// The comparison uses lifted Guid? equality, so a null argument matches no row with a
        /// non-null id and then the method returns null. When ids repeat, FirstOrDefault takes the
        /// earliest row in list order.
        /// </summary>
        public static Renrotec.DAL.MenuItemType GetItemByMenuItemTypeId(this List<MenuItemTypes> menuItemTypes, Guid? menuItemTypeId)
        {
            return menuItemTypes.Where(mit => mit.MenuItemTypeId == menuItemTypeId)
                .Select(mit =>
                    new Renrotec.DAL.MenuItemType()
                    {
                        Description = mit.Description,
                        EnumName = mit.EnumName,
                        ExternalCode = mit.ExternalCode,
                        MenuItemTypeId = mit.MenuItemTypeId,
                        Name = mit.Name
                    }).FirstOrDefault();

        }
    }
}
