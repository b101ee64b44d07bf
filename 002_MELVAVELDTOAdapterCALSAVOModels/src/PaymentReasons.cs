/*
 * Holds only a Guid key and a description text, serialized under those property names.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PaymentReasons
	{
		[DataMember()]
		public System.Guid PaymentReasonId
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
	}
}
