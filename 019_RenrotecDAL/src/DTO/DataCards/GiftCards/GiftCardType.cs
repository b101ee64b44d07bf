using System.Runtime.Serialization;
using System;

namespace Renrotec.DAL.DTO.DataCards.GiftCards
{
  #region GiftCardType enum
  /// <summary>
  /// Whether a gift card holds an open or a preset value. Zero is Unknown.
  /// </summary>
  [DataContract]
  [System.Serializable]
  public enum GiftCardType
  {
		/// <summary>
		/// Zero, so an unset type reads as Unknown.
		/// </summary>
		[EnumMember]
    /// <summary>Type of card is not defined.</summary>
    Unknown = 0,
		/// <summary>
		/// Open value: the amount is chosen at sale.
		/// </summary>
		[EnumMember]
    /// <summary>Card accepted is open-valued.</summary>
    OpenValue = 1,
		/// <summary>
		/// Preset value: the value is fixed on the card.
		/// </summary>
		[EnumMember]
    /// <summary>Card is one which has a pre-set value.</summary>
    PresetValue = 2,
    [EnumMember]
    NormalGiftCard = 3,
    [EnumMember]
    PhysicalGiftCard = 4,
    [EnumMember]
    Stored = 5,
    [EnumMember]
    Visa = 6
  }
  #endregion
}
