/*
 * Lists the kinds of menu item an order line can be, from ordinary sales through gift card,
 * donation and deposit lines to fees, comps, discounts, voids and condition markers. Each named
 * member gets its number written out as text for both DataContract and XML serialization, so
 * Donation travels as "5" and Tip as "100".
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.MenuItems
{
    [Serializable]
    [DataContract]
    public enum MenuItemType
    {
        /// <summary>
        /// Members up to LinkTo take implicit values, so the texts "0" to "13" in the attributes
        /// match only while their order is unchanged; inserting a member above LinkTo would shift
        /// the later numbers away from their texts.
        /// </summary>
        [EnumMember(Value = "0")]
        [XmlEnum("0")]
        Sales,

        [EnumMember(Value = "1")]
        [XmlEnum("1")]
        GiftCardPresetValueSale,

        [EnumMember(Value = "2")]
        [XmlEnum("2")]
        GiftCardOpenValueSale,

        [EnumMember(Value = "3")]
        [XmlEnum("3")]
        GiftCardReload,

        [EnumMember(Value = "4")]
        [XmlEnum("4")]
        GiftCardCashout,

        [EnumMember(Value = "5")]
        [XmlEnum("5")]
        Donation,

        [EnumMember(Value = "6")]
        [XmlEnum("6")]
        Deposit,

        [EnumMember(Value = "7")]
        [XmlEnum("7")]
        MiscItemSale,

        [EnumMember(Value = "8")]
        [XmlEnum("8")]
        DepositRefund,

        [EnumMember(Value = "9")]
        [XmlEnum("9")]
        TicketSale,

        [EnumMember(Value = "10")]
        [XmlEnum("10")]
        Combo,

        [EnumMember(Value = "11")]
        [XmlEnum("11")]
        OpenValueDonation,

        [EnumMember(Value = "12")]
        [XmlEnum("12")]
        PLUBarcodeEntry,

        [EnumMember(Value = "13")]
        [XmlEnum("13")]
        LinkTo,
        /// <summary>
        /// Names the BI engine uses for the members above: same numbers, so stored values keep their meaning.
        /// </summary>
        MenuItem = Sales,
        /// <summary>
        /// Alias differing only in the case of Out, with value 4; like MenuItem it has no
        /// EnumMember or XmlEnum of its own.
        /// </summary>
        GiftCardCashOut = GiftCardCashout,
        /// <summary>
        /// From here values are explicit: 28, then a block from 100 to 116; numbers 14 to 27 and 29
        /// to 99 are unused.
        /// </summary>
        [EnumMember(Value = "28")]
        [XmlEnum("28")]
        GiftCard = 28,
        [EnumMember(Value = "100")]
        [XmlEnum("100")]
        Tip = 100,
        [EnumMember(Value = "101")]
        [XmlEnum("101")]
        ServiceFee = 101,
        [EnumMember(Value = "102")]
        [XmlEnum("102")]
        GiftCardFee = 102,
        [EnumMember(Value = "103")]
        [XmlEnum("103")]
        Comp = 103,
        [EnumMember(Value = "104")]
        [XmlEnum("104")]
        Discount = 104,
        [EnumMember(Value = "105")]
        [XmlEnum("105")]
        Void = 105,
        [EnumMember(Value = "106")]
        [XmlEnum("106")]
        TempItem = 106,
        [EnumMember(Value = "107")]
        [XmlEnum("107")]
        TimeClock = 107,
        [EnumMember(Value = "108")]
        [XmlEnum("108")]
        PaidItem = 108,
        [EnumMember(Value = "109")]
        [XmlEnum("109")]
        PayoutItem = 109,
        [EnumMember(Value = "110")]
        [XmlEnum("110")]
        Menu = 110,
        [EnumMember(Value = "111")]
        [XmlEnum("111")]
        GiftCertificate = 111,
        [EnumMember(Value = "112")]
        [XmlEnum("112")]
        GiftCardSale = 112,
        [EnumMember(Value = "113")]
        [XmlEnum("113")]
        StoreValueCharge = 113,
        [EnumMember(Value = "114")]
        [XmlEnum("114")]
        StoreValueCardCharge = 114,
        [EnumMember(Value = "115")]
        [XmlEnum("115")]
        ConditionContinue = 115,
        [EnumMember(Value = "116")]
        [XmlEnum("116")]
        ConditionEnd = 116
    }
}
