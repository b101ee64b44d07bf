/*
 * Finds which configured day parts cover a moment by converting it to the restaurant's time zone
 * and testing each day part against it. Each day part's window is built on the moment's local
 * date, shifted back zero to six days, and kept only where the shifted start falls on one of its
 * days, so windows crossing midnight still match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.MenuItems;

using NodaTime;
using NodaTime.TimeZones;

namespace Renrotec.Common.Restaurant
{
    public class BusinessCalendar
    {
        private readonly OrderEntryConfiguration _configuration;

        public BusinessCalendar(OrderEntryConfiguration configuration)
        {
            _configuration = configuration;
        }

        public bool IsInDayPart(DayPart dayPart, ZonedDateTime dateTime)
        {
            var startDateTime = dateTime.Date.At(dayPart.StartTimeOfDay);
            var endDateTime = dateTime.Date.At(dayPart.EndTimeOfDay);

            // An end before the start means the window crosses midnight, e.g. 22:00 to 02:00 ends
            // at 02:00 the next day.
            if (endDateTime < startDateTime)
            {
                endDateTime = endDateTime + Period.FromDays(1);
            }

            var intervals = Enumerable.Range(0, 7).
                Select(daysBack => new {StartDateTime = startDateTime - Period.FromDays(daysBack), 
                                        EndDateTime = endDateTime - Period.FromDays(daysBack)}).
                Where(r => dayPart.DaysOfWeek.Contains(
                    ToDayOfWeek((int)r.StartDateTime.DayOfWeek))).
                    Select(r => new Interval(r.StartDateTime.InZone(dateTime.Zone, ReturnLaterOrStartOfTimeAfter).ToInstant(), r.EndDateTime.InZone(dateTime.Zone, ReturnLaterOrStartOfTimeAfter).ToInstant()));
            
            var instant = dateTime.ToInstant();
            // NodaTime intervals include their start and exclude their end.
            return intervals.Any(i => i.Contains(instant));
        }

        /// <summary>
        /// For local times that daylight saving makes ambiguous, take the later instant; for
        /// skipped times, take the first instant after the gap.
        /// </summary>
        public static readonly ZoneLocalMappingResolver ReturnLaterOrStartOfTimeAfter
            = Resolvers.CreateMappingResolver(Resolvers.ReturnLater, Resolvers.ReturnStartOfIntervalAfter);

        public List<DayPart> ActiveDayPartsForTime(Instant instant)
        {
            var dateTimeInRestaurantTimeZone = instant.InZone(_configuration.Restaurant.SystemTimeZone);

            return _configuration.Restaurant.DayParts.Values.Where(dp => IsInDayPart(dp, dateTimeInRestaurantTimeZone)).ToList();
        }

        /// <summary>
        /// ISO numbering runs Monday 1 to Sunday 7, so the mod turns Sunday's 7 into 0, matching
        /// System.DayOfWeek.Sunday, while 1 to 6 map unchanged.
        /// </summary>
        private static DayOfWeek ToDayOfWeek(int nodaTimeDayOfWeek)
        {
            // because of NodaTime's weird mapping of dow to int, we need to accommodate the weirdness here as well
            return (DayOfWeek)(nodaTimeDayOfWeek%7);
        }
    }
}
