/*
 * Wraps PricingOverrideCompressed entries under the same member name, PricingOverride, for
 * MenuItemSemiCompressed.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PricingOverridesCompressed
	{
		[DataMemberAttribute()]
		public PricingOverrideCompressed[] PricingOverride
		{
			get; set;
		}
	}
}
