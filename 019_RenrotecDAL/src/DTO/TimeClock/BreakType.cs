using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    /// <summary>
    /// Members have implicit numbers and explicit wire strings; reordering breaks their match.
    /// </summary>
    [DataContract]
    [Serializable]
    public enum BreakType
    {
        /// <summary>
        /// ShiftEnd is zero and so is the default break type.
        /// </summary>
        [EnumMember(Value = "0")]
        [XmlEnum("0")]
        ShiftEnd,

        [EnumMember(Value = "1")]
        [XmlEnum("1")]
        PaidBreak,

        [EnumMember(Value = "2")]
        [XmlEnum("2")]
        UnPaidBreak,

        /// <summary>
        /// Same value as ShiftEnd: the punch starts or ends no break.
        /// </summary>
        None = ShiftEnd,

        /// <summary>
        /// Same value as ShiftEnd: a working (non-break) punch.
        /// </summary>
        Work = ShiftEnd,

        UnpaidBreak = UnPaidBreak,

        Paid = PaidBreak,

        Unpaid = UnPaidBreak,
        Break,
        Meal,
        RenrotecReserved,
        Rest = PaidBreak,
        Lunch = Meal
    }
}
