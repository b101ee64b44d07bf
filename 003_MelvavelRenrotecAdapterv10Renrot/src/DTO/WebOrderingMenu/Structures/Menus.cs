/*
 * Wraps a Menu array, serialized under the singular member name Menu.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class Menus
	{
		[DataMemberAttribute()]
		public Menu[] Menu
		{
			get; set;
		}
	}
}
