using System;

namespace Renrotec.DAL
{	
	/// <summary>
	/// Object representation of the `Kiosk_Site_Setting` table.	
	/// </summary>	
	public class LayoutSiteSetting
	{
		/// <summary>
		/// An empty constructor to build a LayoutSiteSetting.
		/// </summary>
		public LayoutSiteSetting()
		{
		}
		/// <summary>
		/// SiteId alone is the key, so there is at most one setting row per site.
		/// </summary>
		public System.Guid SiteId { get; set; } // SiteID (Primary key)
		public bool DefaultToLocationKeypad { get; set; } // DefaultToLocationKeypad
}
}
