/*
 * Has the same wrapper shape as MenuItemCategories but holds MenuItemCategorySemiCompressed
 * entries, under the same serialized member name, MenuItemCategory.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategoriesSemiCompressed
	{
		[DataMemberAttribute()]
		public MenuItemCategorySemiCompressed[] MenuItemCategory
		{
			get; set;
		}
	}
}
