/*
 * Card kinds that configuration supports, and numeric codes for card processors.
 */
using System;
using System.Data.Entity;
using CyvoFen.Core.Localization;

namespace Renrotec.DAL.Configuration
{
  /// <summary>
  /// GiftCard (5), PhantomBrandedPrepaid (6) and PrepaidGiftCard (7) are bit unions of the
  /// single-bit members: for example, 5 is Credit plus Loyalty. A bit test on Credit therefore also
  /// matches GiftCard and PrepaidGiftCard.
  /// </summary>
  [Flags]
  public enum SupportedCardType
  {
    Credit = 1,
    Gift = 2,
    Loyalty = 4,
    GiftCard = 5,
    PhantomBrandedPrepaid = 6,
    PrepaidGiftCard = 7
  }

  public enum CardProcessors
  {
    None = 0,
    PPI = 1,
    /// <summary>
    /// Mercury through Slipstream take implicit values 2 to 8, so inserting a member among them
    /// shifts every later one.
    /// </summary>
    Mercury,
    TSYS,
    Heartland,
    FDMS,
    Paytronix,
    ValueLink,
    Slipstream,
    Chase = 13,
    Synergy = 15,
    Shift4Service = 18,
    Shift4 = 19,
    CloudGC = 20,
    GARNOVO = 21,
    GARNOVOPax = 22,
    GARNOVOSquare = 23,
    IDTech = 24
  }

}
