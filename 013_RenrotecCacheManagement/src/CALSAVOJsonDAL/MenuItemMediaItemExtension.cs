/*
 * Turns cached menu-item-to-media-item link rows from the CALSAVO models into DAL objects.
 * GetAllItems copies every row as it is. GetItemsByMenuItemId keeps only one menu item's rows and
 * adds media presentation details to each, read from the presentation-type list in the shared
 * CacheManager singleton. That list must already be loaded for those details to be filled.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class MenuItemMediaItemExtension
	{
		/// <summary>
		/// The CacheManager instance is captured once, when the type is initialised. Each enriching
		/// call still reads CacheData at that moment, so it sees whatever the cache holds then.
		/// </summary>
		private static readonly CacheManager _cacheManager = CacheManager.Instance;
        public static List<MenuItemMediaItem> GetAllItems(this List<MenuItemMediaItems> menuItemMediaItems)
        {
            // Copies the five link fields one-to-one and keeps the input order. An empty list
            // gives an empty list.
            return menuItemMediaItems.Select(mimi =>
                new MenuItemMediaItem()
                {
                    DisplayOrder = mimi.DisplayOrder,
                    MediaItemId = mimi.MediaItemId,
                    MediaItemPresentationTypeId = mimi.MediaItemPresentationTypeId,
                    MenuItemId = mimi.MenuItemId,
                    MenuItemMediaItemId = mimi.MenuItemMediaItemId
                }).ToList();
        }

        public static List<Renrotec.DAL.DTO.MediaLibrary.MenuItemMediaItem> GetItemsByMenuItemId(this List<MenuItemMediaItems> menuItemComponentServingOptions, Guid menuItemId)
        {
            // Each of the three presentation fields comes from its own lookup on the
            // presentation-type id. When no type matches, MediaDisplayTypeId falls back to
            // Guid.Empty, while MediaDisplayType and MediaPresentationType stay null.
            return menuItemComponentServingOptions.Where(micso => micso.MenuItemId == menuItemId)
                .Select(micso => new Renrotec.DAL.DTO.MediaLibrary.MenuItemMediaItem()
                {
                    DisplayOrder = micso.DisplayOrder,
                    MediaItemId = micso.MediaItemId,
                    MediaItemPresentationTypeId = micso.MediaItemPresentationTypeId,
                    MenuItemId = micso.MenuItemId,
                    MenuItemMediaItemId = micso.MenuItemMediaItemId,
                    MediaDisplayTypeId =
                        _cacheManager.CALSAVOJson.CacheData.MediaItemPresentationTypes.GetItemByMediaItemPresentationTypeId(
                            micso.MediaItemPresentationTypeId)?.MediaDisplayTypeId ?? Guid.Empty,
                    MediaDisplayType =
                        _cacheManager.CALSAVOJson.CacheData.MediaItemPresentationTypes.GetItemByMediaItemPresentationTypeId(
                            micso.MediaItemPresentationTypeId)?.MediaDisplayType,
                    MediaPresentationType =
                        _cacheManager.CALSAVOJson.CacheData.MediaItemPresentationTypes.GetItemByMediaItemPresentationTypeId2(
                            micso.MediaItemPresentationTypeId)?.Name
                }).ToList();
        }


    }
}
