/*
 * Wraps a color list that starts empty; it has no SetList, so callers replace it through the
 * property.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class InterfaceColors
    {
        public InterfaceColors()
        {
            InterfaceColor = new List<InterfaceColor>();
        }
        public List<InterfaceColor> InterfaceColor { get; set; }
    }
}
