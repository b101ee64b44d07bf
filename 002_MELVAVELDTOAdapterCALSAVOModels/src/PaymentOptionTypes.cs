/*
 * Describes one payment option type: a Guid key, name and description texts, an EnumName string
 * with its EnumValue integer, and an integer ExternalCode.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PaymentOptionTypes
	{
		[DataMember()]
		public System.Guid PaymentOptionTypeId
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
				/// Unlike the nullable code on some sibling records, this one is an Int32, so
				/// absent input yields 0.
				/// </summary>
				[DataMember()]
		public System.Int32 ExternalCode
		{
			
			get;
			set;
		}
	}
}
