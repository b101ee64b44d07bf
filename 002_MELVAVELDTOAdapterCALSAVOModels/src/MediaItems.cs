/*
 * Media item data contract; besides its own id, name and description it carries MediaTypeId, a
 * Guid sharing its name with the key property of the MediaTypes record.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-MediaItems.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class MediaItems
    {
        [DataMember]
        public Guid MediaItemId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid MediaTypeId { get; set; }
    }
}
