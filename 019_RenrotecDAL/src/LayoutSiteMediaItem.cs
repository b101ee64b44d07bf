using System;

namespace Renrotec.DAL
{	
	/// <summary>
	/// Object representation of the `KioskSiteMediaItem` table.	
	/// </summary>	
	public class LayoutSiteMediaItem
	{	
		/// <summary>
		/// An empty constructor to build a LayoutSiteMediaItem.
		/// </summary>
		public LayoutSiteMediaItem()
		{

		}
		
		public System.Guid LayoutSiteMediaItemId { get; set; } // KioskSiteMediaItemID (Primary key)
		
		public System.Guid SiteId { get; set; } // SiteID
		
		public System.Guid MediaItemId { get; set; } // MediaItemID
		
		/// <summary>
		/// Nothing here keeps DisplayOrder unique within a site, so ties are left to whoever sorts.
		/// </summary>
		public int DisplayOrder { get; set; } // DisplayOrder
		
}
}
