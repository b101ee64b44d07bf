/*
 * Joins a program Guid to a qualifier Guid under its own Guid key; all three default to Guid.Empty
 * when absent.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class ProgramQualifiers
	{
		[DataMember()]
		public System.Guid ProgramQualifierId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid ProgramId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid QualifierId
		{
			
			get;
			set;
		}
	}
}
