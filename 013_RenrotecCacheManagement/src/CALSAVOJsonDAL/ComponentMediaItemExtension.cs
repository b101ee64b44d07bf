/*
 * Maps cached component media item records to DAL models. For a single component it maps them to
 * media library DTOs whose display type is reached through the cached media item presentation type
 * records.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
  public static class ComponentMediaItemExtension
  {
    private static readonly CacheManager _cacheManager = CacheManager.Instance;
    #region Get items
    /// <summary>
    /// Keeps the presentation type id; the DTO version replaces it with the display type that the
    /// presentation type points to.
    /// </summary>
    public static List<Renrotec.DAL.ComponentMediaItem> GetAllItems(this List<ComponentMediaItems> componentMediaItems) =>
      componentMediaItems.Select(cmi => new Renrotec.DAL.ComponentMediaItem
      {
        ComponentId = cmi.ComponentId,
        ComponentMediaItemId = cmi.ComponentMediaItemId,
        DisplayOrder = cmi.DisplayOrder,
        MediaItemId = cmi.MediaItemId,
        MediaItemPresentationTypeId = cmi.MediaItemPresentationTypeId
      }).ToList();
    #endregion
    #region Get item/items by foreign key id
    /// <summary>
    /// Each match makes two separate presentation type lookups. When none is found,
    /// MediaDisplayTypeId falls back to Guid.Empty through ?? and MediaDisplayType becomes null.
    /// Otherwise both values come from the first matching presentation type record.
    /// </summary>
    public static List<Renrotec.DAL.DTO.MediaLibrary.ComponentMediaItem> GetItemsByComponentId(this List<ComponentMediaItems> componentMediaItems, Guid componentId) =>
      componentMediaItems.Where(cmi => cmi.ComponentId == componentId).Select(cmi => new Renrotec.DAL.DTO.MediaLibrary.ComponentMediaItem
      {
        ComponentId = cmi.ComponentId,
        ComponentMediaItemId = cmi.ComponentMediaItemId,
        DisplayOrder = cmi.DisplayOrder,
        MediaItemId = cmi.MediaItemId,
        MediaDisplayTypeId = _cacheManager.CALSAVOJson.CacheData.MediaItemPresentationTypes.GetItemByMediaItemPresentationTypeId(cmi.MediaItemPresentationTypeId)?.MediaDisplayTypeId ?? Guid.Empty,
        MediaDisplayType = _cacheManager.CALSAVOJson.CacheData.MediaItemPresentationTypes.GetItemByMediaItemPresentationTypeId(cmi.MediaItemPresentationTypeId)?.MediaDisplayType
      }).ToList();
    #endregion
  }
}
