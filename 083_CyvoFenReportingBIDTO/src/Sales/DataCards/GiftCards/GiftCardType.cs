/*
 * Lists gift card kinds: Unknown is 0 and the default, then OpenValue 1 and PresetValue 2.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards
{
    [Serializable]
    [DataContract]
    public enum GiftCardType
    {

        [EnumMember()]
        Unknown,

        [EnumMember()]
        OpenValue,

        [EnumMember()]
        PresetValue
    }
}
