/*
 * Check transaction types. Sales, Normal and NewCheck all equal Sale (0), and Return equals Refund
 * (2). Values 5 to 7 are unused, and CashOut (16) is a value distinct from Cashout (9) despite the
 * nearly identical name.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO
{
  [System.Serializable]
  [DataContract]
  public enum CheckTransactionType
  {
    [EnumMember]
    Sale = 0,
    [EnumMember]
    NoSale = 1,
    [EnumMember]
    Refund = 2,
    [EnumMember]
    Paidout = 3,
    [EnumMember]
    Timer = 4,
    [EnumMember]
    Sales = Sale,
    [EnumMember]
    Return = Refund,
    [EnumMember]
    Normal = Sale,
    [EnumMember]
    Adjustment = 8,
    [EnumMember]
    Cashout = 9,
    [EnumMember]
    Credit = 10,
    [EnumMember]
    HandHeld = 11,
    [EnumMember]
    Payment = 12,
    [EnumMember]
    Reference = 13,
    [EnumMember]
    Void = 14,
    [EnumMember]
    VoidCheck = 15,
    [EnumMember]
    NewCheck = Sale,
    [EnumMember]
    CashOut = 16
  }
}
