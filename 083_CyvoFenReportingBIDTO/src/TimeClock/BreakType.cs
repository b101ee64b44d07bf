using System.Xml.Serialization;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    /// <summary>
    /// Types of breaks in the system
    /// </summary>
    [System.SerializableAttribute()]
    [DataContract()]
    public enum BreakType
    {
        /// <summary>
        /// The EnumMember and XmlEnum values are both pinned to digit strings, so names can change
        /// without changing the wire. Any new member needs both attributes.
        /// </summary>
        [EnumMember(Value = "0")]
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        ShiftEnd,

        /// <summary>
        /// Paid Break type for In Time and Out Time punches
        /// </summary>
        [EnumMember(Value = "1")]
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        PaidBreak,

        /// <summary>
        /// Unpaid Break type for In Time and Out Time punches
        /// </summary>
        [EnumMember(Value = "2")]
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        UnPaidBreak,
        None = ShiftEnd,
        Paid = PaidBreak,
        Unpaid = UnPaidBreak,
    }
}
