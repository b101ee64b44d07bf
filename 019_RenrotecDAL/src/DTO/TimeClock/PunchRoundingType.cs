/*
 * Rounding rules for punch times, serialized as digit strings; the first three take implicit
 * values 0 to 2 and the last two explicit 3 and 4.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    [DataContract]
    [Serializable]
    public enum PunchRoundingType
    {
        [EnumMember(Value = "0")]
        [XmlEnum("0")]
        Seconds,

        [EnumMember(Value = "1")]
        [XmlEnum("1")]
        Minute_31SecondsRoundsUp,

        [EnumMember(Value = "2")]
        [XmlEnum("2")]
        Minute_ClockInDownClockOutUp,
        [EnumMember(Value = "3")]
        [XmlEnum(Name = "3")]
        ClockInDown_ClockOutUp = 3,
        [EnumMember(Value = "4")]
        [XmlEnum(Name = "4")]
        Minutes = 4
    }
}
