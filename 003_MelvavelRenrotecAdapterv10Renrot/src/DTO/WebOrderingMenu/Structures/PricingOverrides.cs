/*
 * Wraps the PricingOverride array that MenuItem uses, under the member name PricingOverride.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PricingOverrides
	{
		[DataMemberAttribute()]
		public PricingOverride[] PricingOverride
		{
			get; set;
		}
	}
}
