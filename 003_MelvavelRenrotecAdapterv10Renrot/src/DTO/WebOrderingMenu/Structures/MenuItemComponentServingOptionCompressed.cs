/*
 * Reduces a serving-option link to its id and nullable external code, dropping IsDefault, the
 * nested ServingOption and the price overrides.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemComponentServingOptionCompressed
	{
		[DataMemberAttribute()]
		public System.Guid ServingOptionId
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
