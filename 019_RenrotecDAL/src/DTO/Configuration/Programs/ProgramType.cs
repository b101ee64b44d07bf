/*
 * Obsolete program kinds with gapped codes. Custom is int.MaxValue, so it compares above every
 * other member. Restaurant2 (23) follows AccrueCheckSubtotal (22) in value, although it is
 * declared after Custom.
 */
using System.Runtime.Serialization;
namespace Renrotec.DAL.DTO.Configuration.Programs
{
  [System.Obsolete]
  [DataContract]
  public enum ProgramType
  {
    [EnumMember]
    Unknown = 0,
    [EnumMember]
    LoyaltyCard = 2,
    [EnumMember]
    RedeemCard = 3,
    [EnumMember]
    GiftCard = 4,
    [EnumMember]
    ItemPercentage = 11,
    [EnumMember]
    ItemDollar = 12,
    [EnumMember]
    CheckPercentage = 13,
    [EnumMember]
    CheckDollar = 14,
    [EnumMember]
    Undefined = 15,
    [EnumMember]
    AccrueItem = 20,
    [EnumMember]
    AccrueCheckTotal = 21,
    [EnumMember]
    AccrueCheckSubtotal = 22,
    [EnumMember]
    Custom = int.MaxValue,
    [EnumMember]
    Restaurant2 = 23
  }
}
