/*
 * Maps an int enum value to an int margin.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class InterfaceMargin
    {
        public int EnumValue { get; set; }
        public int Margin { get; set; }
    }
}
