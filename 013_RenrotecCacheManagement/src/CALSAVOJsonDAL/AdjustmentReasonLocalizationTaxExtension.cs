/*
 * Converts downloaded adjustment reason localization records into localization objects, one per
 * record in input order, carrying the language id and reason id that tie a translated name and
 * description to a reason.
 */
namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL.Localization;

    public static class AdjustmentReasonLocalizationTaxExtension
    {
        /// <summary>Get all items</summary>
        /// <param name="adjustmentReasonLocalizations"></param>
        /// <returns>List of AdjustmentReasonLocalization</returns>
        public static List<AdjustmentReasonLocalization> GetAllItems(this List<AdjustmentReasonLocalizations> adjustmentReasonLocalizations)
        {
            // Copies the ids, name and description field by field; an empty input gives an empty
            // list, and no filtering by language is done here.
            return adjustmentReasonLocalizations.Select(arl => new AdjustmentReasonLocalization()
            {
                AccountLanguageId = arl.AccountLanguageId,
                AdjustmentReasonId = arl.AdjustmentReasonId,
                AdjustmentReasonLocalizationId = arl.AdjustmentReasonLocalizationId,
                Description = arl.Description,
                Name = arl.Name,
            }).ToList();
        }


    }
}
