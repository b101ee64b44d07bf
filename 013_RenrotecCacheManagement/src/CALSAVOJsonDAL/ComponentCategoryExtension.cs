/*
 * Builds component category models from cached records. The list method and one single-id method
 * give flat copies; the other single-id method gives a richer DTO whose media items, tag and
 * category rules are pulled from other cached tables through the shared cache manager. Nullable
 * counts, flags and tag ids are replaced with 0, false and Guid.Empty so the target fields are
 * non-null. Single-id lookups scan the list and return the first match or null.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
  public static class ComponentCategoryExtension
  {
    /// <summary>
    /// Captured when the class is first used; the nested lookups below read CacheData through it at
    /// call time.
    /// </summary>
    private static readonly CacheManager _cacheManager = CacheManager.Instance;
    #region Get items
    /// <summary>
    /// Example: a record with NumberOfPlacements null and IsSplittable null maps to 0 and false.
    /// </summary>
    public static List<Renrotec.DAL.ComponentCategory> GetAllItems(this List<ComponentCategories> componentCategories) =>
      componentCategories.Select(cc => new Renrotec.DAL.ComponentCategory
      {
        NumberOfPlacements = cc.NumberOfPlacements ?? default(int),
        Name = cc.Name,
        KitchenDisplayOrder = cc.KitchenDisplayOrder,
        IsSplittable = cc.IsSplittable ?? default(bool),
        DisplayOrder = cc.DisplayOrder,
        Description = cc.Description,
        BackgroundColor = cc.BackgroundColor,
        ComponentCategoryId = cc.ComponentCategoryId,
        ComponentCategoryTagId = cc.ComponentCategoryTagId ?? Guid.Empty,
        ComponentsDisplay = cc.ComponentsDisplay
      }).ToList();
    #endregion
    #region Get item/items by foreign key id
    /// <summary>
    /// FirstOrDefault stops at the first matching record, so the three nested lookups run only for
    /// that record; with no match the result is null and none of them run.
    /// </summary>
    public static Renrotec.DAL.DTO.MenuItems.ComponentCategory GetItemByComponentCategoryId(this List<ComponentCategories> componentCategories, Guid componentCategoryId) =>
      componentCategories.Where(cc => cc.ComponentCategoryId == componentCategoryId).Select(cc => new Renrotec.DAL.DTO.MenuItems.ComponentCategory
      {
        NumberOfPlacements = cc.NumberOfPlacements ?? default(int),
        Name = cc.Name,
        KitchenDisplayOrder = cc.KitchenDisplayOrder,
        IsSplittable = cc.IsSplittable ?? default(bool),
        DisplayOrder = cc.DisplayOrder,
        Description = cc.Description,
        BackgroundColor = cc.BackgroundColor,
        ComponentCategoryId = cc.ComponentCategoryId,
        ComponentCategoryMediaItems = _cacheManager.CALSAVOJson.CacheData.ComponentCategoryMediaItems.GetItemsByComponentCategoryId(cc.ComponentCategoryId),
        ComponentCategoryTag = _cacheManager.CALSAVOJson.CacheData.ComponentCategoryTags.GetItemByComponentCategoryTagId(cc.ComponentCategoryTagId ?? Guid.Empty),
        MenuItemComponentCategoryRules = _cacheManager.CALSAVOJson.CacheData.MenuItemComponentCategoryRules.GetItemsByComponentCategoryId(cc.ComponentCategoryId),
        ComponentsDisplay = cc.ComponentsDisplay,
      }).FirstOrDefault();
    /// <summary>
    /// Uses the same field mapping as the rich variant but makes no nested lookups and sets no tag
    /// id, so it touches no other cache table.
    /// </summary>
    public static Renrotec.DAL.ComponentCategory GetItemByComponentCategoryId2(this List<ComponentCategories> componentCategories, Guid componentCategoryId) =>
      componentCategories.Where(cc => cc.ComponentCategoryId == componentCategoryId).Select(cc => new Renrotec.DAL.ComponentCategory
      {
        NumberOfPlacements = cc.NumberOfPlacements ?? default(int),
        Name = cc.Name,
        KitchenDisplayOrder = cc.KitchenDisplayOrder,
        IsSplittable = cc.IsSplittable ?? default(bool),
        DisplayOrder = cc.DisplayOrder,
        Description = cc.Description,
        BackgroundColor = cc.BackgroundColor,
        ComponentCategoryId = cc.ComponentCategoryId,
        ComponentsDisplay = cc.ComponentsDisplay
      }).FirstOrDefault();
    #endregion
  }
}
