/*
 * Projects cached menu media item rows into Renrotec.DAL.MenuMediaItem objects, which the using
 * alias pins the short name to. It copies the five link fields in input order and does not use the
 * cache. An empty list gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using MenuMediaItem = Renrotec.DAL.MenuMediaItem;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class MenuMediaItemExtension
	{
        public static List<MenuMediaItem> GetAllItems(this List<MenuMediaItems> menuMediaItems)
        {
            return menuMediaItems.Select(mmi =>
                new MenuMediaItem()
                {
                    DisplayOrder = mmi.DisplayOrder,
                    MediaItemId = mmi.MediaItemId,
                    MediaItemPresentationTypeId = mmi.MediaItemPresentationTypeId,
                    MenuId = mmi.MenuId,
                    MenuMediaItemId = mmi.MenuMediaItemId
                }).ToList();
        }




    }
}
