using System;

namespace Renrotec.DAL
{	
	/// <summary>
	/// Object representation of the `WebOrderingArea` table.	
	/// </summary>	
	public class WebOrderingArea
	{
		/// <summary>
		/// An empty constructor to build a WebOrderingArea.
		/// </summary>
		public WebOrderingArea()
		{

		}
		
		public System.Guid WebOrderingAreaId { get; set; } // WebOrderingAreaID (Primary key)
		
		public System.Guid SiteId { get; set; } // SiteID
		
		public System.Guid AreaId { get; set; } // AreaID
		
		/// <summary>
		/// Nothing here limits IsDefault to a single area per site.
		/// </summary>
		public bool IsDefault { get; set; } // IsDefault
		
}
}
