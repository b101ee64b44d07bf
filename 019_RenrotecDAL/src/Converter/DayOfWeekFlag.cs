/*
 * Days of the week, one bit each in a short, so a set of days is their bitwise OR. For example,
 * Monday plus Friday is 2 plus 32, which is 34.
 */
using System;

namespace Renrotec.DAL.Converter
{
  [Flags]
  internal enum DayOfWeekFlag : short
  {
    None = 0,
    Sunday = 1,
    Monday = 2,
    Tuesday = 4,
    Wednesday = 8,
    Thursday = 16,
    Friday = 32,
    Saturday = 64,
  }
}
