/*
 * Whether a punch clocks the user in (0) or out (1). Both serializers write these as "0" and "1".
 */
using System.Xml.Serialization;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    [System.SerializableAttribute()]
    [DataContract()]
    public enum PunchType
    {
        [EnumMember(Value = "0")]
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        ClockIn,
        [EnumMember(Value = "1")]
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        ClockOut,
    }
}
