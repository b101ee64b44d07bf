/*
 * A printer with its string id, name, description and a seat-grouping flag.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Printer
    {
        public string Description { get; set; }
        public bool GroupBySeatNumber { get; set; }
        public string Name { get; set; }
        public string PrinterId { get; set; }
    }
}
