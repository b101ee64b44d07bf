/*
 * Copies each cached adapter serving-option-category localization into the data-layer localization
 * type, carrying the language id, name, description, category id and localization id for every
 * record. The category id goes into the property ServingoptionCategoryId.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class ServingOptionCategoryLocalizationExtension
	{
		public static List<Renrotec.DAL.Localization.ServingOptionCategoryLocalization> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.ServingOptionCategoryLocalizations> servingOptionCategoryLocalizations)
		{
			return servingOptionCategoryLocalizations.Select(socl => new Renrotec.DAL.Localization.ServingOptionCategoryLocalization()
			{	AccountLanguageId = socl.AccountLanguageId,
				Description = socl.Description,
				Name = socl.Name,
				ServingoptionCategoryId = socl.ServingOptionCategoryId,
				ServingOptionCategoryLocalizationId = socl.ServingOptionCategoryLocalizationId
			}).ToList();
		}
	}
}
