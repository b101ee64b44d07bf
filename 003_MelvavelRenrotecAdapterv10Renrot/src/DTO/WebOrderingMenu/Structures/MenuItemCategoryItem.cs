/*
 * Wraps a single MenuItemInfo, the item id and display order, as one entry of
 * MenuItemCategoryItems.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategoryItem
	{
		[DataMemberAttribute()]
		public MenuItemInfo MenuItem
		{
			get; set;
		}
	}
}
