/*
 * Maps an int enum value to a font name string.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class InterfaceFont
    {
        public int EnumValue { get; set; }
        public string FontName { get; set; }
    }
}
