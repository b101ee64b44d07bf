using System;

namespace Renrotec.DAL
{	
	/// <summary>
	/// Object representation of the `WebOrderingPaymentOption` table.	
	/// </summary>	
	public class WebOrderingPaymentOption
	{
		/// <summary>
		/// An empty constructor to build a WebOrderingPaymentOption.
		/// </summary>
		public WebOrderingPaymentOption()
		{

		}
		
		public System.Guid WebOrderingPaymentOptionId { get; set; } // WebOrderingPaymentOptionID (Primary key)
		
		public System.Guid SiteId { get; set; } // SiteID
		
		public System.Guid PaymentOptionId { get; set; } // PaymentOptionID
		
		/// <summary>
		/// Nothing here limits IsDefault to a single payment option per site. The row has its own
		/// key, so the key does not keep a site and option pair unique.
		/// </summary>
		public bool IsDefault { get; set; } // IsDefault
		
}
}
