using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    /// <summary>
    /// Time window of the day (and optionally a date range and days of week) that selects the menus of an area.
    /// </summary>
    public class DayPart : Entity
    {
        public Guid DayPartId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public short DOW { get; set; }
        public int? DayPartLayerNumber { get; set; }
    }
}
