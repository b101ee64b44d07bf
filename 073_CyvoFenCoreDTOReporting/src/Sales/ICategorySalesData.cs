/*
 * Internal contract that adds a business date and a list of ItemSale entries to a category sales
 * data point.
 */
namespace CyvoFen.Core.DTO.Reporting.Sales
{
	using System;
	using System.Collections.Generic;
	using CyvoFen.Core.DTO.Reporting.Shared;

	internal interface ICategorySalesData : ICategorySalesDataPoint
	{

		DateTime BusinessDate { get; set; }
		
		List<ItemSale> ItemSales { get; set; }
	}
}
