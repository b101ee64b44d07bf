/*
 * Holds the full MediaItem array for a menu item, serialized under the member name
 * MenuItemMediaItem.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemMediaItems
	{
		[DataMemberAttribute()]
		public MediaItem[] MenuItemMediaItem
		{
			get; set;
		}
	}
}
