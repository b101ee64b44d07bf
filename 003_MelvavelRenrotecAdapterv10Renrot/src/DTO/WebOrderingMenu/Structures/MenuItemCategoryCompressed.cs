/*
 * Reduces a category to its id and optional external code. ExternalCode is null when absent, while
 * a missing id reads as Guid.Empty.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemCategoryCompressed
	{
		[DataMemberAttribute()]
		public System.Guid MenuItemCategoryId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Nullable<int> ExternalCode
		{
			get; set;
		}
	}
}
