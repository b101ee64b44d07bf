/*
 * Wraps the PricingLevel array under the member name PricingLevel, as MenuItem uses it.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PricingLevels
	{
		[DataMemberAttribute()]
		public PricingLevel[] PricingLevel
		{
			get; set;
		}
	}
}
