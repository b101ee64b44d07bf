using System.Runtime.Serialization;
using System;

namespace Renrotec.DAL.DTO.DataCards.GiftCards
{
    #region GiftCardTransactionState enum
  /// <summary>
  /// State of a gift card transaction, numbered implicitly 0-8; inserting a member renumbers the
  /// ones after it.
  /// </summary>
  [DataContract]
  [System.Serializable]
    public enum GiftCardTransactionState
    {
        /// <summary>
        /// Zero, so a default value means there is no transaction.
        /// </summary>
        [EnumMember]
      /// <summary>There isn't one currently.</summary>
      NotApplicable = 0,
      /// <summary>
      /// 1. Authorization comes before Settled (2) in the flow.
      /// </summary>
      [EnumMember]
      /// <summary>The gift card has been financially authorized.</summary>
      Authorized,
      /// <summary>
      /// 2.
      /// </summary>
      [EnumMember]
      /// <summary>The gift card has been settled.</summary>
      Settled,
      /// <summary>
      /// 3. The authorization failed.
      /// </summary>
      [EnumMember]
      /// <summary>The authorization failed.</summary>
      Declined,
      /// <summary>
      /// 4.
      /// </summary>
      [EnumMember]
      /// <summary>The gift card transaction has been voided.</summary>
      Void,
      /// <summary>
      /// 5.
      /// </summary>
      [EnumMember]
      /// <summary>The gift card has been reversed.</summary>
      Reversed,
      /// <summary>
      /// 6.
      /// </summary>
      [EnumMember]
      /// <summary>The gift card has been rejected.</summary>
      Rejected,
      /// <summary>
      /// 7. Unknown is not zero here, unlike most of the enums in this module.
      /// </summary>
      [EnumMember]
      /// <summary>The gift card has been unknown.</summary>
      Unknown,
      /// <summary>
      /// 8, the last value; a new member would take 9.
      /// </summary>
      [EnumMember]
      /// <summary>The gift card has failed.</summary>
      Failed,
      [EnumMember]
      Approved = 9,
      [EnumMember]
      Complete = 10,
      [EnumMember]
      Denied = 11,
      [EnumMember]
      Failure = 12
    }
    #endregion
}
