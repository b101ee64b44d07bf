/*
 * Kinds of check and item adjustment, numbered 0 to 29 with several alias names. Values 9 and 10
 * have no member. A switch may label each value only once, so an alias such as ItemVoid cannot
 * appear as a case next to Void.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO
{
  public enum AdjustmentType
  {
    [EnumMember()]
	  Void =0,
    [EnumMember()]
	  Comp =1,
    [EnumMember()]	  
	  Discount =2,
    [EnumMember()]
    TimeClock = 3,
    [EnumMember()]
	  Refund =4,
    [EnumMember()]
    TaxExempt = 5,
    [EnumMember]
    Adjustment = 6,
    [EnumMember]
    DoNotSend = 7,
    [EnumMember]
    Item = 8,
    /// <summary>
    /// ItemComplementary and ItemVoid reuse the values of Comp (1) and Void (0) rather than adding
    /// new ones.
    /// </summary>
    [EnumMember]
    ItemComplementary = Comp,
    [EnumMember]
    ItemVoid = Void,
    [EnumMember]
    Membership = 11,
    [EnumMember]
    Order = 12,
    [EnumMember]
    PunchDelete = 13,
    [EnumMember]
    SaleItemPriceOverride = 14,
    [EnumMember]
    TaxOverride = 15,
    [EnumMember]
    VoidReason = 16,
    [EnumMember]
    PriceOverride = 17,
    [EnumMember]
    Exclude = 18,
    [EnumMember]
    Free = 19,
    [EnumMember]
    Combo = 20,
    /// <summary>
    /// VoidItem is a third name for 0 through ItemVoid, and it carries no EnumMember attribute.
    /// </summary>
    VoidItem = ItemVoid,
    [EnumMember]
    PointsOrGrats = 21,
    [EnumMember]
    ReTag = 22,
    [EnumMember]
    ITEM_GIVEAWAY = 23,
    [EnumMember]
    ORDER_LEVEL = 24,
    [EnumMember]
    Return = 25,
    [EnumMember]
    Quantity = 26,
    [EnumMember]
    MissingItems = 27,
    [EnumMember]
    Returns = 28,
    [EnumMember]
    NoSale = 29,
    // Name 067 TimeClockManager gives the time clock's punch adjustments.
    PunchAdjustment = TimeClock,
    // Name 070's reporting data gives the void adjustments.
    AdjustmentsVoid = Void
  }
}
