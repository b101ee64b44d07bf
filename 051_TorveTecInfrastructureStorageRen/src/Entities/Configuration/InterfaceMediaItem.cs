/*
 * Maps an EnumValue to a MediaItemId key. DataContract serialization writes just those two
 * members, dropping the record's own key, Name and Description.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    [Serializable]
    [DataContract]
    public class InterfaceMediaItem : Entity
    {
        public Guid InterfaceMediaItemId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        [DataMember]
        public int EnumValue { get; set; }
        [DataMember]
        public Guid MediaItemId { get; set; }
    }
}
