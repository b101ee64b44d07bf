/*
 * Wrapper holding the array of locations under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Locations
    {
        public Location[] Location { get; set; }
    }
}
