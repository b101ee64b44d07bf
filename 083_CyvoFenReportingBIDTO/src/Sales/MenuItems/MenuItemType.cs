using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.MenuItems
{
    /// <summary>
    /// Each member is sent as a fixed numeral string for both DataContract and XML serialization.
    /// Renaming a member leaves the wire unchanged, but changing a numeral changes it.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum MenuItemType
    {
        /// <summary>
        /// Sales serializes as "0", not as its member name.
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

        /// <summary>
        /// Combo serializes as "10"; the strings are decimal text, so they are not single
        /// characters.
        /// </summary>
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
        LinkTo
    }
}
