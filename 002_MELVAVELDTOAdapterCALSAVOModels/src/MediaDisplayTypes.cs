/*
 * Media display type record holding only a Guid id, a name and a description, each serialized as a
 * data member under its property name.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-MediaDisplayTypes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class MediaDisplayTypes
    {
        [DataMember]
        public Guid MediaDisplayTypeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
