/*
 * Event-type record as a data contract; Topic_TopicId is a non-nullable Guid, so no instance holds
 * a null topic, and its underscore appears unchanged in the serialized name.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-EventTypes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class EventTypes
    {
        [DataMember]
        public Guid EventTypeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid Topic_TopicId { get; set; }
    }
}
