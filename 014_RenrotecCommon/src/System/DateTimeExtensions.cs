/*
 * Converts DateTime to DateTimeOffset without throwing: DateTime.MinValue, DateTime.MaxValue and
 * any value the conversion rejects become default(DateTimeOffset), and the nullable overload
 * passes null through.
 */
namespace System
{
    public static class DateTimeExtensions
    {
        public static DateTimeOffset ToDateTimeOffsetSafely(this DateTime dateTime)
        {
            try
            {
                // The implicit conversion applies the local offset to non-UTC values, which can
                // carry dates near either end of the range outside it and throw.
                return dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue ? default(DateTimeOffset) : dateTime;
            }
            catch (ArgumentOutOfRangeException)
            {
                // .NET and NodaTime have slightly different range acceptance.
                return default(DateTimeOffset);
            }
        }

        public static DateTimeOffset? ToDateTimeOffsetSafely(this DateTime? dateTime)
        {
            return dateTime?.ToDateTimeOffsetSafely();
        }
    }
}
