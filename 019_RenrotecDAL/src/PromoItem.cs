using System;
using System.Collections.Generic;

namespace Renrotec.DAL
{
	public class PromoItem
	{
		public PromoItem()
		{
			// Starts as an empty set, so PromoMediaItems is not null on a new item and media can
			// be added without a check.
			PromoMediaItems = new System.Collections.Generic.HashSet<PromoMediaItem>();
		}

		public System.Guid PromoItemId { get; set; } // PromoItemID (Primary key)
		public string Name { get; set; } // Name
		public string Description { get; set; } // Description
		/// <summary>
		/// Dates and times are held as four separate DateTime columns. Nothing here checks that a
		/// start precedes its end.
		/// </summary>
		public System.DateTime StartDate { get; set; } // StartDate
		public System.DateTime EndDate { get; set; } // EndDate
		public System.DateTime StartTime { get; set; } // StartTime
		public System.DateTime EndTime { get; set; } // EndTime
		public System.Guid PromoTypeId { get; set; } // PromoTypeID
		public System.Guid PromoDisplayEventTypeId { get; set; } // PromoDisplayEventTypeId
		/// <summary>
		/// DelaySeconds is a count of seconds with no range enforced here.
		/// </summary>
		public int DelaySeconds { get; set; } // DelaySeconds
		/// <summary>
		/// MenuItemId and MenuItemCategoryId are both optional, and nothing here requires exactly
		/// one of them to be set.
		/// </summary>
		public System.Guid? MenuItemId { get; set; }
		public System.Guid? MenuItemCategoryId { get; set; }
		public string ExternalUrl { get; set; } // ExternalUrl
		public string GeneralPromoText { get; set; } // GeneralPromoText

		// Reverse navigation

		/// <summary>
		/// Child PromoMediaItems where [PromoMediaItem].[PromoItemID] point to this entity (FK_PromoMediaItem_PromoItem)
		/// </summary>
		public virtual System.Collections.Generic.ICollection<PromoMediaItem> PromoMediaItems { get; set; } // PromoMediaItem.FK_PromoMediaItem_PromoItem

		// Foreign keys

		/// <summary>
		/// Parent MenuItem pointed by [PromoItem].([MenuItemId]) (User_Defined_Constraint)
		/// </summary>
		public virtual MenuItem MenuItem { get; set; } // User_Defined_Constraint

		/// <summary>
		/// Parent MenuItemCategory pointed by [PromoItem].([MenuItemCategoryId]) (User_Defined_Constraint)
		/// </summary>
		public virtual MenuItemCategory MenuItemCategory { get; set; } // User_Defined_Constraint

		/// <summary>
		/// Parent PromoDisplayEventType pointed by [PromoItem].([PromoDisplayEventTypeId]) (FK_PromoItem_PromoDisplayEventType)
		/// </summary>
		public virtual PromoDisplayEventType PromoDisplayEventType { get; set; } // FK_PromoItem_PromoDisplayEventType

		/// <summary>
		/// Parent PromoType pointed by [PromoItem].([PromoTypeID]) (FK_PromoItem_PromoType)
		/// </summary>
		public virtual PromoType PromoType { get; set; } // FK_PromoItem_PromoType
	}

}
