/*
 * Wrapper that holds an array of Area records in its Area property.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Areas
    {
        public Area[] Area { get; set; }
    }
}
