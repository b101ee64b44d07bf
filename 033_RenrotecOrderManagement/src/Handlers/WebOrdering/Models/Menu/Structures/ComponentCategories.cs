/*
 * Wrapper that holds an array of ComponentCategory records.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class ComponentCategories
    {
        public ComponentCategory[] ComponentCategory { get; set; }
    }
}
