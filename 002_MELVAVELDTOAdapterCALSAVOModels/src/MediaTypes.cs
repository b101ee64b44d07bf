/*
 * Media type record: a Guid MediaTypeId, a Name and a Description, all data members; MediaItems
 * holds a property of the same name and type.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-MediaTypes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class MediaTypes
    {
        [DataMember]
        public Guid MediaTypeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
