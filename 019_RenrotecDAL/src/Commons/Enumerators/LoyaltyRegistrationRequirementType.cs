/*
 * Loyalty registration requirements as flags. Because NameEmailPhone is zero,
 * HasFlag(NameEmailPhone) is true for every value.
 */
using System;

namespace Renrotec.DAL.Commons.Enumerators
{
  [Flags]
  public enum LoyaltyRegistrationRequirementType
  {
    NameEmailPhone = 0,
    Phone = 1,
    None = 2
  }
}
