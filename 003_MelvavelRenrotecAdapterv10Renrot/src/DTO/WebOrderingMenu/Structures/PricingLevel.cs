/*
 * Gives one price for a pricing level id at a given Layer. Price is a decimal and reads as 0 when
 * absent, as does Layer.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PricingLevel
	{
		[DataMemberAttribute()]
		public System.Guid PricingLevelId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public int Layer
		{
			get; set;
		}

		[DataMemberAttribute()]
		public decimal Price
		{
			get; set;
		}
	}
}
