/*
 * Wraps a font list that starts empty; it has no SetList, so callers replace it through the
 * property.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class InterfaceFonts
    {
        public InterfaceFonts()
        {
            InterfaceFont = new List<InterfaceFont>();
        }
        public List<InterfaceFont> InterfaceFont { get; set; }
    }
}
