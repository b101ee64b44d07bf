/*
 * Maps an int enum value to a colour string in the interface definitions.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class InterfaceColor
    {
        public string Color { get; set; }
        public int EnumValue { get; set; }
    }
}
