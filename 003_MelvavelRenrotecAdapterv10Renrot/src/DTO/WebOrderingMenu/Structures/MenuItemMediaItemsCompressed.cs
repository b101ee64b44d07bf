/*
 * Has the same shape as MenuItemMediaItems, holding MediaItemCompressed entries under the same
 * member name, MenuItemMediaItem.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemMediaItemsCompressed
	{
		[DataMemberAttribute()]
		public MediaItemCompressed[] MenuItemMediaItem
		{
			get; set;
		}
	}
}
