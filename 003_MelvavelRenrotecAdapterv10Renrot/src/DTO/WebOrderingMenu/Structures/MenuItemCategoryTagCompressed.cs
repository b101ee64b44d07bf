/*
 * Keeps only the tag id from MenuItemCategoryTag; an absent id reads as Guid.Empty.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategoryTagCompressed
	{
		[DataMemberAttribute()]
		public System.Guid MenuItemCategoryTagId
		{
			get; set;
		}
	}
}
