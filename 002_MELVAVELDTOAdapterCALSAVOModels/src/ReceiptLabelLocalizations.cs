/*
 * Pairs a localized string with a string AppId and a language Guid in a serializable record with
 * no logic.
 */
using System;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class ReceiptLabelLocalizations
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid ReceiptLabelLocalizationId
		{ get; set; }
		/// <summary>
		/// Held as text, unlike the Guid keys, so no format is enforced on it.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string AppId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Localization
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid AccountLanguageId
		{ get; set; }
	}
}
