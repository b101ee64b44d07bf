using System;
using NodaTime;
using System.Collections.Concurrent;
using NodaTime.TimeZones;
using log4net;
using System.Reflection;


namespace CyvoFen.Reporting.BI.Labor
{
    public static class PayPeriodArithmetic
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static readonly ZoneLocalMappingResolver PayrollResolver =
            Resolvers.CreateMappingResolver
                (Resolvers.ReturnEarlier,
                 CustomResolvers.InstantWhenTimeWouldHaveOccurred);

        public static LocalDate GetPayrollBusinessDate(DateTimeZone timeZone, LocalTime payrollDayStartTime, Instant atInstant)
        {
            var originalDateTime = atInstant.InZone(timeZone);
            var localDateTime = originalDateTime.LocalDateTime;
            var atDate = localDateTime.Date;
            var atTime = localDateTime.TimeOfDay;

            if (atTime >= payrollDayStartTime)
            {
                //They will have next few hours until this happens.
                return atDate;
            }
            //Use yesterday's date
            return atDate.PlusDays(-1);
        }

        public static Interval GetPayPeriodIntervalContainingBusinessDate
            (DateTimeZone timeZone, LocalTime payrollDayStartTime, LocalDate firstPayPeriodStartDate, Instant atInstant)
        {
            LocalDate payrollBusinessDateForInstant = GetPayrollBusinessDate(timeZone, payrollDayStartTime, atInstant);

            return GetPayPeriodIntervalContainingBusinessDate
                (timeZone,
                 payrollDayStartTime,
                 firstPayPeriodStartDate,
                 payrollBusinessDateForInstant);
        }

        public static Interval GetPayPeriodIntervalContainingBusinessDate
            (DateTimeZone timeZone, LocalTime payrollDayStartTime, LocalDate firstPayPeriodStartDate, LocalDate payrollBusinessDate)
        {
            LocalDate payPeriodBusinessDateStart, payPeriodBusinessDateEnd;

            GetPayPeriodBusinessDateRange
                (firstPayPeriodStartDate, payrollBusinessDate, out payPeriodBusinessDateStart, out payPeriodBusinessDateEnd);

            ZonedDateTime payPeriodStartInZone =
                payPeriodBusinessDateStart.At(payrollDayStartTime).InZone(timeZone, PayrollResolver);
            LocalDate dayAfterEnd = payPeriodBusinessDateEnd + Period.FromDays(1);
            ZonedDateTime dayAfterEndAtPayrollDayStart =
                dayAfterEnd.At(payrollDayStartTime).InZone(timeZone, PayrollResolver);

            var interval = new Interval(payPeriodStartInZone.ToInstant(), dayAfterEndAtPayrollDayStart.ToInstant());
            return interval;
        }

        private static void GetPayPeriodBusinessDateRange
            (LocalDate firstPayPeriodStartDate, LocalDate payrollBusinessDate,
             out LocalDate payPeriodStartDate, out LocalDate payPeriodEndDate)
        {
            var dayOfWeek = firstPayPeriodStartDate.DayOfWeek;
            var nearestStartDayOfWeek = GetPreviousLenientlyMatchingDayOfWeek(payrollBusinessDate, dayOfWeek);
            var previousStartDayOfWeek = nearestStartDayOfWeek.Previous(dayOfWeek);
            var daysFromFirstPayPeriodToNearestStart = Period.Between(firstPayPeriodStartDate, nearestStartDayOfWeek, PeriodUnits.Days).Days;
            var daysFromFirstPayPeriodToPreviousStart = Period.Between(firstPayPeriodStartDate, previousStartDayOfWeek, PeriodUnits.Days).Days;

            var payPeriodLengthInDays = PayPeriodLength();
            var payPeriodLengthInDaysCount = payPeriodLengthInDays.Days;

            if (daysFromFirstPayPeriodToNearestStart % payPeriodLengthInDaysCount == 0)
            {
                payPeriodStartDate = nearestStartDayOfWeek;
                payPeriodEndDate = payPeriodStartDate + payPeriodLengthInDays - Period.FromDays(1);
                return;
            }
            
                

            if (daysFromFirstPayPeriodToPreviousStart % payPeriodLengthInDaysCount == 0)
            {
                payPeriodStartDate = previousStartDayOfWeek;
                payPeriodEndDate = payPeriodStartDate + payPeriodLengthInDays - Period.FromDays(1);
                return;
            }
            Log.ErrorFormat("Unable to calculate pay period start date. firstPayPeriodStartDate = {0}, payrollBusinessDate = {1}", firstPayPeriodStartDate, payrollBusinessDate);
            throw new InvalidOperationException("Unable to calculate pay period start date.");
        }

        private static LocalDate GetPreviousLenientlyMatchingDayOfWeek(LocalDate currentDate, IsoDayOfWeek dayOfWeek)
        {
            return currentDate.DayOfWeek == dayOfWeek ? currentDate : currentDate.Previous(dayOfWeek);
        }

        //BUSINE$$ RULE - We decided arbitrarily to go for a two week period. Two options - 1st-15th, 16th-30/31st per month or biweekly.
        //We chose biweekly for simplicity and get customer approval on that we would just add some special cases for those months were a 15 day pay period matters more.
        private static Period PayPeriodLength()
        {
            return Period.FromDays(14);
        }
    }

    internal static class CustomResolvers
    {
        private static ZonedDateTime InstantWhenTimeWouldHaveOccurredImpl(LocalDateTime localDateTime,
                                                              DateTimeZone zone,
                                                              ZoneInterval intervalBefore,
                                                              ZoneInterval intervalAfter)
        {
            //Full day would have started in old time zone - note that we use the precise offset, not the
            //whole-minute-rounded version, to avoid any problems when the mapping is during an extended transition.
            Offset dayOffset = intervalBefore.WallOffset;
            // Now just construct an OffsetDateTime and convert it to a ZonedDateTime
            OffsetDateTime offsetDateTime = new OffsetDateTime(localDateTime, dayOffset);
            return offsetDateTime.ToInstant().InZone(zone);
        }

        public static SkippedTimeResolver InstantWhenTimeWouldHaveOccurred = InstantWhenTimeWouldHaveOccurredImpl;
    }
}
