/*
 * Menu item kinds, each written as its number in text: EnumMember(Value) sets the data contract
 * form and XmlEnum(Name) sets the XmlSerializer form, so GiftCardReload is written as "3" rather
 * than by name. Renaming a member leaves serialized data readable, while changing a Value or Name
 * string breaks reading data written earlier. Several members are aliases that share an existing
 * value instead of adding one.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.DAL.DTO
{
  [System.Serializable]
  [DataContract]
  public enum MenuItemType
  {
    /// <summary>
    /// No extra treatment.
    /// </summary>
    [EnumMember(Value = "0")]
    [XmlEnum(Name = "0")]
    Sales = 0,
    /// <summary>
    /// Amount of money collected for gift card is same as the value credited to gift card.
    /// </summary>
    [EnumMember(Value = "1")]
    [XmlEnum(Name = "1")]
    GiftCardPresetValueSale = 1,
    /// <summary>
    /// Amount of money collected for gift card is meaningless because a special value item should draw the amount of value the gift card signified.
    /// </summary>
    [EnumMember(Value = "2")]
    [XmlEnum(Name = "2")]
    GiftCardOpenValueSale = 2,
    /// <summary>
    /// For adding funds.
    /// </summary>
    [EnumMember(Value = "3")]
    [XmlEnum(Name = "3")]
    GiftCardReload = 3,
    /// <summary>
    /// For removing funds.
    /// </summary>
    [EnumMember(Value = "4")]
    [XmlEnum(Name = "4")]
    GiftCardCashout = 4,
    /// <summary>
    /// Open value donation.
    /// </summary>
    [EnumMember(Value = "5")]
    [XmlEnum(Name = "5")]
    Donation = 5,
    /// <summary>
    /// Open value that goes right into the bank.
    /// </summary>
    [EnumMember(Value = "6")]
    [XmlEnum(Name = "6")]
    Deposit = 6,
    [EnumMember(Value = "7")]
    [XmlEnum(Name = "7")]
    MiscItemSale = 7,
    /// <summary>
    /// An item that represents a refund for a particular deposit transaction.
    /// </summary>
    [EnumMember(Value = "8")]
    [XmlEnum(Name = "8")]
    DepositRefund = 8,
    [EnumMember(Value = "9")]
    [XmlEnum(Name = "9")]
    TicketSale = 9,
    [EnumMember(Value = "10")]
    [XmlEnum(Name = "10")]
    Combo = 10,
    [EnumMember(Value = "11")]
    [XmlEnum(Name = "11")]
    OpenValueDonation = 11,
    [EnumMember(Value = "12")]
    [XmlEnum(Name = "12")]
    PLUBarcodeEntry = 12,
    [EnumMember(Value = "13")]
    [XmlEnum(Name = "13")]
    LinkTo = 13,
    [EnumMember(Value = "14")]
    [XmlEnum(Name = "14")]
    LaborEmployee = 14,
    [EnumMember(Value = "15")]
    [XmlEnum(Name = "15")]
    LaborMenuItemOffer = 15,
    [EnumMember(Value = "16")]
    [XmlEnum(Name = "16")]
    LaborMenuItemUpgrade = 16,
    [EnumMember(Value = "17")]
    [XmlEnum(Name = "17")]
    OtherPayment = 17,
    [EnumMember(Value = "18")]
    [XmlEnum(Name = "18")]
    PriceOverride = 18,
    [EnumMember(Value = "19")]
    [XmlEnum(Name = "19")]
    Timer = 19,
    [EnumMember(Value = "20")]
    [XmlEnum(Name = "20")]
    ActivateGiftCard = 20,
    [EnumMember(Value = "21")]
    [XmlEnum(Name = "21")]
    Bar = 21,
    [EnumMember(Value = "22")]
    [XmlEnum(Name = "22")]
    CashoutGiftCard = GiftCardCashout,
    [EnumMember(Value = "23")]
    [XmlEnum(Name = "23")]
    CheckDefault = 23,
    /// <summary>
    /// Combo kinds are spread over Combo (10), ComboItem (24), DynamicCombo (25), DynamicComboItem
    /// (26), ComboMenuItem (39) and DefaultCombo (50), each a distinct value.
    /// </summary>
    [EnumMember(Value = "24")]
    [XmlEnum(Name = "24")]
    ComboItem = 24,
    [EnumMember(Value = "25")]
    [XmlEnum(Name = "25")]
    DynamicCombo = 25,
    [EnumMember(Value = "26")]
    [XmlEnum(Name = "26")]
    DynamicComboItem = 26,
    [EnumMember(Value = "27")]
    [XmlEnum(Name = "27")]
    EventOrder = 27,
    [EnumMember(Value = "28")]
    [XmlEnum(Name = "28")]
    GiftCard = 28,
    [EnumMember(Value = "29")]
    [XmlEnum(Name = "29")]
    MealComponentThreshold = 29,
    [EnumMember(Value = "30")]
    [XmlEnum(Name = "30")]
    NestedMenu = 30,
    /// <summary>
    /// NotSet is 31, not zero, so a default-initialized field reads as Sales rather than NotSet.
    /// </summary>
    [EnumMember(Value = "31")]
    [XmlEnum(Name = "31")]
    NotSet = 31,
    [EnumMember(Value = "32")]
    [XmlEnum(Name = "32")]
    RegularMenuItem = 32,
    [EnumMember(Value = "33")]
    [XmlEnum(Name = "33")]
    ReloadGiftCard = GiftCardReload,
    [EnumMember(Value = "34")]
    [XmlEnum(Name = "34")]
    Standard = 34,
    [EnumMember(Value = "35")]
    [XmlEnum(Name = "35")]
    TaxAdjustment = 35,
    [EnumMember(Value = "36")]
    [XmlEnum(Name = "36")]
    Ticket = 36,
    [EnumMember(Value = "37")]
    [XmlEnum(Name = "37")]
    Value = 37,
    [EnumMember(Value = "38")]
    [XmlEnum(Name = "38")]
    Simple = 38,
    [EnumMember(Value = "39")]
    [XmlEnum(Name = "39")]
    ComboMenuItem = 39,
    [EnumMember(Value = "40")]
    [XmlEnum(Name = "40")]
    Resource = 40,
    /// <summary>
    /// MenuItem aliases Sales (0), and SetMenu aliases Combo (10). Neither has attributes, so they
    /// only give those values a second source name.
    /// </summary>
    MenuItem = Sales,
    SetMenu = Combo,
    /// <summary>
    /// TicketItem, GiftCardSale and GiftCardLoad (41 to 43) have no EnumMember. In this
    /// DataContract enum they are therefore outside the contract, and the data contract serializer
    /// cannot write or read these three values. XmlSerializer, lacking XmlEnum here, writes their
    /// member names instead of numbers.
    /// </summary>
    TicketItem = 41,
    GiftCardSale = 42,
    GiftCardLoad = 43,
    [EnumMember(Value = "44")]
    [XmlEnum(Name = "44")]
    DailyDealForAppOnly = 44,
    [EnumMember(Value = "45")]
    [XmlEnum(Name = "45")]
    DailyDealMenuItemsOnly = 45,
    [EnumMember(Value = "46")]
    [XmlEnum(Name = "46")]
    Item = 46,
    [EnumMember(Value = "47")]
    [XmlEnum(Name = "47")]
    Check = 47,
    [EnumMember(Value = "48")]
    [XmlEnum(Name = "48")]
    Coupon = 48,
    [EnumMember(Value = "49")]
    [XmlEnum(Name = "49")]
    PriceEmbargo = 49,
    [EnumMember(Value = "50")]
    [XmlEnum(Name = "50")]
    DefaultCombo = 50,
    [EnumMember(Value = "51")]
    [XmlEnum(Name = "51")]
    AutoGratuity = 51,
    [EnumMember(Value = "52")]
    [XmlEnum(Name = "52")]
    ServiceCharge = 52,
    [EnumMember(Value = "53")]
    [XmlEnum(Name = "53")]
    OnAccount = 53,
    [EnumMember(Value = "54")]
    [XmlEnum(Name = "54")]
    CashRounding = 54,
    /// <summary>
    /// Trailing aliases: Cashout shares 4 with GiftCardCashout, DepositItem and DepositMenuItem
    /// share 6 with Deposit, DepositRefundMenuItem shares 8 with DepositRefund, and Order shares 0
    /// with Sales and MenuItem. A switch over this enum may label each value only once, so it must
    /// use one name per value.
    /// </summary>
    Cashout = GiftCardCashout,
    DepositItem = Deposit,
    DepositMenuItem = Deposit,
    DepositRefundMenuItem = DepositRefund,
    Order = Sales
  }
}
