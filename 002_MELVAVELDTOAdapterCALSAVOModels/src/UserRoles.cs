/*
 * A serializable link that joins a user to a role by Guid and has its own Guid key for the link.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract]
    [Serializable]
    public class UserRoles
    {
		[DataMember]
		public System.Guid UserRoleId { get; set; }

		[DataMember]
		public System.Guid UserId { get; set; }

		[DataMember]
		public System.Guid RoleId { get; set; }

		
    }
}
