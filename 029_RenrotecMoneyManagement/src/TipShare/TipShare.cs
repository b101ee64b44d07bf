#region Using Directives
using System;
#endregion

namespace Renrotec.MoneyManagement.TipShare
{
	/// <summary>
	/// Represents the Tip share data 
	/// </summary>
	public class TipShare
	{
		/// <summary>
		/// Gets or sets the net sales.
		/// </summary>
		/// <value>The net sales.</value>
		public Decimal NetSales { get; set; }

		/// <summary>
		/// Gets or sets the gross sales.
		/// </summary>
		/// <value>The gross sales.</value>
		public Decimal GrossSales { get; set; }

		/// <summary>
		/// Gets or sets the qualifying sales.
		/// </summary>
		/// <value>The qualifying sales.</value>
		public Decimal QualifyingSales { get; set; }

		/// <summary>
		/// Gets or sets the tips paidout.
		/// </summary>
		/// <value>The tips paidout.</value>
		public Decimal TipsPaidout { get; set; }

		/// <summary>
		/// Gets or sets the TipShare amount.
		/// </summary>
		/// <value>The tip share amount.</value>
		public decimal TipShareAmount { get; set; }
	}
}
