/*
 * Serializes a user in reduced form, with only the user's key and full name marked as data
 * members.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration;
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class CollapsedUser
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string FullName { get; set; }

    }
}
