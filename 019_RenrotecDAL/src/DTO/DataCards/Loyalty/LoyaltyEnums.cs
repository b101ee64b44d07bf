/*
 * States of loyalty transactions and of offer transactions. Members without explicit values
 * continue from the previous one, so Authorized, Declined and Void are 1 to 3, and RedeemSuccess
 * (4) follows them.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
  [DataContract]
  public enum LoyaltyTransactionState
  {
    [EnumMember]
    Unknown = 0,

    [EnumMember]
    Authorized,

    [EnumMember]
    Declined,

    [EnumMember]
    Void,
    [EnumMember]
    RedeemSuccess = 4,
    [EnumMember]
    VoidSuccess = 5
  }

  public enum OfferTransactionState
  {
    Unknown = 0,
    Authorized,
    Completed = 2,
    Redeemed = 3
  }
}
