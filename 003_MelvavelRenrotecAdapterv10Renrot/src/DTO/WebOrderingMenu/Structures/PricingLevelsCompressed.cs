/*
 * Wraps PricingLevelCompressed entries under the same member name, PricingLevel, as
 * MenuItemSemiCompressed uses it.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PricingLevelsCompressed
	{
		[DataMemberAttribute()]
		public PricingLevelCompressed[] PricingLevel
		{
			get; set;
		}
	}
}
