/*
 * Acknowledgment states of a punch adjustment, serialized as digit strings.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    [DataContract]
    [Serializable]
    [Flags]
    public enum PunchAdjustmentAcknowledgmentStatus
    {
        [EnumMember(Value = "0")]
        [XmlEnum("0")]
        NotApplicable = 0,

        [EnumMember(Value = "1")]
        [XmlEnum("1")]
        RequiresAcknowledgment = 1,

        [EnumMember(Value = "2")]
        [XmlEnum("2")]
        Acknowledged = 2,

        /// <summary>
        /// The type is marked Flags, so Declined (3) holds the bits of RequiresAcknowledgment (1)
        /// and Acknowledged (2) and HasFlag(Acknowledged) is true for it; equality tells the exact
        /// states apart.
        /// </summary>
        [EnumMember(Value = "3")]
        [XmlEnum("3")]
        Declined = 3,
        [EnumMember(Value = "4")]
        [XmlEnum(Name = "4")]
        NA = 4,
        [EnumMember(Value = "5")]
        [XmlEnum(Name = "5")]
        Requested = 5,
        [EnumMember(Value = "6")]
        [XmlEnum(Name = "6")]
        Unacknowledged = 6
    }
}
