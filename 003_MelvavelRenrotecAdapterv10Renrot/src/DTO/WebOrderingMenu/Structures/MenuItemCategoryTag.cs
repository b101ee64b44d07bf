/*
 * Pairs a category tag id with its TagName; the compressed form drops TagName and keeps only the
 * id.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategoryTag
	{
		[DataMemberAttribute()]
		public System.Guid MenuItemCategoryTagId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string TagName
		{
			get; set;
		}
	}
}
