/*
 * Maps an interface enum value to a media item id. Only those two are DataMembers; the id, name,
 * description and account id are left out.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    [DataContract]
    public class InterfaceMediaItem
    {
        public Guid InterfaceMediaItemId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public Guid MediaItemId { get; set; }
        public Guid AccountId { get; set; }
    }
}
