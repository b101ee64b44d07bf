/*
 * Converts cached combo qualifier upcharge item records into two model shapes that share the same
 * three fields: one method covers the whole list and the other keeps only the items of one parent
 * upcharge. Neither method reads other cache tables, so each result depends only on the list it is
 * called on.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.Models.Upcharges;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
  public static class ComboQualifierUpchargeItemExtension
  {
    #region Get items
    /// <summary>
    /// Maps every record in list order into a new object; an empty source list gives an empty
    /// result.
    /// </summary>
    public static List<Renrotec.DAL.Models.Upcharges.ComboQualifierUpchargeItem> GetAllItems(this List<ComboQualifierUpchargeItems> comboQualifierUpchargeItems) =>
      comboQualifierUpchargeItems.Select(cqui => new Renrotec.DAL.Models.Upcharges.ComboQualifierUpchargeItem
      {
        ComboQualifierUpchargeId = cqui.ComboQualifierUpchargeId,
        ComboQualifierUpchargeItemId = cqui.ComboQualifierUpchargeItemId,
        MenuItemId = cqui.MenuItemId
      }).ToList();
    #endregion
    #region Get item/items by foreign key id
    /// <summary>
    /// Scans the whole list for matching parent ids; no match gives an empty list rather than null.
    /// </summary>
    public static List<Renrotec.DAL.DTO.Configuration.ComboQualifierUpchargeItem> GetItemsByComboQualifierUpchargeId(this List<ComboQualifierUpchargeItems> comboQualifierUpchargeItems, Guid comboQualifierUpchargeId) =>
      comboQualifierUpchargeItems.Where(cqui => cqui.ComboQualifierUpchargeId == comboQualifierUpchargeId).Select(cqui => new Renrotec.DAL.DTO.Configuration.ComboQualifierUpchargeItem
      {
        ComboQualifierUpchargeId = cqui.ComboQualifierUpchargeId,
        ComboQualifierUpchargeItemId = cqui.ComboQualifierUpchargeItemId,
        MenuItemId = cqui.MenuItemId
      }).ToList();
    #endregion
  }
}
