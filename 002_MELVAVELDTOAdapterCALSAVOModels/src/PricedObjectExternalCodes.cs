/*
 * Wraps a single integer ExternalCode as its only serialized member.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PricedObjectExternalCodes
	{
		[DataMember()]
		public System.Int32 ExternalCode
		{
			
			get;
			set;
		}
	}
}
