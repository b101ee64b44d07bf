/*
 * Maps cached component category media item records to DAL models. For a single category it maps
 * them to media library DTOs that also carry the display type name, looked up in the cached media
 * display types.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
  public static class ComponentCategoryMediaItemExtension
  {
    private static readonly CacheManager _cacheManager = CacheManager.Instance;
    #region Get items
    /// <summary>
    /// Keeps the display type only as its id, so no other table is read.
    /// </summary>
    public static List<Renrotec.DAL.ComponentCategoryMediaItem> GetAllItems(this List<ComponentCategoryMediaItems> componentCategoryMediaItem) =>
      componentCategoryMediaItem.Select(ccmi => new Renrotec.DAL.ComponentCategoryMediaItem
      {
        ComponentCategoryId = ccmi.ComponentCategoryId,
        ComponentCategoryMediaItemId = ccmi.ComponentCategoryMediaItemId,
        DisplayOrder = ccmi.DisplayOrder,
        MediaDisplayTypeId = ccmi.MediaDisplayTypeId,
        MediaItemId = ccmi.MediaItemId
      }).ToList();
    #endregion
    #region Get item/items by foreign key id
    /// <summary>
    /// Filters by category with a full scan. For each match the display type is resolved by id, and
    /// the null-conditional leaves MediaDisplayType null when no type is found instead of throwing.
    /// One display type lookup runs per returned item.
    /// </summary>
    public static List<Renrotec.DAL.DTO.MediaLibrary.ComponentCategoryMediaItem> GetItemsByComponentCategoryId(this List<ComponentCategoryMediaItems> componentCategoryMediaItem, Guid componentCategoryId) =>
      componentCategoryMediaItem.Where(ccmi => ccmi.ComponentCategoryId == componentCategoryId).Select(ccmi => new Renrotec.DAL.DTO.MediaLibrary.ComponentCategoryMediaItem
      {
        ComponentCategoryId = ccmi.ComponentCategoryId,
        ComponentCategoryMediaItemId = ccmi.ComponentCategoryMediaItemId,
        DisplayOrder = ccmi.DisplayOrder,
        MediaDisplayTypeId = ccmi.MediaDisplayTypeId,
        MediaItemId = ccmi.MediaItemId,
        MediaDisplayType = _cacheManager.CALSAVOJson.CacheData.MediaDisplayTypes.GetItemByMediaDisplayTypeId(ccmi.MediaDisplayTypeId)?.Name
      }).ToList();
    #endregion
  }
}
