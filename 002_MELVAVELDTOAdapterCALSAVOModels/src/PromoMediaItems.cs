/*
 * Links a promo item to a media item with a presentation type Guid, keyed by its own Guid; it has
 * the same shape as MenuMediaItems without the display order.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PromoMediaItems
	{
		[DataMember()]
		public System.Guid PromoMediaItemId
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
		public System.Guid MediaItemId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid MediaItemPresentationTypeId
		{
			
			get;
			set;
		}
	}
}
