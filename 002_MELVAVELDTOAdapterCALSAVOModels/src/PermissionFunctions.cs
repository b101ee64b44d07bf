/*
 * Joins a permission Guid to a function Guid under its own row Guid; none of the three is
 * nullable, so any that is unset becomes Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class PermissionFunctions
	{
		[DataMember()]
		public System.Guid PermissionFunctionId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid PermissionId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid FunctionId
		{
			
			get;
			set;
		}
	}
}
