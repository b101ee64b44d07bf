/*
 * Colour, dimension, font and margin tables keyed by an int EnumValue, with media show entries and
 * an untyped media array.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class InterfaceDefinitions
    {
        public InterfaceColor[] InterfaceColors { get; set; }
        public InterfaceDimension[] InterfaceDimensions { get; set; }
        public InterfaceFont[] InterfaceFonts { get; set; }
        public InterfaceMargin[] InterfaceMargins { get; set; }
        /// <summary>
        /// Elements stay untyped objects once read.
        /// </summary>
        public object[] InterfaceMediaItems { get; set; }
        public MediaShowMediaItem[] MediaShowMediaItems { get; set; }
    }
}
