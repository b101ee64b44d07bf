/*
 * Describes one program: a Guid key and texts, integer and text external codes, flags for
 * activation, reload and cashout support, optional payment option and adjustment reason Guids, and
 * three Enum-suffixed values held as strings.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class Programs
	{
		[DataMember()]
		public System.Guid ProgramId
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
				[DataMember()]
		public System.Int32 ExternalCode
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean ActivationSupported
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean ReloadSupported
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean CashoutSupported
		{
			
			get;
			set;
		}
				/// <summary>
				/// Nullable, so a program may carry no payment option; it has the same Guid type as
				/// PaymentOptions.PaymentOptionId.
				/// </summary>
				[DataMember()]
		public Nullable<System.Guid> PaymentOptionId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean IsActive
		{
			
			get;
			set;
		}
				/// <summary>
				/// Kept as a string rather than an enum type, so any text round-trips and
				/// comparisons are by text.
				/// </summary>
				[DataMember()]
		public System.String ProgramTypeEnum
		{
			
			get;
			set;
		}
				[DataMember()]
		public Nullable<System.Guid> AdjustmentReasonId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Type2Enum
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String ValueTypeEnum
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
				[DataMember()]
		public System.String ExternalCode2
		{
			
			get;
			set;
		}
	}
}
