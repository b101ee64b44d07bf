/*
 * Describes one price override by id, name and description, with a fixed price, optional dollar
 * and percent adjustments, an optional adjustment reason id and two flags.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	[DataContractAttribute()]
	public partial class PricingOverride
	{
		[DataMemberAttribute()]
		public System.Guid PricingOverrideId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Nullable<System.Guid> AdjustmentReasonId
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Description
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Nullable<double> DollarAmountAdjustment
		{
			get; set;
		}

		/// <summary>
		/// This is a non-nullable float while the adjustments are nullable doubles, so an absent
		/// FixedPrice reads as 0 but an absent adjustment stays null.
		/// </summary>
		[DataMemberAttribute()]
		public float FixedPrice
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsAppliedAsAdjustment
		{
			get; set;
		}

		[DataMemberAttribute()]
		public bool IsSystemGenerated
		{
			get; set;
		}

		[DataMemberAttribute()]
		public string Name
		{
			get; set;
		}

		[DataMemberAttribute()]
		public System.Nullable<double> PercentAdjustment
		{
			get; set;
		}
	}
}
