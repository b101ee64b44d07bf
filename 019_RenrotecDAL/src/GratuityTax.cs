using System;

namespace Renrotec.DAL
{	
	/// <summary>
	/// Object representation of the `GratuityTax` table.	
	/// </summary>	
	public class GratuityTax
	{
		/// <summary>
		/// An empty constructor to build a GratuityTax.
		/// </summary>
		public GratuityTax()
		{

		}
		/// <summary>
		/// GratuityId and TaxId together form the key.
		/// </summary>
		public System.Guid GratuityId { get; set; } // GratuityID (Primary key)
		public System.Guid TaxId { get; set; } // TaxID (Primary key)
}
}
