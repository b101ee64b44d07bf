/*
 * Selects the overtime rule set: California Section 510 (0) or the US Fair Labor Standards Act
 * (1).
 */
using System.Xml.Serialization;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    [System.SerializableAttribute()]
    [DataContract()]
    public enum OvertimeRulesType
    {
        /// <summary>
        /// Both serializers write the string "0" or "1", not the member name.
        /// </summary>
        [EnumMember(Value = "0")]
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        CaliforniaSection510,

        [EnumMember(Value = "1")]
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        UnitedStatesFairLaborStandardsAct,
        /// <summary>
        /// California and FLSA are short aliases that share these values.
        /// </summary>
        California = CaliforniaSection510,
        FLSA = UnitedStatesFairLaborStandardsAct,
    }
}
