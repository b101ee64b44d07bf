/*
 * Holds one language's marketing message as a serializable record with no logic; all three members
 * go through the data contract.
 */
using System;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class ReceiptAccountSettingLocalizations
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid ReceiptAccountSettingLocalizationId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid AccountLanguageId
		{ get; set; }
		/// <summary>
		/// Null when unset; this type checks neither length nor content.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string MarketingMessage
		{ get; set; }
	}
}
