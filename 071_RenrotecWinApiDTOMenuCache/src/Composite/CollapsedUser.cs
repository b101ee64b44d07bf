/*
 * Data-contract record pairing a user's Guid with a full name for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
    public class CollapsedUser
    {
        [DataMember]
        public System.Guid UserId { get; set; }
        [DataMember]
        public string FullName { get; set; }
    }
}
