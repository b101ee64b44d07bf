using System.Runtime.Serialization;
using System;

namespace Renrotec.DAL.DTO.DataCards.GiftCards
{
  #region GiftCardTransactionType enum
  /// <summary>
  /// Kinds of gift card transaction, numbered explicitly. Each operation is followed by its void,
  /// one higher: Activate 0 / VoidActivate 1, Redeem 6 / VoidRedeem 7.
  /// </summary>
  [DataContract]
  [System.Serializable]
  public enum GiftCardTransactionType
  {
		/// <summary>
		/// Zero, so an unset type reads as Activate.
		/// </summary>
		[EnumMember]
    /// <summary> Gift card activation.</summary>
    Activate = 0,
		/// <summary>
		/// Voids Activate (0).
		/// </summary>
		[EnumMember]
    /// <summary> Gift card activation voiding.</summary>
    VoidActivate = 1,
    /// <summary>
    /// Obsolete as a warning only. Values 2-5 stay reserved because they may already be stored.
    /// </summary>
    [Obsolete]
		[EnumMember]
    /// <summary> Gift card transaction authorization.</summary>
    Authorize = 2,
    /// <summary>
    /// Voids Authorize (2).
    /// </summary>
    [Obsolete]
		[EnumMember]
    /// <summary> Void on a gift card transaction authorization transaction.</summary>
    VoidAuthorize = 3,
    /// <summary>
    /// Capture follows Authorize.
    /// </summary>
    [Obsolete]
		[EnumMember]
    /// <summary> Capture on a gift card authorization transaction. Also, called a "settlement" but that's usually an end of day report total.</summary>
    Capture = 4,
    /// <summary>
    /// Voids Capture (4).
    /// </summary>
    [Obsolete]
		[EnumMember]
    /// <summary> Void on a gift card capture transaction.</summary>
    VoidCapture = 5,
		/// <summary>
		/// A redemption spends card value.
		/// </summary>
		[EnumMember]
    /// <summary> Gift card redemption (aka sale!)</summary>
    Redeem = 6,
		/// <summary>
		/// Voids Redeem (6).
		/// </summary>
		[EnumMember]
    /// <summary> Voiding on a gift card redemption.</summary>
    VoidRedeem = 7,
		/// <summary>
		/// Adds value to the card.
		/// </summary>
		[EnumMember]
    /// <summary> Gift card reload (aka adding value without a receipt).</summary>
    Reload =8,
		/// <summary>
		/// Voids Reload (8).
		/// </summary>
		[EnumMember]
    /// <summary> Voiding on a gift card reload.</summary>
    VoidReload = 9,
		/// <summary>
		/// Removes value from the card.
		/// </summary>
		[EnumMember]
    /// <summary> Gift card cashout (aka removing value without a receipt).</summary>
    Cashout = 10,
		/// <summary>
		/// Voids Cashout (10).
		/// </summary>
		[EnumMember]
    /// <summary> Voiding on a gift card cashout.</summary>
    VoidCashout = 11,
		/// <summary>
		/// Has no matching void; a new type would take 13.
		/// </summary>
		[EnumMember]
    /// <summary>  Use when you receive the card back from a former redemption.</summary>
    Refund = 12,
    [EnumMember]
    Activation = 13,
    [EnumMember]
    AutomaticCashout = 14,
    [EnumMember]
    Reversal = 16,
    [EnumMember]
    Sale = 17,
    [EnumMember]
    UseCredit = 18,
    [EnumMember]
    VoidRedeemWithPin = 19,
    [EnumMember]
    VoidBalanceInquiry = 20
  }
  #endregion
}
