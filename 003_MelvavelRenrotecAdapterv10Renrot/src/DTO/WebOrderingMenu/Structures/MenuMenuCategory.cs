/*
 * Attaches an IsFeatured flag to a MenuItemCategoryInfo, which carries the category id, order,
 * external code and item list.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuMenuCategory
	{
		[DataMemberAttribute()]
		public bool IsFeatured
		{
			get; set;
		}

		[DataMemberAttribute()]
		public MenuItemCategoryInfo MenuItemCategory
		{
			get; set;
		}
	}
}
