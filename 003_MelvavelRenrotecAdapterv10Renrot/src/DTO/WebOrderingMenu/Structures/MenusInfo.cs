/*
 * Wraps MenuInfo entries under the member name Menu, the same name Menus uses.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenusInfo
	{
		[DataMemberAttribute()]
		public MenuInfo[] Menu
		{
			get; set;
		}
	}
}
