/*
 * Wrapper holding the array of dayparts under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class DayParts
    {
        public DayPart[] DayPart { get; set; }
    }
}
