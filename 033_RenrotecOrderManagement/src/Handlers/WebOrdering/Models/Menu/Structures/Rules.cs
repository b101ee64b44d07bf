/*
 * Wrapper holding the array of rules under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Rules
    {
        public Rule[] Rule { get; set; }
    }
}
