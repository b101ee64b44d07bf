/*
 * Kinds of punch adjustment, serialized as digit strings; the first five take implicit values 0 to
 * 4 and carry a Description text, and the later five have explicit values 5 to 9 without one.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Renrotec.DAL.DTO.TimeClock
{
    [DataContract]
    [Serializable]
    public enum PunchAdjustmentType
    {
        [EnumMember(Value = "0")]
        [XmlEnum("0")]
        [Description("Added")]
        PunchCreated,

        [EnumMember(Value = "1")]
        [XmlEnum("1")]
        [Description("Deleted")]
        PunchDeleted,

        [EnumMember(Value = "2")]
        [XmlEnum("2")]
        [Description("Changed")]
        PunchTimeChanged,

        [EnumMember(Value = "3")]
        [XmlEnum("3")]
        [Description("Job changed")]
        JobChanged,

        [EnumMember(Value = "4")]
        [XmlEnum("4")]
        [Description("Break type changed")]
        BreakTypeChanged,
        /// <summary>
        /// BreakType (5) differs from BreakTypeChanged (4), and Create, Delete and Job likewise
        /// differ from PunchCreated, PunchDeleted and JobChanged.
        /// </summary>
        [EnumMember(Value = "5")]
        [XmlEnum(Name = "5")]
        BreakType = 5,
        [EnumMember(Value = "6")]
        [XmlEnum(Name = "6")]
        Create = 6,
        [EnumMember(Value = "7")]
        [XmlEnum(Name = "7")]
        Delete = 7,
        [EnumMember(Value = "8")]
        [XmlEnum(Name = "8")]
        Job = 8,
        [EnumMember(Value = "9")]
        [XmlEnum(Name = "9")]
        Time = 9
    }
}
