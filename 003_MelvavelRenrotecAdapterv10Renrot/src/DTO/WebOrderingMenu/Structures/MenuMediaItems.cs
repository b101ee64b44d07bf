/*
 * Holds full MediaItem entries, serialized under the member name MenuMediaItem.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuMediaItems
	{
		[DataMemberAttribute()]
		public MediaItem[] MenuMediaItem
		{
			get; set;
		}
	}
}
