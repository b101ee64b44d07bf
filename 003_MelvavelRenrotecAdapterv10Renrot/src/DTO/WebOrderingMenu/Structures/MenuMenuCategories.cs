/*
 * Wraps an array of MenuMenuCategory, each flagging a category as featured and placing it through
 * MenuItemCategoryInfo.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuMenuCategories
	{
		[DataMemberAttribute()]
		public MenuMenuCategory[] MenuMenuCategory
		{
			get; set;
		}
	}
}
