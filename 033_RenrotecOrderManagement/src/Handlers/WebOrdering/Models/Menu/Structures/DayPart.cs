/*
 * A named daypart with a DateTime range, daily times as text, weekdays and a layer number.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class DayPart
    {
        public Guid DayPartId { get; set; }
        public int DayPartLayerNumber { get; set; }
        public DaysOfWeek DaysOfWeek { get; set; }
        public string Description { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Time kept as text, unlike the DateTime dates, so nothing parses it here.
        /// </summary>
        public string EndTime { get; set; }
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public string StartTime { get; set; }
    }
}
