/*
 * Records one pairing of a RoleId with a PermissionId under its own RolePermissionId; this type
 * does not stop the same pair from appearing twice.
 */
using System;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class RolePermissions
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid RolePermissionId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid RoleId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid PermissionId
		{ get; set; }
	}
}
