/*
 * Describes one status: a Guid key, name and description texts, an EnumName string with its
 * EnumValue integer, and an optional external code.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PaymentAuthorizationStatuses
	{
		[DataMember()]
		public System.Guid PaymentAuthorizationStatusId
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
		public System.String EnumName
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Int32 EnumValue
		{
			
			get;
			set;
		}
				/// <summary>
				/// Nullable here, unlike EnumValue, so an absent code stays null rather than
				/// becoming 0.
				/// </summary>
				[DataMember()]
		public Nullable<System.Int32> ExternalCode
		{
			
			get;
			set;
		}
	}
}
