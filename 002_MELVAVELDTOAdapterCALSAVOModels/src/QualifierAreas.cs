/*
 * Joins a qualifier Guid to an area Guid; unlike most sibling records, its key is simply named Id.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class QualifierAreas
	{
		[DataMember()]
		public System.Guid Id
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
				[DataMember()]
		public System.Guid AreaId
		{
			
			get;
			set;
		}
	}
}
