/*
 * Tracks whether a punch adjustment needs acknowledgment and, if it does, whether it was
 * acknowledged or declined.
 */
using System.Xml.Serialization;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    [System.SerializableAttribute()]
    [DataContract()]
    public enum PunchAdjustmentAcknowledgmentStatus
    {

        /// <summary>
        /// Both serializers write the quoted number, "0" to "3", matching the member's position.
        /// Renaming a member therefore leaves the serialized form unchanged.
        /// </summary>
        [EnumMember(Value = "0")]
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        NotApplicable,

        [EnumMember(Value = "1")]
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        RequiresAcknowledgment,

        [EnumMember(Value = "2")]
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Acknowledged,

        [EnumMember(Value = "3")]
        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Declined,
    }
}
