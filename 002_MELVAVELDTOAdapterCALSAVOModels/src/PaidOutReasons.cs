/*
 * Holds a reason record with a Guid key, a name, an integer code, a second code kept as text, and
 * a flag.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PaidOutReasons
	{
		[DataMember()]
		public System.Guid PaidOutReasonId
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
		public System.Int32 ExternalCode
		{
			
			get;
			set;
		}
				/// <summary>
				/// Text, unlike ExternalCode, so it can hold null or non-numeric values.
				/// </summary>
				[DataMember()]
		public System.String ExternalCode2
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Boolean IsSystemGenerated
		{
			
			get;
			set;
		}
	}
}
