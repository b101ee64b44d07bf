/*
 * Keeps only the pricing level id from PricingLevel, dropping its Layer and Price.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PricingLevelCompressed
	{
		[DataMemberAttribute()]
		public System.Guid PricingLevelId
		{
			get; set;
		}
	}
}
