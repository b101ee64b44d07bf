/*
 * Holds one menu item's sales for a business date: category, name, price, count, display orders
 * for the item and its category, and a percentage.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Sales
{
	[Serializable]
	[DataContract]
	public class ItemSale : IItemSale
	{
		[DataMember]
		public DateTime BusinessDate { get; set; }

		[DataMember]
		public string ItemCategory { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public decimal Price { get; set; }

		/// <summary>
		/// Count is decimal, so fractional quantities are kept.
		/// </summary>
		[DataMember]
		public decimal Count { get; set; }

		/// <summary>
		/// The two display-order values let item and category ordering be reported separately.
		/// </summary>
		[DataMember]
		public int ItemDisplayOrder { get; set; }

		[DataMember]
		public int MenuItemCategoryDisplayOrder { get; set; }

		[DataMember]
		public decimal Percentage { get; set; }
	}
}
