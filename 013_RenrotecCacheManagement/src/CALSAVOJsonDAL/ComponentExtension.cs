/*
 * Turns cached component records into three shapes: flat DAL models, a list of DTOs for one menu
 * item, and a single component. The single component comes either as a DTO filled from other
 * cached tables (category, media, serving options, pricing data, rules) or as a DAL model holding
 * only a lean category. The menu item query goes through the menu item component junction records
 * to learn which component ids belong to the item. All nested data is read from CacheData on the
 * shared cache manager at call time, so results reflect whatever the cache holds at that moment.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
  public static class ComponentExtension
  {
    private static readonly CacheManager _cacheManager = CacheManager.Instance;
    #region Get items
    /// <summary>
    /// Maps every record without nested objects; an empty list gives an empty list.
    /// </summary>
    public static List<Renrotec.DAL.Component> GetAllItems(this List<Components> components) =>
      components.Select(c => new Renrotec.DAL.Component
      {
        ComponentCategoryId = c.ComponentCategoryId,
        ComponentId = c.ComponentId,
        Description = c.Description,
        DisplayOrder = c.DisplayOrder,
        ExternalCode = c.ExternalCode,
        IsActive = c.IsActive,
        KitchenDisplayOrder = c.KitchenDisplayOrder,
        Name = c.Name,
        PrepDescription = c.PrepDescription,
        PrepType = c.PrepType,
        CoverCount = c.CoverCount,
      }).ToList();
    #endregion
    #region Get item/items by foreign key id
    /// <summary>
    /// The result follows the order of the components list, not the junction order. A component
    /// linked several times still appears once, because the filter runs over components.
    /// </summary>
    public static List<Renrotec.DAL.DTO.MenuItems.Component> GetItemsByMenuItemId(this List<Components> components, Guid menuItemId) {
      // The Select is deferred, so each Contains call below walks the junction results again.
      var menuItemComponents = _cacheManager.CALSAVOJson.CacheData.MenuItemComponents.GetItemsByMenuItemId2(menuItemId).Select(mic => mic.ComponentId);
      return components.Where(c => menuItemComponents.Contains(c.ComponentId)).Select(c => new Renrotec.DAL.DTO.MenuItems.Component
      {
        ComponentCategoryId = c.ComponentCategoryId,
        ComponentId = c.ComponentId,
        Description = c.Description,
        DisplayOrder = c.DisplayOrder,
        ExternalCode = c.ExternalCode,
        IsActive = c.IsActive,
        KitchenDisplayOrder = c.KitchenDisplayOrder,
        Name = c.Name,
        PrepDescription = c.PrepDescription,
        PrepType = c.PrepType,
        CoverCount = c.CoverCount,
      }).ToList();
    }
    /// <summary>
    /// Only the first match is projected, so the eight nested lookups run for that one component;
    /// with no match the result is null. Rules are keyed by the component's category id, not its
    /// own id. The category is the rich DTO, which carries its own media, tag and rules.
    /// </summary>
    public static Renrotec.DAL.DTO.MenuItems.Component GetItemByComponentId(this List<Components> components, Guid componentId) =>
      components.Where(c => c.ComponentId == componentId).Select(c => new Renrotec.DAL.DTO.MenuItems.Component
      {
        ComponentCategoryId = c.ComponentCategoryId,
        ComponentId = c.ComponentId,
        Description = c.Description,
        DisplayOrder = c.DisplayOrder,
        ExternalCode = c.ExternalCode,
        IsActive = c.IsActive,
        KitchenDisplayOrder = c.KitchenDisplayOrder,
        Name = c.Name,
        PrepDescription = c.PrepDescription,
        PrepType = c.PrepType,
        ComponentCategory = _cacheManager.CALSAVOJson.CacheData.ComponentCategories.GetItemByComponentCategoryId(c.ComponentCategoryId),
        ComponentMediaItems = _cacheManager.CALSAVOJson.CacheData.ComponentMediaItems.GetItemsByComponentId(c.ComponentId),
        MenuItemComponentServingOptions = _cacheManager.CALSAVOJson.CacheData.MenuItemComponentServingOptions.GetItemsByComponentId(c.ComponentId),
        PricingLevelJunctions = _cacheManager.CALSAVOJson.CacheData.PricingLevelJunctions.GetItemsByComponentId(c.ComponentId),
        PricingLevels = _cacheManager.CALSAVOJson.CacheData.PricingLevels.GetItemsByComponentId(c.ComponentId),
        PricingOverrideJunctions = _cacheManager.CALSAVOJson.CacheData.PricingOverrideJunctions.GetItemsByComponentId(c.ComponentId),
        PricingOverrides = _cacheManager.CALSAVOJson.CacheData.PricingOverrides.GetItemsByComponentId(c.ComponentId),
        Rules = _cacheManager.CALSAVOJson.CacheData.Rules.GetItemsByComponentCategoryId(c.ComponentCategoryId),
        CoverCount = c.CoverCount,
      }).FirstOrDefault();
    /// <summary>
    /// Attaches the lean category from GetItemByComponentCategoryId2, so only one other table is
    /// read; the category is null when no category record matches.
    /// </summary>
    public static Renrotec.DAL.Component GetItemByComponentId2(this List<Components> components, Guid componentId) =>
      components.Where(c => c.ComponentId == componentId).Select(c => new Renrotec.DAL.Component
      {
        ComponentCategoryId = c.ComponentCategoryId,
        ComponentId = c.ComponentId,
        Description = c.Description,
        DisplayOrder = c.DisplayOrder,
        ExternalCode = c.ExternalCode,
        IsActive = c.IsActive,
        KitchenDisplayOrder = c.KitchenDisplayOrder,
        Name = c.Name,
        PrepDescription = c.PrepDescription,
        PrepType = c.PrepType,
        CoverCount = c.CoverCount,
        ComponentCategory = _cacheManager.CALSAVOJson.CacheData.ComponentCategories.GetItemByComponentCategoryId2(c.ComponentCategoryId)
      }).FirstOrDefault();
    #endregion
  }
}
