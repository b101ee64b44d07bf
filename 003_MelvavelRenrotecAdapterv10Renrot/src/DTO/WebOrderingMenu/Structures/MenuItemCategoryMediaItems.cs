/*
 * Holds full MediaItem entries for a category, serialized under the member name
 * MenuItemCategoryMediaItem.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategoryMediaItems
	{
		[DataMemberAttribute()]
		public MediaItem[] MenuItemCategoryMediaItem
		{
			get; set;
		}
	}
}
