/*
 * Links a serving option by ServingOptionId, with a nullable external code, an IsDefault flag and
 * the full ServingOption object. It also holds its own PricingOverride array directly, not the
 * PricingOverrides wrapper that MenuItem uses.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class MenuItemComponentServingOption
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

		[DataMemberAttribute()]
		public bool IsDefault
		{
			get; set;
		}

		[DataMemberAttribute()]
		public ServingOption ServingOption
		{
			get; set;
		}

		[DataMemberAttribute()]
		public PricingOverride[] PricingOverrides
		{
			get; set;
		}
	}
}
