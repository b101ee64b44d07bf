/*
 * Converts DateTime values to DateTimeOffset, returning a default offset value instead of throwing
 * when out of range, and passing null through.
 */
using System;

namespace System
{
    internal static class DateTimeExtensions
    {
        public static DateTimeOffset ToDateTimeOffsetSafely(this DateTime dateTime)
        {
            try
            {
                // The implicit conversion can throw near MinValue or MaxValue once the offset is
                // applied.
                return dateTime;
            }
            catch (ArgumentOutOfRangeException)
            {
                // DateTime is too early or late to be converted to DateTimeOffset.
                return new DateTimeOffset();
            }
        }

        public static DateTimeOffset? ToDateTimeOffsetSafely(this DateTime? dateTime)
        {
            if (dateTime != null) return ToDateTimeOffsetSafely(dateTime.Value);
            return null;
        }
    }
}
