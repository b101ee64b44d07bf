/*
 * Maps an int enum value to an int dimension.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class InterfaceDimension
    {
        public int Dimension { get; set; }
        public int EnumValue { get; set; }
    }
}
