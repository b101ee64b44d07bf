/*
 * Wraps MenuSemiCompressed entries under the member name Menu, matching Menus and MenusInfo.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenusSemiCompressed
	{
		[DataMemberAttribute()]
		public MenuSemiCompressed[] Menu
		{
			get; set;
		}
	}
}
