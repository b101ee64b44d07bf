/*
 * Holds per-language text for one promo item: the PromoItemId and AccountLanguageId Guids link it
 * to an item and a language, while Name, Description, GeneralPromoText and ExternalUrl carry the
 * text.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PromoItemLocalizations
	{
		[DataMember()]
		public System.Guid PromoItemLocalizationId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid AccountLanguageId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid PromoItemId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Name
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Description
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String GeneralPromoText
		{
			
			get;
			set;
		}
				/// <summary>
				/// A string, not a Uri, so no URL parsing happens during serialization.
				/// </summary>
				[DataMember()]
		public System.String ExternalUrl
		{
			
			get;
			set;
		}
	}
}
