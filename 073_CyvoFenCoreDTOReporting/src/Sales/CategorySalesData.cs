/*
 * Extends a category's sales figures with the business date and the list of ItemSale entries in
 * that category.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Sales
{
	[DataContract]
	public class CategorySalesData : CategorySalesDataPoint, ICategorySalesData
	{
		[DataMember]
		public DateTime BusinessDate { get; set; }

		[DataMember]
		public List<ItemSale> ItemSales { get; set; }

		/// <summary>
		/// The DataPoint base constructor runs first and sets Scale to 2, then ItemSales starts
		/// empty.
		/// </summary>
		public CategorySalesData()
		{
			ItemSales = new List<ItemSale>();
		}
	}
}
