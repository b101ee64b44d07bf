/*
 * A serializable link that joins a user to a permission by Guid and has its own Guid key for the
 * link.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract]
    [Serializable]
    public class UserPermissions
    {
		[DataMember]
		public System.Guid UserPermissionId { get; set; }

		[DataMember]
		public System.Guid UserId { get; set; }

		[DataMember]
		public System.Guid PermissionId { get; set; }

		
    }
}
