/*
 * Converts cached component category tag records into DAL tag models, either the whole list at
 * once or as the single DTO for a given tag id.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
  public static class ComponentCategoryTagExtension
  {
    #region Get items
    public static List<Renrotec.DAL.ComponentCategoryTag> GetAllItems(this List<ComponentCategoryTags> componentCategoryTags) =>
      componentCategoryTags.Select(cct => new Renrotec.DAL.ComponentCategoryTag
      {
        ComponentCategoryTagId = cct.ComponentCategoryTagId,
        TagName = cct.TagName
      }).ToList();
    #endregion
    #region Get item/items by foreign key id
    /// <summary>
    /// Returns the first record whose id matches, or null when none does; the component category
    /// lookup passes its result straight into ComponentCategoryTag, so that field can be null.
    /// </summary>
    public static Renrotec.DAL.DTO.MenuItems.ComponentCategoryTag GetItemByComponentCategoryTagId(this List<ComponentCategoryTags> componentCategoryTags, Guid componentCategoryTagId) =>
      componentCategoryTags.Where(cct => cct.ComponentCategoryTagId == componentCategoryTagId).Select(cct => new Renrotec.DAL.DTO.MenuItems.ComponentCategoryTag
      {
        ComponentCategoryTagId = cct.ComponentCategoryTagId,
        TagName = cct.TagName
      }).FirstOrDefault();
    #endregion
  }
}
