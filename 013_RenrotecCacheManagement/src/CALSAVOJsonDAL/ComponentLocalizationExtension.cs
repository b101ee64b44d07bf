/*
 * Copies each cached component localization record into the DAL localization model in the same
 * order, one output per input, keeping its language id, name and description; nothing is filtered
 * or looked up.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
  public static class ComponentLocalizationExtension
  {
    #region Get items
    public static List<Renrotec.DAL.Localization.ComponentLocalization> GetAllItems(this List<ComponentLocalizations> componentLocalizations) =>
      componentLocalizations.Select(cl => new Renrotec.DAL.Localization.ComponentLocalization
      {
        AccountLanguageId = cl.AccountLanguageId,
        Description = cl.Description,
        Name = cl.Name,
        ComponentId = cl.ComponentId,
        ComponentLocalizationId = cl.ComponentLocalizationId
      }).ToList();
    #endregion
  }
}
