using System;
using System.Collections.Generic;

namespace Renrotec.DAL
{
	public class PromoDisplayEventType
	{
		public PromoDisplayEventType()
		{
			// Starts as an empty set, so PromoItems is not null on a new instance and items can be
			// added without a check.
			PromoItems = new System.Collections.Generic.HashSet<PromoItem>();
		}

		public System.Guid PromoDisplayEventTypeId { get; set; } // PromoDisplayEventTypeID (Primary key)
		public string Name { get; set; } // Name
		public string Description { get; set; } // Description
		/// <summary>
		/// EnumName and EnumValue are plain columns. Nothing here ties them to an actual enum.
		/// </summary>
		public string EnumName { get; set; } // EnumName
		public int EnumValue { get; set; } // EnumValue

		// Reverse navigation

		/// <summary>
		/// Child PromoItems where [PromoItem].[PromoDisplayEventTypeID] point to this entity (FK_PromoItem_PromoDisplayEventType)
		/// </summary>
		public virtual System.Collections.Generic.ICollection<PromoItem> PromoItems { get; set; } // PromoItem.FK_PromoItem_PromoDisplayEventType
	}

}
