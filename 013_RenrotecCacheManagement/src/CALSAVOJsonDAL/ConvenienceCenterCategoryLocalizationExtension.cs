/*
 * Maps cached ConvenienceCenterCategoryLocalizations models to
 * ConvenienceCenterCategoryLocalization objects, one per element and in input order, carrying the
 * language id, name, description, category id and localization id.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Localization;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ConvenienceCenterCategoryLocalizationExtension
    {
        public static List<ConvenienceCenterCategoryLocalization> GetAllItems(this List<ConvenienceCenterCategoryLocalizations> convenienceCenterCategoryLocalizations)
        {
            // Description is filled from the source's lower-case description member.
            return convenienceCenterCategoryLocalizations.Select(cccl => new ConvenienceCenterCategoryLocalization() { AccountLanguageId = cccl.AccountLanguageId, Description = cccl.description, Name = cccl.Name, ConvenienceCenterCategoryId = cccl.ConvenienceCenterCategoryId, ConvenienceCenterCategoryLocalizationId = cccl.ConvenienceCenterCategoryLocalizationId }).ToList();
        }
    }
}
