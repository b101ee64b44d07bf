/*
 * Describes one order type: a Guid key, name and description texts, an EnumName string with its
 * EnumValue integer, and an integer ExternalCode.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class OrderTypes
	{
		[DataMember()]
		public System.Guid OrderTypeId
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
				/// <summary>
				/// Not nullable, so an absent code deserializes as 0.
				/// </summary>
				[DataMember()]
		public System.Int32 ExternalCode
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
	}
}
