/*
 * Describes a scale on a serial COM port, with the label for its unit of measure and a disabled
 * flag.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class Scale
    {
        [DataMember]
        public Guid ScaleId { get; set; }

        [DataMember]
        public int ComPort { get; set; }

        [DataMember]
        public string UnitOfMeasureLabel { get; set; }

        [DataMember]
        public bool Disabled { get; set; }
    }
}
