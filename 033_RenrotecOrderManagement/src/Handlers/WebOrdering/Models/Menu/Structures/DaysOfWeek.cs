/*
 * Wrapper for a daypart's weekdays, given as strings rather than an enum.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class DaysOfWeek
    {
        public string[] DayOfWeek { get; set; }
    }
}
