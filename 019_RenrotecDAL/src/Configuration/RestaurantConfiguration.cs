/*
 * Holds the restaurant's clock, two time zones, and area, day-part and location tables keyed by
 * Guid. The template constructor shares each of these values with the template.
 */
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using NodaTime;
using System;
using System.Collections.Generic;

namespace Renrotec.DAL.Configuration
{
    using Area = Renrotec.DAL.DTO.Configuration.Area;
    using Location = Renrotec.DAL.DTO.Configuration.Location;
    /// <summary>
    /// Encapsulates restaurant configuration elements.
    /// Every configuration element is always present.  It will never be null.
    /// Consuming code should not verify that the elements exist.
    /// </summary>
    public class RestaurantConfiguration
    {
        public RestaurantConfiguration()
        {
            // Defaults to NodaTime's system clock. The IClock-typed property lets a different
            // clock be assigned in its place.
            Clock = SystemClock.Instance;

            Areas = new Dictionary<Guid, Area>();
            DayParts = new Dictionary<Guid, DTO.MenuItems.DayPart>();
            Locations = new Dictionary<Guid, Location>();
        }

        public RestaurantConfiguration(RestaurantConfiguration template)
        {
            // The clock and time zones are copied as references, so both instances read time from
            // the same clock object.
            Clock = template.Clock;
            ConfiguredTimeZone = template.ConfiguredTimeZone;
            SystemTimeZone = template.SystemTimeZone;

            Areas = template.Areas;
            DayParts = template.DayParts;
            Locations = template.Locations;
        }

        public IClock Clock { get; set; }

        public DateTimeZone ConfiguredTimeZone { get; set; }

        public DateTimeZone SystemTimeZone { get; set; }

        public IReadOnlyDictionary<Guid, Area> Areas { get; set; }

        public IReadOnlyDictionary<Guid, DTO.MenuItems.DayPart> DayParts { get; set; }

        public IReadOnlyDictionary<Guid, Location> Locations { get; set; }
    }
}
