/*
 * Promo display event type record with an EnumName string and an int EnumValue, each a separate
 * data member, so renaming either property changes the serialized element name.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-PromoDisplayEventTypes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class PromoDisplayEventTypes
    {
        [DataMember]
        public Guid PromoDisplayEventTypeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string EnumName { get; set; }

        [DataMember]
        public int EnumValue { get; set; }
    }
}
