/*
 * Copies a list of receipt-site localization records from the adapter model into the data-layer
 * localization type, one output per input and in the same order. Every field is copied unchanged,
 * and nothing is looked up in the cache here.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class ReceiptSiteSettingLocalizationExtension
	{
		public static List<Renrotec.DAL.Localization.ReceiptSiteSettingLocalization> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.ReceiptSiteSettingLocalizations> receiptSiteSettingLocalizations)
		{
			// ToList builds a new list right away, so later additions to the input list do not
			// appear in the result; an empty input gives an empty list.
			return receiptSiteSettingLocalizations.Select(rssl => new Renrotec.DAL.Localization.ReceiptSiteSettingLocalization()
			{	AccountLanguageId = rssl.AccountLanguageId,
				CardHolderPayAgreement = rssl.CardHolderPayAgreement,
				EmailReceiptSubject = rssl.EmailReceiptSubject,
				GiftCardReceiptFooter = rssl.GiftCardReceiptFooter,
				MarketingMessage1 = rssl.MarketingMessage1,
				MarketingMessage2 = rssl.MarketingMessage2,
				MarketingMessage3 = rssl.MarketingMessage3,
				MarketingMessage4 = rssl.MarketingMessage4,
				ReceiptFooter = rssl.ReceiptFooter,
				ReceiptSiteSettingLocalizationId = rssl.ReceiptSiteSettingLocalizationId,
				SuggestedGratuityDisplayName = rssl.SuggestedGratuityDisplayName
			}).ToList();
		}
	}
}
