/*
 * Describes a price override by name and description, with three optional Double adjustments: a
 * percent, a dollar amount and a fixed price.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PricingOverrides
	{
		[DataMember()]
		public System.Guid PricingOverrideId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Name
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Description
		{
			
			get;
			set;
		}
				/// <summary>
				/// Each adjustment is nullable, so null (not given) stays distinct from 0 after
				/// serialization.
				/// </summary>
				[DataMember()]
		public Nullable<System.Double> PercentAdjustment
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Double> DollarAmountAdjustment
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Double> FixedPrice
		{
			
			get;
			set;
		}
	}
}
