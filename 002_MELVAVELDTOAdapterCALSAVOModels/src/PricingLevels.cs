/*
 * Pricing level data contract; Layer is a short, so values outside -32768 to 32767 fail to
 * deserialize, and Price is a double, holding a binary floating-point number.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-PricingLevels.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class PricingLevels
    {
        [DataMember]
        public Guid PricingLevelId { get; set; }

        [DataMember]
        public short Layer { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double Price { get; set; }
    }
}
