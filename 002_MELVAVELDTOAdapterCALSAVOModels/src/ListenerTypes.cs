/*
 * Listener type record with a Guid id, a name and a description, all three marked [DataMember] so
 * DataContractSerializer carries each of them.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ListenerTypes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ListenerTypes
    {
        [DataMember]
        public Guid ListenerTypeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
