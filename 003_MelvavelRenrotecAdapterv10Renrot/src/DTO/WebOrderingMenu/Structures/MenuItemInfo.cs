/*
 * Pairs a menu item id with its DisplayOrder; an absent order reads as 0 and an absent id as
 * Guid.Empty.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemInfo
	{
		[DataMemberAttribute()]
		public int DisplayOrder
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Guid MenuItemId
		{
			get; set;
		}
	}
}
