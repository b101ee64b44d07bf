/*
 * Public contract for one item's sales on a business date: its category, name, price, decimal
 * count, percentage, and display orders for the item and its menu category.
 */
namespace CyvoFen.Core.DTO.Reporting.Sales
{
	using System;

	public interface IItemSale
	{
		DateTime BusinessDate { get; set; }

		string ItemCategory { get; set; }
		
		string Name { get; set; }
		
		decimal Price { get; set; }

		decimal Count { get; set; }
		
		int ItemDisplayOrder { get; set; }
		
		int MenuItemCategoryDisplayOrder { get; set; }
		
		decimal Percentage { get; set; }
	}
}
