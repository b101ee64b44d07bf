/*
 * Wraps MenuItemSemiCompressed entries under the same member name, MenuItem, that MenuItems uses.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemsSemiCompressed
	{
		[DataMemberAttribute()]
		public MenuItemSemiCompressed[] MenuItem
		{
			get; set;
		}
	}
}
