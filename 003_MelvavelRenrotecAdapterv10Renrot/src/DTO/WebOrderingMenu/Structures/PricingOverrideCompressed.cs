/*
 * Keeps only the override id from PricingOverride, without its prices, adjustments or flags.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PricingOverrideCompressed
	{
		[DataMemberAttribute()]
		public System.Guid PricingOverrideId
		{
			get; set;
		}
	}
}
