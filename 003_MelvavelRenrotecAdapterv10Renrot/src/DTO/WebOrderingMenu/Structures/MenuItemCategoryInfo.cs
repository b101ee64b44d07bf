/*
 * Places a category within a menu by its id, external code and DisplayOrder. It lists the
 * category's entries through MenuItemCategoryItems, each pointing to a MenuItemInfo with its own
 * order.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategoryInfo
	{
		[DataMemberAttribute()]
		public int DisplayOrder
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid MenuItemCategoryId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Nullable<int> ExternalCode
		{
			get; set;
		}

		[DataMemberAttribute()]
		public MenuItemCategoryItems MenuItemCategoryItems
		{
			get; set;
		}
	}
}
