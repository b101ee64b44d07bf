/*
 * Lists the operations made on a gift card, numbered from Activate at 0 to Refund at 12.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards
{
    [Serializable]
    [DataContract]
    public enum GiftCardTransactionType
    {
        [EnumMember()]
        Activate,
        /// <summary>
        /// Each operation is followed by its Void counterpart, one higher: Activate 0 and
        /// VoidActivate 1, up to Cashout 10 and VoidCashout 11.
        /// </summary>
        [EnumMember()]
        VoidActivate,
        [EnumMember()]
        Authorize,
        [EnumMember()]
        VoidAuthorize,
        [EnumMember()]
        Capture,
        [EnumMember()]
        VoidCapture,
        [EnumMember()]
        Redeem,
        [EnumMember()]
        VoidRedeem,
        [EnumMember()]
        Reload,
        [EnumMember()]
        VoidReload,
        [EnumMember()]
        Cashout,
        [EnumMember()]
        VoidCashout,
        [EnumMember()]
        Refund
    }
}
