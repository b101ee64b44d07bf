/*
 * Extends DataPoint with sales figures for one category: its Guid, a percentage, net sales, comps,
 * discounts, voids and a net percentage.
 */
using CyvoFen.Core.DTO.Reporting.Shared;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Sales
{
	[DataContract]
	public class CategorySalesDataPoint : DataPoint, ICategorySalesDataPoint
	{
		[DataMember]
		public Guid CategoryId { get; set; }

		[DataMember]
		public decimal Percentage { get; set; }

		[DataMember]
		public decimal NetSales { get; set; }

		[DataMember]
		public decimal Comps { get; set; }

		[DataMember]
		public decimal Discounts { get; set; }

		[DataMember]
		public decimal Voids { get; set; }

		/// <summary>
		/// Two percentages are stored side by side; nothing here computes either from the amounts.
		/// </summary>
		[DataMember]
		public decimal NetPercentage { get; set; }
	}
}
