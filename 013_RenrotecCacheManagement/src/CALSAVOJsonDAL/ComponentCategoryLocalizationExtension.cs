/*
 * Copies each cached component category localization record into the DAL localization model field
 * for field, keeping list order and each record's language id, name and description; nothing is
 * filtered or looked up.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
  public static class ComponentCategoryLocalizationExtension
  {
    #region Get items
    public static List<Renrotec.DAL.Localization.ComponentCategoryLocalization> GetAllItems(this List<ComponentCategoryLocalizations> componentCategoryLocalizations) =>
      componentCategoryLocalizations.Select(ccl => new Renrotec.DAL.Localization.ComponentCategoryLocalization
      {
        AccountLanguageId = ccl.AccountLanguageId,
        Description = ccl.Description,
        Name = ccl.Name,
        ComponentCategoryId = ccl.ComponentCategoryId,
        ComponentCategoryLocalizationId = ccl.ComponentCategoryLocalizationId
      }).ToList();
    #endregion
  }
}
