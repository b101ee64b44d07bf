/*
 * Reporting data point for one sales category, identified by a Guid, with a percentage and net
 * sales.
 */
namespace CyvoFen.Core.DTO.Reporting.Sales
{
	using System;
	using CyvoFen.Core.DTO.Reporting.Shared;

	public interface ICategorySalesDataPoint : IDataPoint
	{
		Guid CategoryId { get; set; }

		decimal Percentage { get; set; }

		decimal NetSales { get; set; }

	}
}
