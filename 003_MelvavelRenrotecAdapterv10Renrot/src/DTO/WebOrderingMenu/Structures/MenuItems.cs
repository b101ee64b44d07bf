/*
 * Wraps the full MenuItem array, serialized under the singular member name MenuItem.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItems
	{
		[DataMemberAttribute()]
		public MenuItem[] MenuItem
		{
			get; set;
		}
	}
}
