/*
 * Punch directions; In and Out are aliases of ClockIn (0) and ClockOut (1).
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    [DataContract]
    [Serializable]
    public enum PunchType
    {
        [EnumMember(Value = "0")]
        [XmlEnum("0")]
        ClockIn,

        [EnumMember(Value = "1")]
        [XmlEnum("1")]
        ClockOut,

        In = ClockIn,

        Out = ClockOut,
        /// <summary>
        /// Its implicit value follows Out (1), so this is 2.
        /// </summary>
        UnpaidBreakEnd
    }
}
