/*
 * Selects which overtime rule set applies; both members serialize as the digit strings 0 and 1 in
 * data contract and XML form.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    [DataContract]
    [Serializable]
    public enum OvertimeRulesType
    {
        [EnumMember(Value = "0")]
        [XmlEnum("0")]
        CaliforniaSection510,

        [EnumMember(Value = "1")]
        [XmlEnum("1")] 
        UnitedStatesFairLaborStandardsAct,
    }
}
