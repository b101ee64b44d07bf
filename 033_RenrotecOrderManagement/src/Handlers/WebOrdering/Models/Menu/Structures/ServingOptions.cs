/*
 * Wrapper holding the array of serving options under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class ServingOptions
    {
        public ServingOption[] ServingOption { get; set; }
    }
}
