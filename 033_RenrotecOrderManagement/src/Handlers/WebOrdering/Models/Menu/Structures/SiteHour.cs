/*
 * One opening-hours row for a site: a weekday number and name, start and end times as strings,
 * notes and string ids.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class SiteHour
    {
        public int DayOfWeek { get; set; }
        public string DayOfWeekName { get; set; }
        public string EndTime { get; set; }
        public string Notes { get; set; }
        public int OperationId { get; set; }
        public string SiteHourId { get; set; }
        public string SiteId { get; set; }
        public string StartTime { get; set; }
    }
}
