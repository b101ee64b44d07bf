/*
 * Promo type data contract with the same shape as the promo display event type record: Guid id,
 * name, description, EnumName and EnumValue, serialized alphabetically because no member has an
 * Order.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-PromoTypes.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class PromoTypes
    {
        [DataMember]
        public Guid PromoTypeId { get; set; }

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
