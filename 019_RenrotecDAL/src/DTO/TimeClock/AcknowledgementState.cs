/*
 * Time clock acknowledgement states; Acknowledged, Declined and Deferred take implicit values 0, 1
 * and 2 and serialize as those digit strings in both data contract and XML form.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    [DataContract]
    [Serializable]
    public enum AcknowledgementState
    {  
        [EnumMember(Value = "0")]
        [XmlEnum("0")]
        Acknowledged,

        [EnumMember(Value = "1")]
        [XmlEnum("1")]
        Declined,

        [EnumMember(Value = "2")]
        [XmlEnum("2")]
        Deferred,

        // Names 067 TimeClockManager uses.
        Acknowledge = Acknowledged,
        Decline = Declined,
    }
}
