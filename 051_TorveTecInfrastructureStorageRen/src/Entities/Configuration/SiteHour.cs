/*
 * Stores one block of site hours for a day of the week, with start and end times, notes and a Site
 * navigation property.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class SiteHour : Entity
    {
        public Guid SiteHourId { get; set; }
        public Guid SiteId { get; set; }
        public int OperationId { get; set; }
        /// <summary>
        /// Within this class, DayOfWeek names this Int16 property, so the System.DayOfWeek enum
        /// needs its full name here.
        /// </summary>
        public Int16 DayOfWeek { get; set; }
        public string DayOfWeekName { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public string Notes { get; set; }
        public virtual Site Site { get; set; }
    }
}
