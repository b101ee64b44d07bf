/*
 * Groups the localized text fields for one language into a single data-contract record with no
 * behavior of its own. Each property is serialized under its own name, so renaming one changes the
 * contract the other side sees. The numbered message and footer slots are separate strings:
 * nothing ties them together or requires them to be filled in order.
 */
using System;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class ReceiptSiteSettingLocalizations
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid ReceiptSiteSettingLocalizationId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid AccountLanguageId
		{ get; set; }
		/// <summary>
		/// Like every string here, it stays null when not assigned and is still written out,
		/// because EmitDefaultValue keeps its default.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string CardHolderPayAgreement
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string MarketingMessage1
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string MarketingMessage2
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string MarketingMessage3
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string MarketingMessage4
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string GiftCardReceiptFooter
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string ReceiptFooter
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string EmailReceiptSubject
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SuggestedGratuityDisplayName
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string FooterMessage1
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string FooterMessage2
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string FooterMessage3
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string FooterMessage4
		{ get; set; }
	}
}
