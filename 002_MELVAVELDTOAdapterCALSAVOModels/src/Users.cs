/*
 * A serializable user record with a Guid key, several name fields, a disabled flag and
 * login-related strings.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [DataContract]
    [Serializable]
    public class Users
    {
		[DataMember]
		public System.Guid UserId { get; set; }

		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string UserName2 { get; set; }

		[DataMember]
		public string NickName { get; set; }

		[DataMember]
		public string FullName { get; set; }

		[DataMember]
		public bool Disabled { get; set; }

		[DataMember]
		public string KeyCode { get; set; }

		/// <summary>
		/// This is nullable, so a user without this code serializes it as nil rather than zero.
		/// </summary>
		[DataMember]
		public Nullable<int> ExternalCode { get; set; }

		[DataMember]
		public string Password { get; set; }

		
    }
}
