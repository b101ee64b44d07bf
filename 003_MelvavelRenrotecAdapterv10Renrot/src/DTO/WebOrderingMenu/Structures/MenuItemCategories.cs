/*
 * Wraps an array of MenuItemCategory, serialized under the singular member name MenuItemCategory,
 * after the property.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategories
	{
		[DataMemberAttribute()]
		public MenuItemCategory[] MenuItemCategory
		{
			get; set;
		}
	}
}
