/*
 * Names what a punch adjustment changed: creation, deletion, time, job or break type, numbered 0
 * to 4.
 */
using System.Xml.Serialization;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    [System.SerializableAttribute()]
    [DataContract()]
    public enum PunchAdjustmentType
    {
        /// <summary>
        /// Each Value string matches the member's implicit number. A member inserted mid-list would
        /// shift the numbers of the members after it, while their strings stay as written.
        /// </summary>
        [EnumMember(Value = "0")]
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        PunchCreated,
        [EnumMember(Value = "1")]
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        PunchDeleted,
        [EnumMember(Value = "2")]
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        PunchTimeChanged,
        [EnumMember(Value = "3")]
        [System.Xml.Serialization.XmlEnumAttribute("3")]
        JobChanged,
        [EnumMember(Value = "4")]
        [System.Xml.Serialization.XmlEnumAttribute("4")]
        BreakTypeChanged,
    }

}
