/*
 * Holds the MenuItemCategoryItem array that MenuItemCategoryInfo uses for a category's items; it
 * is null when the element is absent.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategoryItems
	{
		[DataMemberAttribute()]
		public MenuItemCategoryItem[] MenuItemCategoryItem
		{
			get; set;
		}
	}
}
