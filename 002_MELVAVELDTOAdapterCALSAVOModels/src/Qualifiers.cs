/*
 * Holds a qualifier's requirements: a name, a required item quantity, an optional Decimal dollar
 * amount, a combo flag and an optional qualification-only flag.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class Qualifiers
	{
		[DataMember()]
		public System.Guid QualifierId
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
		public System.Int32 OrderItemQuantityRequired
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Decimal> OrderItemDollarAmountRequired
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean HasCombo
		{
			
			get;
			set;
		}
				/// <summary>
				/// A nullable bool, so three states survive serialization: true, false and not
				/// given.
				/// </summary>
				[DataMember()]
		public Nullable<System.Boolean> IsForQualificationOnly
		{
			
			get;
			set;
		}
	}
}
