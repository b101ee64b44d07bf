using System;

namespace Renrotec.DAL
{
	public class PromoMediaItem
	{
		#region columns

		/// <summary>
		/// A join row between a PromoItem and a media item that also carries a presentation type.
		/// Only PromoItem and MediaItemPresentationType have navigation properties.
		/// </summary>
		public System.Guid PromoMediaItemId { get; set; } // PromoMediaItemID (Primary key)
		public System.Guid PromoItemId { get; set; } // PromoItemID
		public System.Guid MediaItemId { get; set; } // MediaItemId
		public System.Guid MediaItemPresentationTypeId { get; set; } // MediaItemPresentationTypeID

		// Foreign keys

		/// <summary>
		/// Parent MediaItemPresentationType pointed by [PromoMediaItem].([MediaItemPresentationTypeID]) (FK_PromoMediaItem_MediaItemPresentationType)
		/// </summary>
		public virtual MediaItemPresentationType MediaItemPresentationType { get; set; } // FK_PromoMediaItem_MediaItemPresentationType

		/// <summary>
		/// Parent PromoItem pointed by [PromoMediaItem].([PromoItemID]) (FK_PromoMediaItem_PromoItem)
		/// </summary>
		public virtual PromoItem PromoItem { get; set; } // FK_PromoMediaItem_PromoItem

		#endregion
	}

}
