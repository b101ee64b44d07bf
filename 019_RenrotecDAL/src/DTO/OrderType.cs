/*
 * Order types. UNKNOWN is -1, so the default zero of an unset field reads as DineIn, not UNKNOWN.
 */
using System;
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO
{
  [System.Serializable]
  [DataContract]
  public enum OrderType
  {
    [EnumMember]
    UNKNOWN = -1,
    [EnumMember]
    DineIn = 0,
    [EnumMember]
    Takeout = 1,
    [EnumMember]
    Delivery = 2,
    /// <summary>
    /// Members marked Obsolete with error set to false still compile and serialize, raising only a
    /// warning where they are referenced.
    /// </summary>
    [EnumMember]
    [Obsolete("DriveThru mode is invalid", false)]
    DriveThru = 3,
    [EnumMember]
    PreOrder = 4,
    [EnumMember]
    OnlineOrder = 5,
    [EnumMember]
    [Obsolete("Use Takeout instead", false)]
    AdvanceOrder = 6,
    [EnumMember]
    Carryout = 7,
    [EnumMember]
    Sales = 8,
    [EnumMember]
    CommentOrder = 9,
    /// <summary>
    /// ToGo and TakeOut alias Takeout (1), and values 10 and 11 have no member.
    /// </summary>
    [EnumMember]
    ToGo = Takeout,
    [EnumMember]
    TakeOut = Takeout,
    [EnumMember]
    DrawerAdjustment = 12,
    [EnumMember]
    VocaOrder = 13,
    [EnumMember]
    OnlineTakeout = 14,
    [EnumMember]
    NoSale = 15,
    [EnumMember]
    ServiceOrder = 16,
    [EnumMember]
    CarryoutOrder = 17,
    [EnumMember]
    QuickService = 18
 }
}
