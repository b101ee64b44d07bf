/*
 * Lists the outcomes a gift card transaction can reach, numbered from NotApplicable at 0 to Failed
 * at 8.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards
{
    [Serializable]
    [DataContract]
    public enum GiftCardTransactionState
    {

        [EnumMember()]
        NotApplicable,
        [EnumMember()]
        Authorized,
        [EnumMember()]
        Settled,
        [EnumMember()]
        Declined,
        [EnumMember()]
        Void,
        [EnumMember()]
        Reversed,
        [EnumMember()]
        Rejected,
        /// <summary>
        /// Unknown is 7, not 0, so a default value reads as NotApplicable rather than Unknown.
        /// </summary>
        [EnumMember()]
        Unknown,
        [EnumMember()]
        Failed
    }
}
