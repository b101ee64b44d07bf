/*
 * Lists the states a data card can be in; with no explicit numbers, Unknown is 0 and is the
 * default value.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards
{
    [Serializable]
    [DataContract]
    public enum CardState
    {
        [EnumMember()]
        Unknown,
        [EnumMember()]
        Active,
        [EnumMember()]
        Inactive,
        [EnumMember()]
        Locked,
        [EnumMember()]
        Expired
    }
}
